/*
 * Popup selector over a list the parent supplies in Data, with no search or querying of its own.
 * It renders ListComp inside PopupLayoutComp, together with a footer that holds a confirm button.
 * When ShowFooter is true, the choice is confirmed with that button. When it is false, picking an
 * item submits at once through ChangedItem.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using System.Diagnostics.CodeAnalysis;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.SelectOverlay
{
    /// <summary>
    /// 弹窗模式的下拉对话框
    /// </summary>
    public class SelectPopup<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] T> : BaseSelectOverlay<T>
    {
        [Parameter]
        public string ListClass { get; set; }

        [Parameter]
        public string ListItemClass { get; set; }

        [Parameter]
        public string ListItemActiveClass { get; set; }

        [Parameter]
        public List<T> Data { get; set; }

        /// <summary>
        /// 是否显示底部操作栏
        /// </summary>
        [Parameter]
        public bool ShowFooter { get; set; } = true;

        protected override async Task OnInitializedAsync()
        {
            // Adds nothing to the base initialisation, because the data arrive as a parameter
            // rather than from a query.
            await base.OnInitializedAsync();
        }

        public async Task ChangedItem(T t)
        {
            // The item itself is not stored here; SelectedItem is set by the SelectedItemChanged
            // callback given to the list. This method only decides whether to submit without
            // waiting for the confirm button.
            if (!ShowFooter)
            {
                await OnSubmit();
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.AddContent(0, Content);
        }

        protected RenderFragment Content => __builder =>
        {
            __builder.OpenComponent<PopupLayoutComp>(1);
            // ShowFooter is handed to the layout, while the Footer fragment below is built on
            // every render regardless of its value.
            __builder.AddComponentParameter(2, "ShowFooter", ShowFooter);
            __builder.AddComponentParameter(3, "Title", Title);
            __builder.AddComponentParameter(4, "Class", Class);
            __builder.AddComponentParameter(5, "Style", Style);
            // The layout's close action maps straight to the inherited Close.
            __builder.AddComponentParameter(6, "OnClose", new Func<Task>(Close));
            __builder.AddAttribute(7, "Content", (RenderFragment)(content =>
            {
                content.OpenComponent<ListComp<T>>(8);
                content.AddComponentParameter(9, "EnabledInvertSelection", !Required);
                content.AddComponentParameter(10, "Data", Data);
                // ListClass is appended to the fixed full-size scrolling classes; a null value
                // adds nothing but a trailing space.
                content.AddComponentParameter(11, "Class", "mud-width-full mud-height-full overflow-y-auto " + ListClass);
                content.AddComponentParameter(12, "ItemClass", ListItemClass);
                content.AddComponentParameter(13, "ItemActiveClass", ListItemActiveClass);
                content.AddComponentParameter(14, "OnChangedItem", new Func<T, Task>(ChangedItem));
                content.AddComponentParameter(15, "ItemTemplate", ItemTemplate);
                content.AddComponentParameter(16, "OnGetDisplayText", OnGetDisplayText);
                content.AddComponentParameter(17, "IsEquals", IsEquals);
                content.AddComponentParameter(18, "SelectedItem", SelectedItem);
                // Updates only the local SelectedItem; unlike the page selectors, the parent's
                // SelectedItemChanged is not raised here.
                content.AddComponentParameter(19, "SelectedItemChanged", EventCallback.Factory.Create<T>(this, (T value) => { SelectedItem = value; }));
                content.CloseComponent();
            }));
            __builder.AddAttribute(20, "Footer", (RenderFragment)(footer =>
            {
                footer.OpenElement(21, "div");
                footer.AddAttribute(22, "class", "m-action-bar");
                footer.OpenElement(23, "button");
                footer.AddAttribute(24, "class", "m-action-bar__btn m-action-bar__btn--confirm");
                // The footer's confirm button runs the inherited OnSubmit, the same call
                // ChangedItem makes when the footer is hidden.
                footer.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(OnSubmit)));
                footer.AddContent(26, "确定");
                footer.CloseElement();
                footer.CloseElement();
            }));
            __builder.CloseComponent();
        };
    }
}
