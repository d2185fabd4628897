/*
 * Shows a searchable category tree in an overlay where several categories can be ticked and
 * returned together. Each search reloads the flat category list from BaseDataService and rebuilds
 * the tree from parentId links, re-ticking any category already in SelectedItems. Ticking or
 * unticking a node edits SelectedItems in place. That list object therefore holds the running
 * selection and keeps it across new searches. Confirming closes the overlay with that list, or
 * shows an error if nothing is ticked.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using Color = MudBlazor.Color;


namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.OverlayPage;

public class MultiCategoryTreeOverlayPage : BaseOverlayComp
{
    /// <summary>
    /// Flat result of the last search. The tree items are built from it and replaced together with
    /// it.
    /// </summary>
    private List<ProductCategoryVModel> Categories = new List<ProductCategoryVModel>();
    private List<TreeItemData<ProductCategoryVModel>> TreeItems = new List<TreeItemData<ProductCategoryVModel>>();

    /// <summary>
    /// These defaults are set at construction. Values passed as parameters replace them when the
    /// component's parameters are assigned.
    /// </summary>
    public MultiCategoryTreeOverlayPage()
    {
        Title = "类别";
        Placeholder = "请输入类别编号、名称";
    }

    [Parameter]
    public string Title { get; set; }

    [Parameter]
    public string Placeholder { get; set; }

    /// <summary>
    /// Expected to be supplied by the caller. It is changed in place by ticking and returned as the
    /// overlay's result.
    /// </summary>
    [Parameter]
    public List<ProductCategoryVModel> SelectedItems { get; set; }

    [Inject]
    private BaseDataService BaseDataService { get; set; } = default!;

    protected override async Task OnInitializedAsync()
    {
        // The first load uses an empty keyword before the base initialization runs.
        await this.Search(string.Empty);
        await base.OnInitializedAsync();
    }

    /// <summary>
    /// 查询列表
    /// </summary>
    /// <param name="keyword"></param>
    /// <returns></returns>
    private async Task Search(string keyword)
    {
        // A search replaces both Categories and TreeItems wholesale rather than merging with
        // earlier results.
        var list = await BaseDataService.CategoryList(new BaseDataRequest()
        {
            keyword = keyword,
        });
        this.Categories = list;
        this.LoadTreeItems();
    }

    /// <summary>
    /// Roots are the categories with parentId 0, and only categories reachable from a root through
    /// parentId links appear. For example, ids 1 (parent 0), 2 (parent 1) and 3 (parent 2) give one
    /// root, 1, with child 2, whose child is 3.
    /// </summary>
    private void LoadTreeItems()
    {
        var treeItems = new List<TreeItemData<ProductCategoryVModel>>();
        var roots = this.Categories.Where(o => o.parentId == 0).ToList();
        foreach (var item in roots)
        {
            treeItems.Add(BuildTreeItem(item, this.Categories));
        }
        this.TreeItems = treeItems;
    }

    /// <summary>
    /// Builds a node and recurses into every category whose parentId equals its id. Each level
    /// scans the whole list. Nodes start expanded, so a rebuilt tree opens fully.
    /// </summary>
    private TreeItemData<ProductCategoryVModel> BuildTreeItem(ProductCategoryVModel category, List<ProductCategoryVModel> categories)
    {
        var result = new CategoryTreeItemData()
        {
            Value = category,
            Expanded = true,
            Children = categories.Where(o => o.parentId == category.id).Select(o => BuildTreeItem(o, categories)).ToList(),
        };

        // Matching is by id rather than by object, because each search returns new category
        // objects while SelectedItems keeps older ones.
        if (this.SelectedItems.Exists(o => o.id == category.id))
        {
            result.Selected = true;
        }
        return result;
    }

    /// <summary>
    /// Adds the node's category when ticked and removes every entry with its id when unticked, so
    /// SelectedItems follows the ticks by id.
    /// </summary>
    private Task OnCheckboxChanged(bool selected, ITreeItemData<ProductCategoryVModel> context)
    {
        context.Selected = selected;
        if (context.Selected)
        {
            this.SelectedItems.Add(context.Value);
        }
        else
        {
            this.SelectedItems.RemoveAll(o => o.id == context.Value.id);
        }
        return Task.CompletedTask;
    }

    protected override async Task OnEnter()
    {
        // An empty selection keeps the overlay open with an error instead of closing.
        if (this.SelectedItems.IsNullOrEmpty())
        {
            await this.ShowError("请选择类别");
        }
        else
        {
            // Returns the same list object the caller passed in, now holding the ticked
            // categories.
            await this.Close(this.SelectedItems);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<OverlayPageLayoutComp>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(2, "div");
            content.AddAttribute(3, "class", "b-select-page tree-page");

            // 头部
            content.OpenElement(4, "div");
            content.AddAttribute(5, "class", "b-select-page__header");
            content.OpenComponent<NavBarComp>(6);
            content.AddComponentParameter(7, "Title", this.Title);
            content.AddComponentParameter(8, "OnGoBack", (Func<Task>)(() => this.Close()));
            content.CloseComponent();
            content.CloseElement();

            // 内容
            content.OpenElement(9, "div");
            content.AddAttribute(10, "class", "b-select-page__content");

            content.OpenComponent<SearchComp>(11);
            content.AddComponentParameter(12, "Icon", TextInputIcon.Search);
            content.AddComponentParameter(13, "Placeholder", this.Placeholder);
            // Submitting the search text reruns Search, which rebuilds the tree from the new
            // results.
            content.AddComponentParameter(14, "OnSubmit", EventCallback.Factory.Create<string>(this, this.Search));
            content.CloseComponent();

            content.AddMarkupContent(15, "<div class=\"b-select-page__divider\"></div>");

            content.OpenComponent<MudTreeView<ProductCategoryVModel>>(16);
            content.AddComponentParameter(17, "Class", "tree-view");
            // The cast matches the tree's Items parameter type.
            content.AddComponentParameter(18, "Items", (IReadOnlyCollection<TreeItemData<ProductCategoryVModel>>)this.TreeItems);
            content.AddComponentParameter(19, "Ripple", false);
            content.AddAttribute(20, "ItemTemplate", (RenderFragment<ITreeItemData<ProductCategoryVModel>>)(context => node =>
            {
                node.OpenComponent<MudTreeViewItem<ProductCategoryVModel>>(21);
                node.AddComponentParameter(22, "Items", context.Children);
                node.AddComponentParameter(23, "Value", context.Value);
                node.AddComponentParameter(24, "Expanded", context.Expanded);
                // The expand state is written back to the tree item, so the item and its toggle
                // button read the same value.
                node.AddComponentParameter(25, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, (bool value) => context.Expanded = value));
                node.AddComponentParameter(26, "Content", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudTreeViewItemToggleButton>(27);
                    item.AddComponentParameter(28, "Visible", context.HasChildren);
                    item.AddComponentParameter(29, "Expanded", context.Expanded);
                    item.AddComponentParameter(30, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, (bool value) => context.Expanded = value));
                    item.CloseComponent();

                    item.OpenElement(31, "div");
                    item.AddAttribute(32, "class", "tree-node__label");
                    // The label joins code and name with a dash, e.g. code 01 and name Food give
                    // 01-Food.
                    item.AddContent(33, context.Value.code + "-" + context.Value.name);
                    item.CloseElement();

                    item.OpenComponent<MudCheckBox<bool>>(34);
                    item.AddComponentParameter(35, "Class", "tree-node__checkbox m-mud-checkbox");
                    item.AddComponentParameter(36, "Value", context.Selected);
                    item.AddComponentParameter(37, "CheckedIcon", "iconfont icon-checked");
                    item.AddComponentParameter(38, "Color", Color.Primary);
                    item.AddComponentParameter(39, "UncheckedIcon", "iconfont icon-unchecked");
                    item.AddComponentParameter(40, "UncheckedColor", (Color?)Color.Inherit);
                    // The checkbox goes through OnCheckboxChanged, which updates both the node and
                    // SelectedItems.
                    item.AddComponentParameter(41, "ValueChanged", EventCallback.Factory.Create<bool>(this, (bool v) => this.OnCheckboxChanged(v, context)));
                    item.CloseComponent();
                }));
                node.CloseComponent();
            }));
            content.CloseComponent();

            content.CloseElement();

            // 底部
            content.OpenElement(42, "div");
            content.AddAttribute(43, "class", "b-select-page__footer");
            content.OpenElement(44, "div");
            content.AddAttribute(45, "class", "m-action-bar");
            content.OpenElement(46, "button");
            content.AddAttribute(47, "class", "m-action-bar__btn m-action-bar__btn--confirm");
            // The confirm button runs OnEnter.
            content.AddAttribute(48, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, this.OnEnter));
            content.AddContent(49, "确定");
            content.CloseElement();
            content.CloseElement();
            content.CloseElement();

            content.CloseElement();
        }));
        builder.CloseComponent();
    }
}
