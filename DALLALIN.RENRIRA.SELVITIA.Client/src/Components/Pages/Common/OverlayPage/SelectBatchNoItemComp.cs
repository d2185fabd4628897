/*
 * Renders one selectable batch row inside a shared ListItemTemplate. The row shows the batch
 * number as a title, then three labelled fields for remaining stock, production date and expiry
 * date. A check icon is added when the row matches the current selection. The row's data comes
 * from the inherited Item, and the selection test is the inherited ModelEquals, so the base list
 * component decides which row shows as checked.
 */
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.OverlayPage
{
    /// <summary>
    /// 批次编号列表项
    /// </summary>
    public class SelectBatchNoItemComp: ListItemComp<ProductBatchStockVModel>
    {
        /// <summary>
        /// Opens ListItemTemplate, passes Item through, and supplies all visible markup as its
        /// ChildContent fragment. Each sequence number is fixed to its position in the code so the
        /// renderer can match frames between renders.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<ListItemTemplate<ProductBatchStockVModel?>>(0);
            __builder.AddComponentParameter(1, "Item", Item);
            // The fragment draws through its own builder, __builder2, because it runs later, when
            // ListItemTemplate renders its child content.
            __builder.AddAttribute(2, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
            {
                __builder2.OpenElement(3, "div");
                __builder2.AddAttribute(4, "class", "batch-no-list__title");
                __builder2.AddContent(5, Item.batchNo);
                __builder2.CloseElement();
                // A whitespace text node between the title and the detail block; in inline layout
                // it renders as a space.
                __builder2.AddContent(6, "\r\n    ");
                __builder2.OpenElement(7, "div");
                __builder2.AddAttribute(8, "class", "batch-no-list__detail-fields");
                __builder2.OpenElement(9, "div");
                __builder2.AddAttribute(10, "class", "batch-no-list__detail-field");
                __builder2.AddMarkupContent(11, "<label class=\"batch-no-list__detail-label\">库存</label>\r\n            ");
                __builder2.OpenElement(12, "span");
                __builder2.AddAttribute(13, "class", "batch-no-list__detail-value");
                __builder2.AddContent(14, Item.remainQuantity);
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddContent(15, "\r\n        ");
                __builder2.OpenElement(16, "div");
                __builder2.AddAttribute(17, "class", "batch-no-list__detail-field");
                __builder2.AddMarkupContent(18, "<label class=\"batch-no-list__detail-label\">生产日期</label>\r\n            ");
                __builder2.OpenElement(19, "span");
                __builder2.AddAttribute(20, "class", "batch-no-list__detail-value");
                // Production and expiry dates are written through the ToDateString extension
                // rather than as the raw values.
                __builder2.AddContent(21, Item.productionDate.ToDateString());
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddContent(22, "\r\n        ");
                __builder2.OpenElement(23, "div");
                __builder2.AddAttribute(24, "class", "batch-no-list__detail-field");
                __builder2.AddMarkupContent(25, "<label class=\"batch-no-list__detail-label\">有效日期</label>\r\n            ");
                __builder2.OpenElement(26, "span");
                __builder2.AddAttribute(27, "class", "batch-no-list__detail-value");
                __builder2.AddContent(28, Item.expiryTime.ToDateString());
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                // Only the item that ModelEquals reports as equal to the selection gets the check
                // icon; every other row ends after the detail block.
                if (ModelEquals(Item))
                {
                    __builder2.AddMarkupContent(29, "<i class=\"batch-no-list__checked-icon iconfont icon-checked\"></i>");
                }
            }));
            __builder.CloseComponent();
        }
    }


}
