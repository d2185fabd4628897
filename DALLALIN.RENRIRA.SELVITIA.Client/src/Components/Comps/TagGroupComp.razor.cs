/*
 * Renders Items as a row of tags and tracks the selection both as SelectValue and as SelectItem,
 * each with a changed callback for two-way binding. Clicking a tag, or the parent passing a new
 * SelectValue, runs OnSelected. OnSelected updates both, raises both callbacks and
 * OnSelectedCallback, and records the value in OldSelectValue.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;

public class TagGroupComp<T, V> : BaseComp where T : TextValueVModel<V>
{
    private const string ScopeId = "b-6kvdxy2j7h";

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

    [Parameter]
    public bool IsDefFirstSelected { get; set; } = true;

    [Parameter]
    public TagType Type { get; set; }

    /// <summary>
    /// Last value applied by OnSelected. It is compared against SelectValue to tell a new value
    /// from the parent apart from the current one.
    /// </summary>
    private V OldSelectValue { get; set; }

    protected override async Task OnInitializedAsync()
    {
        await InitData();
        await base.OnInitializedAsync();
    }

    protected override async Task OnParametersSetAsync()
    {
        // For example, with old value A the parent passes B, and the tag with value B is selected.
        // If no tag has B, OnSelected ignores the null and OldSelectValue keeps A.
        if (Equals(SelectValue, OldSelectValue) == false)
        {
            var item = Items?.FirstOrDefault(o => o.Value.Equals(SelectValue));
            await OnSelected(item);
        }
        await base.OnParametersSetAsync();
    }

    /// <summary>
    /// A given SelectItem is kept; otherwise it is looked up by SelectValue without raising
    /// callbacks. Only the fallback to the first item, when IsDefFirstSelected is set, goes through
    /// OnSelected. Null or empty Items leave SelectItem null.
    /// </summary>
    async Task InitData()
    {
        if(SelectItem == null)
        {
            SelectItem = Items?.FirstOrDefault(o => o.Value.Equals(SelectValue));
        }
        if(SelectItem == null && IsDefFirstSelected)
        {
            SelectItem = Items?.FirstOrDefault();
            await OnSelected(SelectItem);
        }
    }

    /// <summary>
    /// A tag is active when it is the SelectItem instance or when its Value equals SelectValue.
    /// </summary>
    bool IsEquals(T item)
    {
        if(item != SelectItem)
        {
            return item.Value.Equals(SelectValue);
        }
        return true;
    }

    async Task OnSelected(T item)
    {
        if(item != null)
        {
            SelectValue = item.Value;
            await SelectValueChanged.InvokeAsync(SelectValue);

            SelectItem = item;
            await SelectItemChanged.InvokeAsync(SelectItem);

            OnSelectedCallback?.Invoke(item);

            OldSelectValue = SelectValue;
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "tag-group " + MarkAttribute.GetSign(Type));
        builder.AddAttribute(2, ScopeId);
        if (!Items.IsNullOrEmpty())
        {
            foreach (var item in Items)
            {
                builder.OpenElement(3, "div");
                builder.AddAttribute(4, "class", "tag-group__tag " + (IsEquals(item) ? "tag-group__tag--active" : string.Empty));
                builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await OnSelected(item)));
                builder.AddAttribute(6, ScopeId);
                builder.AddContent(7, item.Text);
                builder.CloseElement();
            }
        }
        builder.CloseElement();
    }
}
