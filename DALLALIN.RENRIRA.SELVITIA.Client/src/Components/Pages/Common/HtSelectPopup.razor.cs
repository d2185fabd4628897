/*
 * Adapts the generic select popup to text/value items, showing each item's text and matching items
 * by value.
 */
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.SelectOverlay;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common;

public class SelectTextValuePopup<T>: SelectPopup<TextValueVModel<T>>
{
    public SelectTextValuePopup()
    {
        OnGetDisplayText = GetDisplayText;
        IsEquals = (x, y) =>
        {
            // A null item compares as default(T), so it equals an item whose value is default.
            T valX = default;
            T valY = default;
            if (x is not null)
                valX = x.Value;
            if (y is not null)
                valY = y.Value;
            return Equals(valX, valY);
        };
    }
    private string GetDisplayText(TextValueVModel<T> model) => model.Text;
}
