/*
 * Single-selection cascader field backed by a JavaScript module. Init sends the element id, title,
 * selected id and item list to the script along with an interop reference. The script then calls
 * Callback by name whenever the user picks an item. That item becomes Value and is passed to
 * ValueChanged for two-way binding. The element shows ChildContent, the selected name or a
 * placeholder.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.FieldCascader
{
    [ModuleAutoLoader(JSObjectReference = true)]
    public class FieldCascaderComp : BaseModuleComp
    {
        [Parameter] public RenderFragment? ChildContent { get; set; }
        [Parameter] public List<FieldCascaderItem>? Items { get; set; }
        [Parameter] public FieldCascaderItem? Value { get; set; }
        [Parameter] public EventCallback<FieldCascaderItem?> ValueChanged { get; set; }
        [Parameter] public string? Title { get; set; }
        [Parameter] public bool DefaultFirst { get; set; }

        protected override Task InvokeInitAsync()
        {
            // The script is given the method name through nameof, so renaming Callback keeps the
            // two in step.
            return InvokeVoidAsync("init", Id, Title, Value?.id, Items, true, Interop, nameof(Callback));
        }

        protected override async Task OnInitializedAsync()
        {
            // With DefaultFirst and nothing bound, the first item is selected and reported. With
            // null or empty Items, Value stays null and null is still sent to ValueChanged.
            if (DefaultFirst && Value == null)
            {
                Value = Items?.FirstOrDefault();
                await ValueChanged.InvokeAsync(Value);
            }

            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Entry point for the script. It sets Value before notifying the parent, so the next
        /// render shows the chosen name.
        /// </summary>
        [JSInvokable]
        public async Task Callback(FieldCascaderItem val)
        {
            Value = val;
            await ValueChanged.InvokeAsync(Value);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", Id);
            builder.AddAttribute(2, "class", "cascader");

            // ChildContent wins over the selected value, and the placeholder shows only when
            // neither is set.
            if (ChildContent != null)
            {
                builder.AddContent(4, ChildContent);
            }
            else if (Value != null)
            {
                builder.OpenElement(5, "div");
                builder.AddAttribute(6, "class", "cascader__value");
                builder.AddContent(8, Value.name ?? string.Empty);
                builder.CloseElement();
            }
            else
            {
                builder.AddMarkupContent(9, "<div class=\"cascader__placeholder\">请选择</div>");
            }

            builder.CloseElement();
        }
    }

    /// <summary>
    /// Shape of each option exchanged with the script; property names are lowercase as they stand.
    /// </summary>
    public class FieldCascaderItem
    {
        public string? id { get; set; }
        public string? parentId { get; set; }
        public string? name { get; set; }
    }
}
