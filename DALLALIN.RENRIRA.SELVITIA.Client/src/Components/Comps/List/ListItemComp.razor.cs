/*
 * Default item renderer for ListComp: it renders a ListItemTemplate<T> for Item, which supplies
 * the clickable wrapper and active class. It fills that wrapper with a label from GetDisplayText
 * plus a check icon when ModelEquals accepts the item. All its callbacks come from the cascade
 * ListComp builds, so it works only when rendered inside that cascade.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Diagnostics.CodeAnalysis;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List
{
    /// <summary>
    /// 列表item
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ListItemComp<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] T> : BaseComp
    {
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
        /// 渲染列表Item
        /// </summary>
        /// <param name="builder"></param>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // ListItemTemplate reads the same cascaded values itself, so only Item and the content
            // are passed here.
            builder.OpenComponent<ListItemTemplate<T>>(0);
            builder.AddComponentParameter(1, nameof(ListItemTemplate<T>.Item), Item);
            builder.AddAttribute(2, nameof(ListItemTemplate<T>.ChildContent), (RenderFragment)(content =>
            {
                content.OpenElement(3, "div");
                content.AddAttribute(4, "class", "m-radio-list__label");
                // GetDisplayText and ModelEquals are required cascades; outside a ListComp they
                // are null and these calls throw.
                content.AddContent(5, GetDisplayText(Item));
                content.CloseElement();
                // The check icon is added only for the item the cascaded ModelEquals accepts, the
                // same test ListItemTemplate uses for the active class.
                if (ModelEquals(Item))
                {
                    content.AddMarkupContent(6, "<i class=\"m-radio-list__checked-icon iconfont icon-checked\"></i>");
                }
            }));
            builder.CloseComponent();
        }
    }
}
