/*
 * Renders an order's items as a cart list and keeps the selected item scrolled into view. Item
 * clicks go to the parent through OnClick, except on the secondary screen, which only displays.
 * After each render, a key built from the selected item id and the item count is compared with the
 * last one. Only when it changes does the scroll callback run and a JS function scroll the
 * selected row into view.
 */
using Microsoft.JSInterop;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using JetBrains.Annotations;
using Microsoft.Maui.Animations;
using System.Runtime.CompilerServices;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier.Components
{
    public partial class ShopingCartList: ComponentBase
    {
        private bool singleMaling = false;
        [Inject]
        [NotNull]
        protected IJSRuntime JSRuntime { get; set; } = default!;
        [Parameter]
        public OrderObject orderObject { get; set; } = null;

        [Parameter]
        public OrderItem SelectedItem { get; set; } = null;
        [Parameter]
        public EventCallback<OrderItem> OnClick { get; set; }

        public Action OnSetShoppingCartScrollTop { get; set; }
        private string lastHashCode = "";
        private bool shouldRender = true;
        [Parameter]
        public bool IsSecondary { get; set; }

        /// <summary>
        /// 点选明细（次屏只展示，不能点选）
        /// </summary>
        private Task OnItemClick(OrderItem item)
        {
            // A secondary screen ignores the click and returns an already completed task.
            if (IsSecondary)
            {
                return Task.CompletedTask;
            }
            return OnClick.InvokeAsync(item);
        }

        /// <summary>
        /// 优惠的名称：原因，没有原因时为优惠类型
        /// </summary>
        private static string PromotionName(PromotionItem promotion)
        {
            return string.IsNullOrEmpty(promotion.Reason) ? promotion.PromotionType.ToString() : promotion.Reason;
        }

        /// <summary>
        /// 选中的明细滚动到可见处
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Example: item 5 selected in a 3-item order gives "5-3". With nothing selected and no
            // order the key is "-", which still differs from the initial empty string, so the
            // first render always scrolls.
            var hashCode = $"{SelectedItem?.Id}-{orderObject?.Items?.Count}";
            if (hashCode != lastHashCode)
            {
                lastHashCode = hashCode;
                OnSetShoppingCartScrollTop?.Invoke();
                await JSRuntime.InvokeVoidAsync("scrollSelectedIntoView", ".cart-item.selected");
            }
        }
    }
}
