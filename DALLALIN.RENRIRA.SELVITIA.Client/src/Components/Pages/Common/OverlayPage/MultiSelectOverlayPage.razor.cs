/*
 * Provides a generic full-screen picker where the user searches, ticks several items and confirms.
 * OnInitializedAsync fills Data by calling Search with isFirst set, so any preset SelectedItems
 * survive. Later searches from the search box go through the one-argument overload and clear the
 * selection. MultiListComp shows Data and writes changes back through SelectedItemsChanged, so
 * SelectedItems holds the list the component last reported. The confirm button runs OnEnter, which
 * refuses an empty selection and otherwise closes with the selected list; the back arrow closes
 * with no result.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.OverlayPage
{
    public class MultiSelectOverlayPage<T> : BaseOverlayComp
    {
        /// <summary>
        /// 标题
        /// </summary>
        [Parameter]
        public string Title { get; set; }

        /// <summary>
        /// 搜索提示
        /// </summary>
        [Parameter]
        public string Placeholder { get; set; }

        /// <summary>
        /// 查询数据
        /// </summary>
        [Parameter]
        public Func<string, Task<List<T>>> OnGetData { get; set; }

        /// <summary>
        /// 已选择数据
        /// </summary>
        [Parameter]
        public List<T> SelectedItems { get; set; }

        /// <summary>
        /// 获取展示字符
        /// </summary>
        [Parameter]
        public Func<T, string> OnGetDisplayText { get; set; }

        /// <summary>
        /// 自定义模板
        /// </summary>
        [Parameter]
        public RenderFragment<T> ItemTemplate { get; set; }

        /// <summary>
        /// 是否相等
        /// </summary>
        [Parameter]
        public Func<T,T,bool> IsEquals { get; set; }

        /// <summary>
        /// 备选列表
        /// </summary>
        private List<T> Data { get; set; }

        /// <summary>
        /// The empty-keyword search runs before base initialisation, so Data is loaded by the time
        /// the first render completes. Passing true is what keeps a preselected list intact.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await Search(string.Empty, true);
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// This overload matches the single string argument that
        /// EventCallback.Factory.Create&lt;string&gt; needs for the search box. It always counts as
        /// a user search, so it clears the selection.
        /// </summary>
        private async Task Search(string keyword)
        {
            await Search(keyword,false);
        }

        private async Task Search(string keyword,bool isFirst)
        {
            await InvokeInLoading(async () =>
            {
                // With no OnGetData, Data keeps its previous value (null at first) and no
                // re-render is requested.
                if (OnGetData != null)
                {
                    var data = await OnGetData(keyword);
                    // The new result replaces Data outright; nothing is merged with earlier
                    // results.
                    Data = data;

                    // 搜索事件，清空已选中
                    if (!isFirst && !SelectedItems.IsNullOrEmpty())
                    {
                        SelectedItems.Clear();
                    }

                    // Requests a render as soon as Data is replaced, while still inside the
                    // loading wrapper.
                    StateHasChanged();
                }
            },loadingMsg: "加载中...");
        }

        /// <summary>
        /// Blocks confirmation with an error message when the selection is null or empty. Otherwise
        /// the current SelectedItems list itself is handed to Close.
        /// </summary>
        protected override async Task OnEnter()
        {
            if (SelectedItems.IsNullOrEmpty())
            {
                await ShowError("请选择数据");
                return;
            }

            await Close(SelectedItems);
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Blazor's diff uses these fixed sequence numbers to match frames between renders, so
            // when editing keep each one unique and increasing within this method.
            __builder.OpenComponent<OverlayPageLayoutComp>(0);
            __builder.AddAttribute(1, "ChildContent", (RenderFragment)(__builder2 =>
            {
                __builder2.OpenElement(2, "div");
                __builder2.AddAttribute(3, "class", "b-select-page");
                __builder2.AddAttribute(4, "b-ebac0dk87z");

                __builder2.OpenElement(5, "div");
                __builder2.AddAttribute(6, "class", "b-select-page__header");
                __builder2.AddAttribute(7, "b-ebac0dk87z");
                __builder2.OpenComponent<NavBarComp>(8);
                __builder2.AddComponentParameter(9, "Title", Title);
                // The back arrow calls Close with no argument, so leaving this way returns no
                // selection.
                __builder2.AddComponentParameter(10, "OnGoBack", (Func<Task>)(async () => await Close()));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(11, "\r\n        ");

                __builder2.OpenElement(12, "div");
                __builder2.AddAttribute(13, "class", "b-select-page__content");
                __builder2.AddAttribute(14, "b-ebac0dk87z");
                __builder2.OpenComponent<SearchComp>(15);
                __builder2.AddComponentParameter(16, "Icon", TextInputIcon.Search);
                __builder2.AddComponentParameter(17, "Placeholder", Placeholder);
                // Bound to the one-argument Search, so every submitted keyword refetches Data and
                // clears the selection.
                __builder2.AddComponentParameter(18, "OnSubmit", EventCallback.Factory.Create<string>(this, Search));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(19, "\r\n            <div class=\"b-select-page__divider\" b-ebac0dk87z></div>\r\n            ");
                __builder2.OpenComponent<MultiListComp<T>>(20);
                __builder2.AddComponentParameter(21, "Class", "flex-1 overflow-y-auto");
                __builder2.AddComponentParameter(22, "Data", Data);
                __builder2.AddComponentParameter(23, "ItemTemplate", ItemTemplate);
                __builder2.AddComponentParameter(24, "OnGetDisplayText", OnGetDisplayText);
                __builder2.AddComponentParameter(25, "IsEquals", IsEquals);
                __builder2.AddComponentParameter(26, "SelectedItems", SelectedItems);
                // This callback completes the two-way binding: MultiListComp reports its selection
                // and the assignment replaces SelectedItems, which OnEnter then reads.
                __builder2.AddComponentParameter(27, "SelectedItemsChanged", EventCallback.Factory.Create<List<T>>(this, value => SelectedItems = value));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(28, "\r\n        ");

                __builder2.OpenElement(29, "div");
                __builder2.AddAttribute(30, "class", "b-select-page__footer");
                __builder2.AddAttribute(31, "b-ebac0dk87z");
                __builder2.OpenElement(32, "div");
                __builder2.AddAttribute(33, "class", "m-action-bar");
                __builder2.AddAttribute(34, "b-ebac0dk87z");
                __builder2.OpenElement(35, "button");
                __builder2.AddAttribute(36, "class", "m-action-bar__btn m-action-bar__btn--confirm");
                // Confirm runs OnEnter, so the empty-selection check applies to the button too.
                __builder2.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEnter));
                __builder2.AddAttribute(38, "b-ebac0dk87z");
                __builder2.AddMarkupContent(39, "确定");
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();

                __builder2.CloseElement();
            }));
            __builder.CloseComponent();
        }
    }
}
