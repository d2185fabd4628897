/*
 * Makes the field open an overlay page of type OverlayPage when tapped, and take the item that
 * page returns as the new selection. ChangeItem builds the page's parameters from the current item
 * and settings, then awaits OverlayCompService.ShowPageAsync.
 */
using Microsoft.AspNetCore.Components;

using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.SelectOverlay;

using System.Diagnostics.CodeAnalysis;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.FieldSelect;

public class FieldSelectWithOverlayPageComp<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] OverlayPage, [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] T, V>
    : FieldSelectComp<T, V>
    where T : class
    where OverlayPage : SelectOverlayPage<T>
{
    [Parameter]
    public bool IsAllData { get; set; }

    protected override Task OnInitializedAsync()
    {
        // Installed here so that the base class's tap handler goes through the overlay page.
        OnChangeItem = new Func<T?, Task<T?>>(ChangeItem);
        return base.OnInitializedAsync();
    }

    protected virtual async Task<T?> ChangeItem(T? item)
    {
        var ps = new Dictionary<string, object?>()
        {
            ["SelectedItem"] = item,
            ["IsAllData"] = IsAllData,
            ["Required"] = Required
        };
        // Subclasses add entries here. Keys must match the page's parameter names, and
        // Dictionary.Add throws if a later key is already present.
        AddOverlayPageParameter(ps);
        if (OnQueryData != null)
        {
            ps.Add("OnQueryData", OnQueryData);
        }
        if (ListItemTemplate != null)
        {
            ps.Add("ItemTemplate", ListItemTemplate);
        }
        return await OverlayCompService.ShowPageAsync<OverlayPage, T>(ps, false);
    }

    protected virtual void AddOverlayPageParameter(Dictionary<string, object?> parameters)
    {
    }
}
