/*
 * Wraps one list item's content in a clickable div. The div's class is the cascaded ItemClass,
 * plus ItemActiveClass when the cascaded ModelEquals accepts Item, and a click passes Item to the
 * cascaded OnSelected. ListItemComp renders it, and it depends on the cascade ListComp builds.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Diagnostics.CodeAnalysis;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List
{
    /// <summary>
    /// 列表Item模板
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ListItemTemplate<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] T> : BaseComp
    {
        /// <summary>
        /// 列表Item内容
        /// </summary>
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        /// <summary>
        /// 列表Item数据。
        /// </summary>
        [Parameter]
        public T Item { get; set; }

        /// <summary>
        /// 列表选择数据，当OnSelected时级联传递
        /// </summary>
        [CascadingParameter]
        public Func<T, Task>? OnSelected { get; set; }

        /// <summary>
        /// 列表选择后的数据
        /// </summary>
        [CascadingParameter]
        public T SelectedItem { get; set; }

        /// <summary>
        /// 列表Item对应的Css类名，当ListComp的ItemClass为null或空时使用
        /// </summary>
        [CascadingParameter(Name = nameof(ItemClass))]
        public string ItemClass { get; set; }

        /// <summary>
        /// 列表ItemActive 对应的Css类名，当ListComp的ItemActiveClass为null或空时使用
        /// </summary>
        [CascadingParameter(Name = nameof(ItemActiveClass))]
        public string ItemActiveClass { get; set; }

        /// <summary>
        /// 列表回调取得每项的显示文本内容
        /// </summary>
        [CascadingParameter]
        public Func<T, string> GetDisplayText { get; set; }

        /// <summary>
        /// 列表回调是否是同一Item值，用于根据Item比较返回SelectItem
        /// </summary>
        [CascadingParameter]
        public Func<T, bool> ModelEquals { get; set; }

        /// <summary>
        /// ListItemComp初始化
        /// </summary>
        protected override Task OnInitializedAsync()
        {
            return base.OnInitializedAsync();
        }

        /// <summary>
        /// 渲染列表Item，点击时选择
        /// </summary>
        /// <param name="builder"></param>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // Example: ItemClass "row" and ItemActiveClass "on" give "row on" for the matching
            // item and "row " for every other item.
            builder.AddAttribute(1, "class", ItemClass + " " + (ModelEquals(Item) ? ItemActiveClass : ""));
            // The callback is created with this as receiver, so the event is routed through this
            // component; OnSelected must have been cascaded or the click throws.
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await OnSelected(Item)));
            // ChildContent sits inside the clickable div, so clicks on the label or icon bubble up
            // and also select the item.
            builder.AddContent(3, ChildContent);
            builder.CloseElement();
        }
    }
}
