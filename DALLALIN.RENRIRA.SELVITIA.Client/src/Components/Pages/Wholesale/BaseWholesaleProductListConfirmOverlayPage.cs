/*
 * Shows the products already selected for a wholesale ticket, lets the user narrow them by keyword
 * and checks them before saving. SelectedItems is the master list passed in. SelectedItemsForShow
 * is the list shown on screen: it is filled once on initialization and then refilled or replaced
 * by Search, so filtering never changes SelectedItems. CheckSubmitData reads only SelectedItems
 * and Setting, and it stops submission by throwing a message exception through the base-class
 * helpers.
 */
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale
{
    public abstract class BaseWholesaleProductListConfirmOverlayPage<T> : BaseOverlayComp where T : BaseWholesaleTicketVModel
    {

        #region 参数
        [Parameter, EditorRequired]
        public T Ticket { get; set; } = null!;

        [Parameter, EditorRequired]
        public WholesaleSettingVModel Setting { get; set; } = null!;


        [Parameter, EditorRequired]
        public List<WholesaleTicketProductVModel> SelectedItems { get; set; } = new();
        #endregion

        #region 显示参数
        protected List<WholesaleTicketProductVModel> SelectedItemsForShow { get; set; } = new();
        #endregion

        #region 初始化
        protected override async Task OnInitializedAsync()
        {
            // Without this copy the display list would stay empty until the first search.
            SelectedItemsForShow.AddRange(SelectedItems);
            await base.OnInitializedAsync();
        }

        #endregion

        #region 页面事件处理

        protected Task Search(string keyword)
        {
            if (keyword.IsNullOrEmpty())
            {
                // An empty keyword refills the existing list in place, so every selected product
                // is shown again.
                SelectedItemsForShow.Clear();
                SelectedItemsForShow.AddRange(SelectedItems);
            }
            else
            {
                // A row matches when the keyword appears in any one of the three fields, using
                // ordinary case-sensitive string.Contains.
                SelectedItemsForShow = SelectedItems.Where(o =>
                    o.productNo.Contains(keyword) ||
                    o.subNo.Contains(keyword) ||
                    o.productName.Contains(keyword)
                    ).ToList();
            }
            StateHasChanged();

            return Task.CompletedTask;
        }

        protected void CheckSubmitData()
        {
            //商品数据检测
            ThrowMsgExIF(SelectedItems.IsNullOrEmpty(), "请选择商品");

            // The zero-price rule applies only when the setting holds the string "1".
            if (Setting.banSaveWhenZeroPriceExists == "1")
            {
                var zeroPriceObjs = SelectedItems.Where(o => o.price <= 0m).ToList();
                if (!zeroPriceObjs.IsNullOrEmpty())
                {
                    // For example, if products A and B both have price 0, the message names only A
                    // and appends "等".
                    var productName = zeroPriceObjs.FirstOrDefault()!.productName;
                    if (zeroPriceObjs.Count > 1)
                    {
                        productName += "等";
                    }

                    ThrowMsgEx($"商品[{productName}]价格不能为0");
                }
            }
        }

        #endregion
    }
}
