/*
 * Renders a multi-select list in which clicking an item toggles it in SelectedItems. The list is
 * changed in place, then reported through SelectedItemsChanged and OnChangedItem. Items are always
 * rendered through Virtualize<T>. Without ItemTemplate, each item gets the m-radio-list markup, a
 * label from OnGetDisplayText (or ToString) and a check icon, with selection tested through
 * IsEquals when given. With ItemTemplate, the template is wrapped in a clickable div whose active
 * class is ItemClass plus "--active", tested with default equality.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using DALLALIN.RENRIRA.SELVITIA.Common;
using System.Diagnostics.CodeAnalysis;
using static System.Net.Mime.MediaTypeNames;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List
{
    /// <summary>
    /// 列表多选组件
    /// </summary>
    public class MultiListComp<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] T> 
        : BaseModuleComp
    {
        /// <summary>
        /// 虚拟化的渲染计算偏移，常数。
        /// </summary>
        [Parameter] public int OverscanCount { get; set; } = 3;


        /// <summary>
        /// 列表Item对应的Css类名
        /// </summary>
        [Parameter]
        public string ItemClass { get; set; }

        /// <summary>
        /// 列表ItemStyle
        /// </summary>
        [Parameter]
        public string ItemStyle { get; set; }

        /// <summary>
        /// 列表Item模板
        /// </summary>
        [Parameter]
        public RenderFragment<T> ItemTemplate { get; set; }

        /// <summary>
        /// 列表数据
        /// </summary>
        [Parameter]
        public List<T> Data { get; set; }

        /// <summary>
        /// 已经勾选的数据
        /// </summary>
        [Parameter]
        public List<T> SelectedItems { get; set; }


        /// <summary>
        /// 已经勾选数据后回调
        /// </summary>
        [Parameter]
        public EventCallback<List<T>> SelectedItemsChanged { get; set; }

        /// <summary>
        /// 通过回调取得每项的显示文本内容
        /// </summary>
        [Parameter]
        public Func<T, string> OnGetDisplayText { get; set; }

        /// <summary>
        /// 回调是否同一项数据
        /// </summary>
        [Parameter]
        public Func<T, T, bool> IsEquals { get; set; }

        /// <summary>
        /// 勾选则回调, t选择的数据,final是否选择
        /// </summary>
        [Parameter]
        public Func<T, List<T>,bool, Task> OnChangedItem { get; set; }
        
        /// <summary>
        /// 当item勾选或不勾选时触发
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        private async Task OnSelectedOrNot(T t)
        {
            // A null SelectedItems is replaced by a new list here, and that new list is what
            // SelectedItemsChanged hands back to the parent.
            if (SelectedItems == null)
                SelectedItems = new List<T>();

            bool isSelected = false;
            // Without IsEquals the type's default equality is used; with it, IsEquals decides
            // which selected entry matches, as for the active state shown.
            int index = IsEquals == null ? SelectedItems.IndexOf(t) : SelectedItems.FindIndex(x => IsEquals(x, t));
            // Toggle step: the first matching entry is removed, otherwise the item is appended.
            // With [A, B], clicking B leaves [A] and isSelected false; clicking C gives [A, B, C]
            // and isSelected true.
            if (index >= 0)
            {
                SelectedItems.RemoveAt(index);
            }
            else
            {
                SelectedItems.Add(t);
                isSelected = true;
            }

            // Both callbacks receive the same list instance, already changed; SelectedItemsChanged
            // is awaited before OnChangedItem runs.
            await SelectedItemsChanged.InvokeAsync(SelectedItems);
            // 调用事件回调传递参数，在不同的页面中复写
            OnChangedItem?.Invoke(t,SelectedItems,isSelected);
        }

        /// <summary>
        /// Item规则
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        private string GetDisplayText(T t) => OnGetDisplayText?.Invoke(t) ?? t.ToString();

        /// <summary>
        /// 级联筛选
        /// </summary>
        /// <param name="list"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private bool ModelEquals(List<T> list, T y)
        {
            // Returns false when the given list has no items; otherwise it scans SelectedItems,
            // which is what both callers pass.
            if (list.IsNullOrEmpty())
                return false;
            return SelectedItems.Any(x => ModelEquals(x, y));
        }

        /// <summary>
        /// 是否同一项数据
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private bool ModelEquals(T x, T y)
        {
            // Without IsEquals this falls back to x.Equals(y), the type's own equality; reference
            // types that don't override Equals compare by reference.
            if (IsEquals == null)
                return x.Equals(y);
            return IsEquals?.Invoke(x, y) == true;
        }

        /// <summary>
        /// 渲染多选列表
        /// </summary>
        /// <param name="builder"></param>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // AddVirtualize takes sequences 2 to 5 in this branch and 16 to 19 in the other, so
            // the numbers around them are left free for the wrapper and item frames.
            if (ItemTemplate == null)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "m-radio-list " + Class);
                // Nothing but the wrapper div is emitted when IsNullOrEmpty reports true for Data.
                if (!Data.IsNullOrEmpty())
                {
                    AddVirtualize(builder, 2, item => content =>
                    {
                        content.OpenElement(6, "div");
                        // The active test goes through ModelEquals, so IsEquals is honoured here;
                        // with ItemClass "big", a selected item gets "m-radio-list__item big
                        // m-radio-list__item--active".
                        content.AddAttribute(7, "class", "m-radio-list__item " + ItemClass + " " + (ModelEquals(SelectedItems, item) ? "m-radio-list__item--active" : ""));
                        // Each row's click calls OnSelectedOrNot with that row's item, and the
                        // callback is created with this as receiver.
                        content.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await OnSelectedOrNot(item)));
                        content.OpenElement(9, "div");
                        content.AddAttribute(10, "class", "m-radio-list__label");
                        content.AddContent(11, GetDisplayText(item));
                        content.CloseElement();
                        // The check icon uses the same test as the active class, so the two always
                        // agree.
                        if (ModelEquals(SelectedItems, item))
                        {
                            content.AddMarkupContent(12, "<i class=\"m-radio-list__checked-icon iconfont icon-checked\"></i>");
                        }
                        content.CloseElement();
                    });
                }
                builder.CloseElement();
                return;
            }

            builder.OpenElement(13, "div");
            // Only the template branch writes the Id attribute onto the wrapper.
            builder.AddAttribute(14, "id", Id);
            builder.AddAttribute(15, "class", Class);
            if (!Data.IsNullOrEmpty())
            {
                AddVirtualize(builder, 16, item => content =>
                {
                    content.OpenElement(20, "div");
                    // This branch uses SelectedItems.Contains, which is default equality rather
                    // than IsEquals; with ItemClass "card", a selected item gets "card
                    // card--active", and a null SelectedItems counts as nothing selected.
                    content.AddAttribute(21, "class", ItemClass + " " + (SelectedItems?.Contains(item) == true ? ItemClass + "--active" : ""));
                    content.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await OnSelectedOrNot(item)));
                    // The template supplies only the content; the click handler and active class
                    // live on the wrapping div.
                    content.AddContent(23, ItemTemplate(item));
                    content.CloseElement();
                });
            }
            builder.CloseElement();
        }

        /// <summary>
        /// Reserves sequence to sequence+3 and renders only the visible items of Data plus
        /// OverscanCount rows on each side.
        /// </summary>
        private void AddVirtualize(RenderTreeBuilder builder, int sequence, RenderFragment<T> childContent)
        {
            builder.OpenComponent<Virtualize<T>>(sequence);
            builder.AddComponentParameter(sequence + 1, nameof(Virtualize<T>.Items), Data);
            builder.AddComponentParameter(sequence + 2, nameof(Virtualize<T>.OverscanCount), OverscanCount);
            builder.AddComponentParameter(sequence + 3, nameof(Virtualize<T>.ChildContent), childContent);
            builder.CloseComponent();
        }
    }
}
