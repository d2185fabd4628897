/*
 * Backs a form field for picking one purchase order, built on the generic FieldSelectComp by
 * plugging four delegates and a list item template into it in the constructor. When the field
 * holds an id, GetTicket loads the full order through PurchaseOrderService. GetText and GetValue
 * reduce an order to its display number and its id. ChangeItem opens a selection overlay seeded
 * with the current pick and the supplier and warehouse filters, and returns whatever the overlay
 * hands back.
 */
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;
using Microsoft.AspNetCore.Components;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Purchase.PurchaseReceipt
{
    public class FieldSelectPurchaseOrderComp : FieldSelectComp<PurchaseOrderExtendVModel, long>
    {
        #region 依赖注入

        /// <inheritdoc/>
        [Inject]
        private PurchaseOrderService PurchaseOrderService { get; set; }

        #endregion
        #region 页面参数

        /// <summary>
        /// 供应商Id
        /// </summary>
        [Parameter]
        public long SupplierId { get; set; }

        /// <summary>
        /// 仓库Id
        /// </summary>
        [Parameter]
        public long WarehouseId { get; set; }

        #endregion

        #region 构造

        /// <summary>
        /// 构造
        /// </summary>
        public FieldSelectPurchaseOrderComp()
        {
            // The base component calls these delegates rather than virtual methods, so they must
            // be assigned before it first needs them; the constructor is the earliest point.
            OnGetData = GetTicket;
            OnGetText = GetText;
            OnGetValue = GetValue;
            OnChangeItem = ChangeItem;
            // The same fragment is later forwarded to the overlay as ItemTemplate, so items look
            // alike in both places.
            ListItemTemplate = RenderHelper.GetListItemFragment<SelectPurchaseOrderItemComp, PurchaseOrderExtendVModel>();
        }

        #endregion

        #region 查询

        /// <summary>
        /// 查询对象
        /// </summary>
        /// <param name="purchaseOrderId">采购订单Id</param>
        /// <returns></returns>
        private async Task<PurchaseOrderExtendVModel> GetTicket(long purchaseOrderId)
        {
            // An id of zero or below skips the service call and yields null, which stands for no
            // selection.
            PurchaseOrderExtendVModel ticket = null;
            if (purchaseOrderId > 0)
            {
                // The result is captured through the closure, so if the delegate does not run or
                // does not assign, null is returned.
                await Invoke(async () =>
                {
                    ticket = await PurchaseOrderService.PurchaseOrderGetExtend(purchaseOrderId);
                });
            }
            return ticket;
        }

        #endregion

        #region 虚拟列表子项事件
        /// <summary>
        /// 文本绑定
        /// </summary>
        /// <param name="item">绑定值</param>
        /// <returns></returns>
        private string GetText(PurchaseOrderExtendVModel item)
        {
            return item.no;
        }

        /// <summary>
        /// Value绑定
        /// </summary>
        /// <param name="item">绑定值</param>
        /// <returns></returns>
        private long GetValue(PurchaseOrderExtendVModel item)
        {
            return item.id;
        }

        /// <summary>
        /// 点击打开下拉
        /// </summary>
        /// <param name="item">点击值</param>
        /// <returns></returns>
        private async Task<PurchaseOrderExtendVModel> ChangeItem(PurchaseOrderExtendVModel item)
        {
            // SupplierId and WarehouseId are read at click time, so the overlay sees their current
            // values; the keys are plain strings, so the compiler does not check them against the
            // overlay's parameters.
            return await OverlayCompService.ShowPageAsync<SelectPurchaseOrderOverlayPage, PurchaseOrderExtendVModel>(new Dictionary<string, object>
            {
                ["SelectedItem"] = item,
                ["SupplierId"] = SupplierId,
                ["WarehouseId"] = WarehouseId,
                ["Required"] = Required,
                ["ItemTemplate"] = ListItemTemplate
            });
        }
        #endregion
    }
}
