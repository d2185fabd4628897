/*
 * Full-page selector with keyword search and a paged list. It loads the first result set with an
 * empty keyword during initialisation. Submitting the search box stores the keyword, queries again
 * through OnQueryData, clears the selection and notifies the parent. Paging asks OnListPaging for
 * data at a given step and merges the result into the current PageData through RefreshPageData.
 * Every query runs inside InvokeInLoading. The rendered tree nests a navigation bar, a search box,
 * a ListPagingComp and a confirm button inside OverlayPageLayoutComp.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using System.Diagnostics.CodeAnalysis;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.SelectOverlay
{
    /// <summary>
    /// 带分页的选择弹出器
    /// </summary>
    public class SelectForPagingOverlayPage<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] T> : BaseSelectOverlay<T>
    {
        [Parameter]
        public string ListClass { get; set; }

        [Parameter]
        public string ListItemClass { get; set; }

        [Parameter]
        public string ListItemActiveClass { get; set; }

        [Parameter]
        public Func<string, Task<PageData<T>>> OnQueryData { get; set; }

        [Parameter]
        public Func<int, Task<PageData<T>>> OnListPaging { get; set; }

        /// <summary>
        /// Starts with an empty list so the list has something to render before the first query
        /// returns. It stays empty if OnQueryData is never set.
        /// </summary>
        private PageData<T> PageData { get; set; } = new PageData<T>()
        {
            list = new List<T>()
        };

        protected override async Task OnInitializedAsync()
        {
            // isFirst is true, so a selection supplied by the parent survives the first load and
            // SelectedItemChanged is not raised.
            await Search(string.Empty, true);
            await base.OnInitializedAsync();
        }

        protected async Task Refresh()
        {
            // Repeats the last submitted keyword. Because isFirst is false, the selection is
            // cleared just as after a normal search.
            await Search(Keyword, false);
        }

        private async Task Search(string keyword)
        {
            // Saving the keyword first lets Refresh repeat this search later.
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
                    // Without a query callback nothing changes: PageData and the selection both
                    // keep their values.
                    return;
                }
                var list = await OnQueryData(keyword);
                PageData = list;
                if (!isFirst)
                {
                    // After a new search, the old selection is reset to default(T) and the parent
                    // is notified, so both sides agree that nothing is chosen in the new results.
                    SelectedItem = default;
                    await SelectedItemChanged.InvokeAsync(SelectedItem);
                }
                // Requests a render so ListPagingComp receives the new PageData.
                StateHasChanged();
            }, loadingMsg: "加载中...");

            #endregion
        }

        private Task SelectedItemChangedAfter(T item)
        {
            // Stores the item locally before forwarding it, so the next render passes back to the
            // list the same item the parent now holds.
            SelectedItem = item;
            return SelectedItemChanged.InvokeAsync(SelectedItem);
        }

        private async Task OnPaging(int step)
        {
            await InvokeInLoading(async () =>
            {
                if (OnListPaging == null)
                {
                    return;
                }
                var pageData = await OnListPaging(step); // 查询
                // The step comes from ListPagingComp and is passed both to OnListPaging and to
                // RefreshPageData, which combines the existing and the new page data. Unlike a
                // search, paging leaves the selection untouched.
                PageData = this.RefreshPageData(PageData, pageData, step);
                StateHasChanged();
            }, loadingMsg: "加载中...");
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
                content.OpenComponent<ListPagingComp<T>>(17);
                // Required is negated here, so a required selector turns off
                // EnabledInvertSelection on the list.
                content.AddComponentParameter(18, "EnabledInvertSelection", !Required);
                content.AddComponentParameter(19, "Class", "flex-1");
                content.AddComponentParameter(20, "ListClass", ListClass);
                content.AddComponentParameter(21, "ItemClass", ListItemClass);
                content.AddComponentParameter(22, "ItemActiveClass", ListItemActiveClass);
                content.AddComponentParameter(23, "PageData", PageData);
                content.AddComponentParameter(24, "ItemTemplate", ItemTemplate);
                content.AddComponentParameter(25, "OnGetDisplayText", OnGetDisplayText);
                content.AddComponentParameter(26, "IsEquals", IsEquals);
                // Paging requests from the list come back into OnPaging above.
                content.AddComponentParameter(27, "OnPaging", new Func<int, Task>(OnPaging));
                content.AddComponentParameter(28, "SelectedItem", SelectedItem);
                // Routed through SelectedItemChangedAfter so the local SelectedItem and the parent
                // stay in step.
                content.AddComponentParameter(29, "SelectedItemChanged", EventCallback.Factory.Create<T>(this, new Func<T, Task>(SelectedItemChangedAfter)));
                content.CloseComponent();
                content.CloseElement();

                content.OpenElement(30, "div");
                content.AddAttribute(31, "class", "b-select-page__footer");
                content.OpenElement(32, "div");
                content.AddAttribute(33, "class", "m-action-bar");
                content.OpenElement(34, "button");
                content.AddAttribute(35, "class", "m-action-bar__btn m-action-bar__btn--confirm");
                // The confirm button calls the inherited OnSubmit, while the navigation bar's
                // OnGoBack calls Close instead.
                content.AddAttribute(36, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(OnSubmit)));
                content.AddContent(37, "确定");
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();

                content.CloseElement();
            }));
            __builder.CloseComponent();
        };
    }
}
