/*
 * Renders a two-pane filter sidebar: a navigation list of section titles, and a scroll pane
 * holding each section's title and content. The layout cascades itself to its children, so each
 * FilterItemComp registers through AddItem while it initialises, and both panes are drawn from
 * that Items list. A JavaScript module is started with the nav list id, the scroll pane id and two
 * class names. It calls NavSelectedCallback with a section id, and the matching nav entry is then
 * drawn as active. The module is torn down with the same two ids on dispose.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;

[ModuleAutoLoader(null, JSObjectReference = true)]
public class FilterLayoutComp : BaseModuleComp
{
    [Parameter]
    public RenderFragment ChildContent { get; set; }

    /// <summary>
    /// Filled in registration order, which sets the order of both panes; entries are never removed.
    /// </summary>
    private List<FilterItemComp> Items { get; set; } = new List<FilterItemComp>();

    /// <summary>
    /// Null leaves every nav entry unhighlighted.
    /// </summary>
    private FilterItemComp Current { get; set; }

    protected override Task InvokeInitAsync()
    {
        // The ids and class names passed here match the rendered markup. Id is on the nav list and
        // "scroll_" + Id is on the content pane; nav entries carry the nav-item class and section
        // labels carry the label class. Renaming either side means changing the other.
        return InvokeVoidAsync("init", Id, "m-sidebar__nav-item", "scroll_" + Id, "filter-category__label", Interop, "NavSelectedCallback");
    }

    protected override async Task JsModuleDispose()
    {
        await InvokeVoidAsync("dispose", Id, "scroll_" + Id);
    }

    [JSInvokable]
    public async Task NavSelectedCallback(string id)
    {
        // An id that matches no section sets Current to null, which clears the highlight.
        Current = Items.FirstOrDefault(o => o.Id == id);
        // The call arrives from JavaScript, so the re-render is dispatched through InvokeAsync
        // onto the component's renderer context.
        await InvokeAsync(StateHasChanged);
        return;
    }

    public Task AddItem(FilterItemComp item)
    {
        Items.Add(item);
        return Task.CompletedTask;
    }

    /// <summary>
    /// 异步清理非托管资源
    /// </summary>
    protected override async ValueTask DisposeAsync(bool disposing)
    {
        // Disposes Interop first. When AutoInvokeDispose is set, it then asks the module to tear
        // down with the same two ids used by init, and afterwards releases the module. Module is
        // cleared so that a repeat call skips this part.
        ConsoleLog("Dispose " + GetType().Name);
        if (disposing)
        {
            Interop?.Dispose();
            if (Module != null)
            {
                if (AutoInvokeDispose)
                    await Module.InvokeVoidAsync("dispose", Id, "scroll_" + Id);

                await Module.DisposeAsync();
                Module = null;
            }
        }
        GC.SuppressFinalize(this);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "filter-sidebar m-sidebar");
        builder.AddAttribute(2, "b-ve5xyivi6i");
        // Cascades this instance, which is how each FilterItemComp receives its Layout. Because
        // IsFixed is true, children read the value once and do not track changes.
        builder.OpenComponent<CascadingValue<FilterLayoutComp>>(3);
        builder.AddAttribute(4, "Value", this);
        builder.AddAttribute(5, "IsFixed", true);
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(contentBuilder =>
        {
            contentBuilder.AddContent(7, ChildContent);
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(8, "\r\n    ");
        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "m-sidebar__nav");
        builder.AddAttribute(11, "b-ve5xyivi6i");
        builder.OpenElement(12, "ul");
        builder.AddAttribute(13, "class", "m-sidebar__nav-list");
        builder.AddAttribute(14, "id", Id);
        builder.AddAttribute(15, "b-ve5xyivi6i");
        builder.OpenComponent<RenderTemplate>(16);
        builder.AddAttribute(17, "ChildContent", (RenderFragment)(navBuilder =>
        {
            // Items is read when this fragment runs, so sections that register afterwards appear
            // only on a later render.
            foreach (var item in Items)
            {
                navBuilder.OpenElement(18, "li");
                navBuilder.AddAttribute(19, "class", "m-sidebar__nav-item " + (item == Current ? "m-sidebar__nav-item--active" : string.Empty));
                // data-target holds the section id that the matching label element below uses as
                // its own id.
                navBuilder.AddAttribute(20, "data-target", item.Id);
                navBuilder.AddAttribute(21, "b-ve5xyivi6i");
                navBuilder.AddContent(22, item.Title);
                navBuilder.CloseElement();
            }
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(23, "\r\n    ");
        builder.OpenElement(24, "div");
        builder.AddAttribute(25, "class", "m-sidebar__content");
        builder.AddAttribute(26, "b-ve5xyivi6i");
        builder.OpenElement(27, "div");
        builder.AddAttribute(28, "class", "filter-category");
        // Must stay equal to the id passed to init and dispose.
        builder.AddAttribute(29, "id", "scroll_" + Id);
        builder.AddAttribute(30, "b-ve5xyivi6i");
        builder.OpenComponent<RenderTemplate>(31);
        builder.AddAttribute(32, "ChildContent", (RenderFragment)(contentBuilder =>
        {
            foreach (var item in Items)
            {
                contentBuilder.OpenElement(33, "div");
                contentBuilder.AddAttribute(34, "class", "filter-category__item");
                contentBuilder.AddAttribute(35, "b-ve5xyivi6i");
                contentBuilder.OpenElement(36, "div");
                contentBuilder.AddAttribute(37, "class", "filter-category__label");
                contentBuilder.AddAttribute(38, "id", item.Id);
                contentBuilder.AddAttribute(39, "b-ve5xyivi6i");
                contentBuilder.AddContent(40, item.Title);
                contentBuilder.CloseElement();
                contentBuilder.AddMarkupContent(41, "\r\n                        ");
                contentBuilder.OpenElement(42, "div");
                contentBuilder.AddAttribute(43, "class", "filter-category__content");
                contentBuilder.AddAttribute(44, "b-ve5xyivi6i");
                contentBuilder.AddContent(45, item.Content);
                contentBuilder.CloseElement();
                contentBuilder.CloseElement();
            }
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
