/*
 * Sort-option popup shown inside a PartOverlayTemplate. Init picks the item whose SortName matches
 * the bound SortName and applies the bound SortType to it. Clicking a label flips that item
 * between asc and desc, and a checkbox selects or clears it. The choice stays in SelectedItem
 * until Submit writes name and type back through the change callbacks, closes the overlay and
 * raises OnSubmit. Direction flips are written straight onto the SortOptionVModel objects in
 * Items, so they stay on those objects even when the user cancels.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.PartOverlay;

public class SortOptionPartOverlayComp : BasePartOverlayComp
{
    [Parameter]
    public List<SortOptionVModel> Items { get; set; } = null!;

    [Parameter]
    public string SortName { get; set; }

    [Parameter]
    public EventCallback<string> SortNameChanged { get; set; }

    [Parameter]
    public string SortType { get; set; }

    [Parameter]
    public EventCallback<string> SortTypeChanged { get; set; }

    [Parameter]
    public EventCallback OnSubmit { get; set; }

    /// <summary>
    /// Pending choice, holding a reference into Items. The render code compares it by reference.
    /// Null means nothing is chosen.
    /// </summary>
    private SortOptionVModel SelectedItem { get; set; }

    protected override async Task OnInitializedAsync()
    {
        await Init();
        await base.OnInitializedAsync();
    }

    /// <summary>
    /// Items must be set before this runs, since FirstOrDefault is called on it directly. If
    /// SortType is null or empty, the matched item keeps its own direction.
    /// </summary>
    protected override Task Init()
    {
        SelectedItem = Items.FirstOrDefault(x => x.SortName == SortName);

        if (SelectedItem != null && !SortType.IsNullOrEmpty())
        {
            SelectedItem.SortType = SortType;
        }

        return Task.CompletedTask;
    }

    private string GetSortTypeIcon(string sortType)
    {
        // Any value other than "desc", including null or empty, gets the ascending icon.
        return sortType == "desc" ? "/images/icons/common/sort-desc.png" : "/images/icons/common/sort-asc.png";
    }

    private Task AscOrDesc(SortOptionVModel item)
    {
        // Toggle rule: "desc" becomes "asc", and anything else (null, empty, "asc") becomes
        // "desc". Example: null → "desc" → "asc".
        if (item.SortType == "desc")
        {
            item.SortType = "asc";
        }
        else
        {
            item.SortType = "desc";
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Unchecking clears the selection no matter which item sent it. Only the selected item's box
    /// shows as checked, so in practice that is the one being unchecked. Checking another item
    /// replaces the previous choice, so at most one item is chosen.
    /// </summary>
    private Task SelectedOrNot(SortOptionVModel item, bool selected)
    {
        if (selected)
        {
            SelectedItem = item;
        }
        else
        {
            SelectedItem = null;
        }

        return Task.CompletedTask;
    }

    private async Task Submit()
    {
        // With nothing chosen, both bound values are reported as empty strings.
        SortName = SelectedItem?.SortName ?? string.Empty;
        SortType = SelectedItem?.SortType ?? string.Empty;

        // The parent's values are updated before Close and before OnSubmit, so an OnSubmit handler
        // already sees the new name and type.
        await SortNameChanged.InvokeAsync(SortName);
        await SortTypeChanged.InvokeAsync(SortType);
        await Close();

        await OnSubmit.InvokeAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<PartOverlayTemplate>(0);
        __builder.AddComponentParameter(1, "Class", Class);
        __builder.AddComponentParameter(2, "Style", Style);
        __builder.AddComponentParameter(3, "Absolute", Absolute);
        __builder.AddComponentParameter(4, "AutoClose", AutoClose);
        __builder.AddAttribute(5, "ChildContent", (RenderFragment)((__builder2) =>
        {
            __builder2.OpenElement(6, "div");
            __builder2.AddAttribute(7, "class", "sort-popup");
            // Stops clicks inside the popup from bubbling to enclosing elements.
            __builder2.AddEventStopPropagationAttribute(8, "onclick", true);
            __builder2.OpenElement(10, "div");
            __builder2.AddAttribute(11, "class", "sort-popup__content");
            __builder2.OpenElement(13, "div");
            __builder2.AddAttribute(14, "class", "sort-list");

            if (!Items.IsNullOrEmpty())
            {
                foreach (var item in Items)
                {
                    __builder2.OpenElement(16, "div");
                    // The active class depends on reference equality with SelectedItem, not on
                    // SortName.
                    __builder2.AddAttribute(17, "class", "sort-list__item " + (SelectedItem == item ? "sort-list__item--active" : string.Empty));
                    __builder2.OpenElement(19, "img");
                    __builder2.AddAttribute(20, "class", "sort-list__icon");
                    __builder2.AddAttribute(21, "src", GetSortTypeIcon(item.SortType));
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(23, "\r\n                                ");
                    __builder2.OpenElement(24, "div");
                    __builder2.AddAttribute(25, "class", "sort-list__label");
                    // The label stops its own click from bubbling and only flips the direction. It
                    // does not change which item is selected.
                    __builder2.AddEventStopPropagationAttribute(26, "onclick", true);
                    __builder2.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AscOrDesc(item)));
                    __builder2.AddContent(29, item.SortText);
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(30, "\r\n                                ");
                    __builder2.OpenComponent<MudBlazor.MudCheckBox<bool>>(31);
                    __builder2.AddComponentParameter(32, "Class", "sort-list__checkbox m-mud-checkbox");
                    // Each checkbox is checked only for the item that is the SelectedItem
                    // instance.
                    __builder2.AddComponentParameter(33, "Value", SelectedItem == item);
                    __builder2.AddComponentParameter(34, "ValueChanged", EventCallback.Factory.Create<bool>(this, selected => SelectedOrNot(item, selected)));
                    __builder2.AddComponentParameter(35, "CheckedIcon", "iconfont icon-checked");
                    __builder2.AddComponentParameter(36, "Color", MudBlazor.Color.Primary);
                    __builder2.AddComponentParameter(37, "UncheckedIcon", "iconfont icon-unchecked");
                    __builder2.AddComponentParameter(38, "UncheckedColor", (MudBlazor.Color?)MudBlazor.Color.Inherit);
                    __builder2.CloseComponent();
                    __builder2.CloseElement();
                }
            }

            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(39, "\r\n        ");
            __builder2.OpenElement(40, "div");
            __builder2.AddAttribute(41, "class", "sort-popup__footer");
            __builder2.OpenElement(43, "div");
            __builder2.AddAttribute(44, "class", "m-action-bar");
            __builder2.OpenElement(46, "button");
            __builder2.AddAttribute(47, "class", "m-action-bar__btn m-action-bar__btn--cancel");
            __builder2.AddAttribute(48, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Close()));
            __builder2.AddMarkupContent(50, "取消");
            __builder2.CloseElement();
            __builder2.AddMarkupContent(51, "\r\n                ");
            __builder2.OpenElement(52, "button");
            __builder2.AddAttribute(53, "class", "m-action-bar__btn m-action-bar__btn--confirm");
            __builder2.AddAttribute(54, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Submit()));
            __builder2.AddMarkupContent(56, "完成");
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.CloseElement();
        }));
        __builder.AddComponentReferenceCapture(57, __value => { RefPartOverlayTemplate = (PartOverlayTemplate)__value; });
        __builder.CloseComponent();
    }
}
