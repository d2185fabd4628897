/*
 * Full-page selector with keyword search over a single unpaged list. It queries OnQueryData with
 * an empty keyword during initialisation, and again each time the search box submits, replacing
 * Data with the returned list. Choosing an item stores it in SelectedItem and raises
 * SelectedItemChanged, while a new search clears SelectedItem locally. The page renders a
 * navigation bar, a search box, a ListComp and a confirm button inside OverlayPageLayoutComp. The
 * layout matches the paged selector, but Data is handed to the list whole.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using System.Diagnostics.CodeAnalysis;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.SelectOverlay
{
    /// <summary>
    /// 页面模式的选择弹出器
    /// </summary>
    public class SelectOverlayPage<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] T> : BaseSelectOverlay<T>
    {
        [Parameter]
        public string ListClass { get; set; }
        
        [Parameter]
        public string ListItemClass { get; set; }

        [Parameter]
        public string ListItemActiveClass { get; set; }

        /// <summary>
        /// 是否开启全部查询
        /// </summary>
        [Parameter]
        public bool IsAllData { get; set; }

        [Parameter]
        public Func<string, Task<List<T>>> OnQueryData { get; set; }

        /// <summary>
        /// Null until the first query returns, and still null if OnQueryData is not set. It is
        /// passed to ListComp as it is.
        /// </summary>
        private List<T> Data { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Passing isFirst as true keeps any selection the parent set before the first load.
            await Search(string.Empty, true);
            await base.OnInitializedAsync();
        }

        protected async Task Refresh()
        {
            // Reruns the last submitted keyword, and because isFirst is false, it clears the
            // selection.
            await Search(Keyword, false);
        }

        private async Task Search(string keyword)
        {
            // Stored so Refresh can repeat the same search.
            Keyword = keyword;
            await Search(keyword, false);
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="isFirst">是否是第一次的查询</param>
        /// <returns></returns>
        private async Task Search(string keyword, bool isFirst)
        {
            #region 发送查询请求

            await InvokeInLoading(async () =>
            {
                if (OnQueryData == null)
                {
                    // Leaves Data and the selection unchanged when no query callback is bound.
                    return;
                }
                var list = await OnQueryData(keyword);
                Data = list;
                if (!isFirst)
                {
                    // Only the local value is reset here. SelectedItemChanged is not raised, so
                    // the parent is not told about the reset.
                    SelectedItem = default;
                }
                StateHasChanged();
            }, loadingMsg: "加载中...");

            #endregion
        }

        private async Task ChangedItem(T t)
        {
            // Updates the local copy first, so the list, which receives SelectedItem on the next
            // render, shows the same item the parent is told about.
            SelectedItem = t;
            await SelectedItemChanged.InvokeAsync(t);
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.AddContent(0, Content);
        }

        protected RenderFragment Content => __builder =>
        {
            __builder.OpenComponent<OverlayPageLayoutComp>(1);
            __builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(3, "div");
                content.AddAttribute(4, "class", "b-select-page");

                content.OpenElement(5, "div");
                content.AddAttribute(6, "class", "b-select-page__header");
                content.OpenComponent<NavBarComp>(7);
                content.AddComponentParameter(8, "Title", Title);
                content.AddComponentParameter(9, "OnGoBack", new Func<Task>(async () => await Close()));
                content.CloseComponent();
                content.CloseElement();

                content.OpenElement(10, "div");
                content.AddAttribute(11, "class", "b-select-page__content");
                content.OpenComponent<SearchComp>(12);
                content.AddComponentParameter(13, "Icon", TextInputIcon.Search);
                content.AddComponentParameter(14, "Placeholder", Placeholder);
                content.AddComponentParameter(15, "OnSubmit", EventCallback.Factory.Create<string>(this, new Func<string, Task>(Search)));
                content.CloseComponent();
                content.AddMarkupContent(16, "<div class=\"b-select-page__divider\"></div>");
                content.OpenComponent<ListComp<T>>(17);
                content.AddComponentParameter(18, "EnabledInvertSelection", !Required);
                // ListClass is appended to the fixed classes. For example, "my-list" gives "flex-1
                // overflow-y-auto my-list", and a null ListClass leaves only a trailing space.
                content.AddComponentParameter(19, "Class", "flex-1 overflow-y-auto " + ListClass);
                content.AddComponentParameter(20, "ItemClass", ListItemClass);
                content.AddComponentParameter(21, "ItemActiveClass", ListItemActiveClass);
                content.AddComponentParameter(22, "Data", Data);
                content.AddComponentParameter(23, "SelectedItem", SelectedItem);
                // Item choices arrive through OnChangedItem as a plain Func, rather than through a
                // SelectedItemChanged EventCallback as in the paged selector.
                content.AddComponentParameter(24, "OnChangedItem", new Func<T, Task>(ChangedItem));
                content.AddComponentParameter(25, "ItemTemplate", ItemTemplate);
                content.AddComponentParameter(26, "OnGetDisplayText", OnGetDisplayText);
                content.AddComponentParameter(27, "IsEquals", IsEquals);
                content.CloseComponent();
                content.CloseElement();

                content.OpenElement(28, "div");
                content.AddAttribute(29, "class", "b-select-page__footer");
                content.OpenElement(30, "div");
                content.AddAttribute(31, "class", "m-action-bar");
                content.OpenElement(32, "button");
                content.AddAttribute(33, "class", "m-action-bar__btn m-action-bar__btn--confirm");
                // Confirm runs the inherited OnSubmit, while the navigation bar's back action runs
                // Close.
                content.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(OnSubmit)));
                content.AddContent(35, "确定");
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();

                content.CloseElement();
            }));
            __builder.CloseComponent();
        };
    }
}
