/*
 * Category tag picker with a collapsed inline bar and an expanded overlay. Both render
 * TagGroupComp over the same Items and send every pick to OnSelected. OnSelected updates
 * SelectValue and SelectItem through their change callbacks, then calls OnSelectedCallback.
 * Initialisation resolves the selected item from SelectValue and falls back to the first item,
 * announcing that choice to the parent. The inline bar is drawn only while the overlay is not
 * visible. The overlay template is rendered on every pass.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.PartOverlay;

public class TagGroupPartOverlayComp<T, V> : BasePartOverlayComp where T : TextValueVModel<V>
{
    [Parameter]
    public string OverlayClass { get; set; }
    
    [Parameter]
    public string OverlayStyle { get; set; }

    [Parameter]
    public List<T> Items { get; set; }

    [Parameter]
    public V SelectValue { get; set; }

    [Parameter]
    public EventCallback<V> SelectValueChanged { get; set; }

    [Parameter]
    public T SelectItem { get; set; }

    [Parameter]
    public EventCallback<T> SelectItemChanged { get; set; }

    [Parameter]
    public Func<T, Task> OnSelectedCallback { get; set; }

    protected override async Task OnInitializedAsync()
    {
        await InitData();
        await base.OnInitializedAsync();
    }

    private async Task InitData()
    {
        // A SelectItem given by the parent wins. Otherwise the item whose Value equals SelectValue
        // is used. Example: SelectValue 3 and values 1, 3 give the second item.
        SelectItem ??= Items?.FirstOrDefault(o => o.Value.Equals(SelectValue));
        // If nothing matched, the first item is taken and pushed to the parent so its bound value
        // agrees. With Items null or empty the item is null, and OnSelected then does nothing.
        if (SelectItem == null)
        {
            SelectItem = Items?.FirstOrDefault();
            await OnSelected(SelectItem);
        }
    }


    /// <summary>
    /// Order: the value is reported first, then the item, then OnSelectedCallback. A null item is
    /// ignored.
    /// </summary>
    private async Task OnSelected(T item)
    {
        if (item != null)
        {
            SelectValue = item.Value;
            await SelectValueChanged.InvokeAsync(SelectValue);

            SelectItem = item;
            await SelectItemChanged.InvokeAsync(SelectItem);
            OnSelectedCallback?.Invoke(item);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // The inline bar is hidden while the overlay is shown.
        if (!Visible)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "category-nav " + Class);
            __builder.AddAttribute(2, "style", Style);
            __builder.OpenComponent<TagGroupComp<T, V>>(4);
            __builder.AddComponentParameter(5, "Items", Items);
            __builder.AddComponentParameter(6, "Type", TagType.PartOverlayStyle);
            __builder.AddComponentParameter(7, "SelectItem", SelectItem);
            // The inline group and the overlay group both call OnSelected, so a pick in either
            // updates the same state. Both are then redrawn with the new SelectItem.
            __builder.AddComponentParameter(8, "OnSelectedCallback", (Func<T, Task>)OnSelected);
            __builder.CloseComponent();
            __builder.AddMarkupContent(9, "\r\n        ");
            __builder.OpenElement(10, "button");
            __builder.AddAttribute(11, "class", "category-nav__expand-btn");
            __builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => Show()));
            __builder.AddMarkupContent(14, "<i class=\"iconfont icon-arrow-down\"></i>");
            __builder.CloseElement();
            __builder.CloseElement();
        }

        __builder.OpenComponent<PartOverlayTemplate>(15);
        // Re-renders this component when the overlay closes, so the inline bar, which depends on
        // Visible, is drawn again.
        __builder.AddComponentParameter(16, "OnClosed", EventCallback.Factory.Create(this, StateHasChanged));
        __builder.AddComponentParameter(17, "Class", OverlayClass);
        __builder.AddComponentParameter(18, "Style", OverlayStyle);
        __builder.AddComponentParameter(19, "Absolute", Absolute);
        __builder.AddComponentParameter(20, "AutoClose", AutoClose);
        __builder.AddAttribute(21, "ChildContent", (RenderFragment)((__builder2) =>
        {
            __builder2.OpenElement(22, "div");
            __builder2.AddAttribute(23, "class", "category-popup");
            // Keeps clicks inside the popup from bubbling to enclosing elements.
            __builder2.AddEventStopPropagationAttribute(24, "onclick", true);
            __builder2.OpenElement(26, "div");
            __builder2.AddAttribute(27, "class", "category-popup__content");
            __builder2.OpenComponent<TagGroupComp<T, V>>(29);
            __builder2.AddComponentParameter(30, "Items", Items);
            __builder2.AddComponentParameter(31, "Type", TagType.PartOverlayMoreStyle);
            __builder2.AddComponentParameter(32, "SelectItem", SelectItem);
            __builder2.AddComponentParameter(33, "OnSelectedCallback", (Func<T, Task>)OnSelected);
            __builder2.CloseComponent();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(34, "\r\n        ");
            __builder2.OpenElement(35, "div");
            __builder2.AddAttribute(36, "class", "category-popup__footer");
            __builder2.OpenElement(38, "button");
            __builder2.AddAttribute(39, "class", "category-popup__collapse-btn");
            // The collapse button closes the overlay without changing the selection.
            __builder2.AddAttribute(40, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => Close()));
            __builder2.AddMarkupContent(42, "<span>点击收起</span>\r\n                <i class=\"iconfont icon-arrow-up\"></i>");
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.CloseElement();
        }));
        __builder.AddComponentReferenceCapture(43, __value => { RefPartOverlayTemplate = (PartOverlayTemplate)__value; });
        __builder.CloseComponent();
    }
}
