/*
 * Field selector over a caller-supplied list of text and value pairs, generic in the value type T.
 * It does no service lookups: GetData searches Data, the default item is Data's first entry, and
 * ChangeItem opens SelectTextValuePopup with the same list, the title and the current item. The
 * popup's return value becomes the selection.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.OverlayPage;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.FieldSelect
{
    public class FieldSelectTextValueComp<T> : FieldSelectComp<TextValueVModel<T>, T>
    {
        /// <summary>
        /// Used by the default item, the lookup and the popup, so it must be set before any of them
        /// run.
        /// </summary>
        [Parameter]
        public List<TextValueVModel<T>> Data { get; set; }

        [Parameter]
        public string PopupTitle { get; set; }

        public FieldSelectTextValueComp()
        {
            OnGetText = (tv) => tv?.Text ?? string.Empty;

            // A null item yields default(T), for example 0 when T is int.
            OnGetValue = (tv) => tv != null ? tv.Value : default;

            OnGetData = GetData;

            OnChangeItem = ChangeItem;
        }

        protected override Task OnInitializedAsync()
        {
            // The delegate reads Data when called; if Data is empty it returns null, and if Data
            // is null FirstOrDefault throws ArgumentNullException.
            OnGetDefData = () => Task.FromResult(Data.FirstOrDefault());
            return base.OnInitializedAsync();
        }
        private Task<TextValueVModel<T>> GetData(T t)
        {
            // Matches each entry's Value with Equals, and the first match wins. With Data
            // [("A",1),("B",2)] and t = 2 the result is "B". No match gives null.
            return Task.FromResult(Data.FirstOrDefault(o => o.Value.Equals(t)));
        }

        private async Task<TextValueVModel<T>> ChangeItem(TextValueVModel<T> model)
        {
            // The popup receives the whole Data list, PopupTitle, the current item and Required;
            // its result is returned as the new item.
            return await OverlayCompService.ShowPopupAsync<SelectTextValuePopup<T>, TextValueVModel<T>>(
                new Dictionary<string, object>()
                {
                    { nameof(SelectTextValuePopup<T>.SelectedItem),model },
                    { nameof(SelectTextValuePopup<T>.Title),PopupTitle },
                    { nameof(SelectTextValuePopup<T>.Data),Data },
                    { nameof(SelectTextValuePopup<T>.Required),Required },
                });
        }
    }
}
