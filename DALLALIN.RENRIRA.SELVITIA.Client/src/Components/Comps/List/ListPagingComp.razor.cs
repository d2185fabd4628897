/*
 * Shows one page of items by placing a non-virtualized ListComp inside a PagingComp, with the
 * page's items taken from PageData.list. PagingComp's paging requests go through Paging, which
 * either refuses to move past the last page or passes a step on to the parent's OnPaging. A
 * selection made in the inner list is stored locally and re-raised through SelectedItemChanged,
 * and the base list's other parameters are forwarded unchanged.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using System.Diagnostics.CodeAnalysis;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List
{
    /// <summary>
    /// 列表启用分页支持。
    /// </summary>
    public class ListPagingComp<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] T>:BaseListComp<T>
    {
        /// <summary>
        /// 列表内容对应的Class
        /// </summary>
        [Parameter] public string ListClass { get; set; }

        /// <summary>
        /// 列表Item对应的Css类名
        /// </summary>
        [Parameter] public string ItemClass { get; set; }

        /// <summary>
        /// 列表ItemActive 对应的Css类名
        /// </summary>
        [Parameter] public string ItemActiveClass { get; set; }

        /// <summary>
        /// 分页数据
        /// </summary>
        [Parameter] public PageData<T> PageData { get; set; } = new PageData<T> {list = new List<T>()};

        /// <summary>
        /// 分页回调
        /// </summary>
        [Parameter] public Func<int, Task> OnPaging { get; set; }

        /// <summary>
        /// 列表初始化
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// 分页ui选择时回调。
        /// </summary>
        /// <param name="step"></param>
        /// <returns></returns>
        private async Task Paging(int step)
        {
            // A positive step means moving forward; on the last page (pageNumber equal to
            // pageCount) a message is shown instead and OnPaging is not called.
            if(step>0)
            {
                if(PageData.pageNumber==PageData.pageCount)
                {
                    await ShowInfo("已经是最后一页");
                    return;;
                }
                OnPaging?.Invoke(step);
            }
            else
            {
                // Any non-positive step is replaced by -(pageNumber - 1): on page 5 it becomes -4,
                // the distance back to page 1, and on page 1 it becomes 0.
                step = -1*(PageData.pageNumber-1);
                OnPaging?.Invoke(step);
            }
        }

        /// <summary>
        /// 列表选择后
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private Task SelectedItemChangedAfter(T item)
        {
            // Storing the item first means the SelectedItem handed to the inner ListComp on the
            // next render is the new choice, even if the parent does not bind it back.
            SelectedItem = item;
            return SelectedItemChanged.InvokeAsync(SelectedItem);
        }

        /// <summary>
        /// 渲染分页列表
        /// </summary>
        /// <param name="builder"></param>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PagingComp>(0);
            // Parameters are set by string name, so renaming a property on PagingComp or ListComp
            // is not caught at compile time and fails only when rendering.
            builder.AddComponentParameter(1, "Class", Class);
            builder.AddComponentParameter(2, "OnPaging", new Func<int, Task>(Paging));
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<ListComp<T>>(4);
                content.AddComponentParameter(5, "EnabledInvertSelection", EnabledInvertSelection);
                // Only the current page's list goes to ListComp; the default PageData holds an
                // empty list, so there is a list to pass before the parent sets PageData.
                content.AddComponentParameter(6, "Data", PageData.list);
                content.AddComponentParameter(7, "OnChangedItem", OnChangedItem);
                content.AddComponentParameter(8, "ItemTemplate", ItemTemplate);
                content.AddComponentParameter(9, "OnGetDisplayText", OnGetDisplayText);
                content.AddComponentParameter(10, "IsEquals", IsEquals);
                // Virtualization is turned off, so every item of the page is rendered.
                content.AddComponentParameter(11, "EnabledVirtualize", false);
                content.AddComponentParameter(12, "Class", ListClass);
                content.AddComponentParameter(13, "ItemClass", ItemClass);
                content.AddComponentParameter(14, "ItemActiveClass", ItemActiveClass);
                content.AddComponentParameter(15, "SelectedItem", SelectedItem);
                // The inner list's selection passes through SelectedItemChangedAfter rather than
                // going straight to the parent.
                content.AddComponentParameter(16, "SelectedItemChanged", EventCallback.Factory.Create<T>(this, SelectedItemChangedAfter));
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
