/*
 * Shows the text of one selected item and lets a caller-supplied function choose a new one when
 * clicked. The parent binds only a value of type V. When parameters arrive with a new value, the
 * component turns it into an item T through OnGetData and renders that item's text with OnGetText.
 * A click runs ChangeSelectedItem, which awaits OnChangeItem and derives the new value with
 * OnGetValue. It then records that value in OldSelectedValue, raises SelectedValueChanged and
 * calls the two change callbacks. Recording the value first means the parent's re-render with the
 * same value does not trigger another lookup. Type chooses one of three markup layouts, and all
 * three share the same click handler.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps
{
    public class FieldSelectComp<T, V> : BaseComp
        where T : class
    {
        private const string ScopeId = "b-kj4qxh8afr";

        [Parameter]
        public string? Placeholder { get; set; } = "请选择";

        [Parameter]
        public V? SelectedValue { get; set; }

        [Parameter]
        public EventCallback<V?> SelectedValueChanged { get; set; }
        /// <summary>
        /// 获取文本值
        /// </summary>
        [Parameter]
        public Func<T, string>? OnGetText { get; set; }
        /// <summary>
        /// 获取value值
        /// </summary>
        [Parameter]
        public Func<T, V>? OnGetValue { get; set; }
        /// <summary>
        /// 获取对应的T实例
        /// </summary>
        [Parameter]
        public Func<V, Task<T?>>? OnGetData { get; set; }
        /// <summary>
        /// 改变选中的文本值
        /// </summary>
        [Parameter]
        public Func<T, Task<T>>? OnChangeItem { get; set; }

        [Parameter]
        public Func<T?, Task>? OnChangedItem { get; set; }

        [Parameter]
        public Func<V?, Task>? OnChangedItemValue { get; set; }

        [Parameter]
        public FieldSelectType Type { get; set; }

        [Parameter]
        public Type? ListItemType { get; set; }

        /// <summary>
        /// 是否必填(必填后，设置下做判断，就强行点击取消也不会设置为null,之前为null的话，点击一次确定再点击取消会变为null)
        /// </summary>
        [Parameter]
        public bool Required { get; set; }
        /// <summary>
        /// 是否禁用
        /// </summary>
        [Parameter]
        public bool Disabled { get; set; }

        /// <summary>
        /// Forces a lookup on the first parameter set. Without it, a first value equal to
        /// default(V) would match the unset OldSelectedValue and would never be resolved.
        /// </summary>
        private bool isFirst { get;  set; } = true;

        /// <summary>
        /// Item resolved from SelectedValue or chosen by the user. While it is null, every layout
        /// shows the placeholder instead of text.
        /// </summary>
        private T? SelectedItem { get; set; }
        /// <summary>
        /// Last value that was looked up or produced by a click. It lets OnParametersSetAsync skip
        /// a lookup that is not needed.
        /// </summary>
        private V? OldSelectedValue { get; set; }

        protected override async Task OnParametersSetAsync()
        {
            // The static Equals handles nulls. For example, after a click sets both values to 5,
            // the parent re-renders with 5 and no fetch runs.
            if (isFirst || !Equals(SelectedValue, OldSelectedValue))
            {
                isFirst = false;
                
                await Invoke(async () =>
                {
                    // This is set before the awaited fetch. A parameter set that arrives while the
                    // fetch is running with the same value therefore does not start a second
                    // fetch.
                    OldSelectedValue = SelectedValue;
                    // If OnGetData is null, SelectedItem keeps its previous item even though the
                    // value changed.
                    if (OnGetData != null) 
                        SelectedItem =await OnGetData(SelectedValue);
                });

            }

            await base.OnParametersSetAsync();
        }

        protected override Task OnAfterRenderAsync(bool firstRender)
        {
            return base.OnAfterRenderAsync(firstRender);
        }

        private string GetText(T? t)
        {
            if (t is null) return string.Empty;

            // The text comes from OnGetText if it is supplied. Otherwise it comes from the item's
            // ToString, and if that is null the result is an empty string.
            return OnGetText?.Invoke(t) ?? t.ToString() ?? string.Empty;
        }

        /// <summary>
        /// Does nothing when Disabled is set or OnChangeItem is null. OnChangeItem receives the
        /// current item, which is null when nothing is selected.
        /// </summary>
        private async Task ChangeSelectedItem()
        {
            if (Disabled) return;

            if (OnChangeItem != null)
            {
                var t = await OnChangeItem(SelectedItem);

                // With Required set, a null result leaves the item and value unchanged and raises
                // no events. Without it, a null result clears the selection.
                if (Required)
                {
                    if (t != null)
                    {
                        SelectedItem = t;

                        // If OnGetValue is null, SelectedValue is not updated, but
                        // SelectedValueChanged is still raised with the old value.
                        if (OnGetValue != null)
                        { 
                            SelectedValue = OnGetValue(SelectedItem);
                            OldSelectedValue = SelectedValue;
                        }

                        // Binding is updated first and the component re-renders before the two
                        // change callbacks run.
                        await SelectedValueChanged.InvokeAsync(SelectedValue);
                        StateHasChanged();
                        // Both callbacks are started but not awaited, so this method can return
                        // before they finish.
                        OnChangedItem?.Invoke(SelectedItem);
                        OnChangedItemValue?.Invoke(SelectedValue);
                    }
                }
                else
                {
                    SelectedItem = t;

                    if (OnGetValue != null)
                    {
                        if (SelectedItem != null)
                        {
                            SelectedValue = OnGetValue(SelectedItem);
                        }
                        else
                        {
                            // A cleared selection resets the value to default(V), which is null
                            // for reference or nullable types.
                            SelectedValue = default;
                        }

                        OldSelectedValue = SelectedValue;
                    }

                    await SelectedValueChanged.InvokeAsync(SelectedValue);
                    StateHasChanged();
                    OnChangedItem?.Invoke(SelectedItem);
                    OnChangedItemValue?.Invoke(SelectedValue);
                }
            }
        }

        /// <summary>
        /// A Type outside the three handled members renders nothing. Each branch uses its own
        /// sequence numbers, and every element carries the scope attribute so isolated CSS applies
        /// to it.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (Type == FieldSelectType.Form)
            {
                builder.OpenElement(0, "div");
                // Only this layout adds a disabled CSS class. In all layouts the click is still
                // ignored through the Disabled check in ChangeSelectedItem.
                builder.AddAttribute(1, "class", "field-select " + (Disabled ? "field-select--disabled" : string.Empty));
                builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ChangeSelectedItem));
                builder.AddAttribute(3, ScopeId);

                if (SelectedItem == null)
                {
                    builder.OpenElement(4, "div");
                    builder.AddAttribute(5, "class", "field-select__placeholder");
                    builder.AddAttribute(6, ScopeId);
                    builder.AddContent(7, Placeholder);
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(8, "div");
                    builder.AddAttribute(9, "class", "field-select__value");
                    builder.AddAttribute(10, ScopeId);
                    builder.AddContent(11, GetText(SelectedItem));
                    builder.CloseElement();
                }

                builder.CloseElement();
            }
            else if (Type == FieldSelectType.Filter)
            {
                builder.OpenElement(12, "div");
                // The active class marks the filter whenever an item is selected.
                builder.AddAttribute(13, "class", "filter-select " + (SelectedItem != null ? "filter-select--active" : string.Empty));
                builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ChangeSelectedItem));
                builder.AddAttribute(15, ScopeId);

                if (SelectedItem == null)
                {
                    builder.OpenElement(16, "div");
                    builder.AddAttribute(17, "class", "filter-select__placeholder");
                    builder.AddAttribute(18, ScopeId);
                    builder.AddContent(19, Placeholder);
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(20, "div");
                    builder.AddAttribute(21, "class", "filter-select__value");
                    builder.AddAttribute(22, ScopeId);
                    builder.AddContent(23, GetText(SelectedItem));
                    builder.CloseElement();
                }

                // Static label and arrow icon, rendered as raw markup with the same scope
                // attribute added by hand.
                builder.AddMarkupContent(24, "<div class=\"filter-select__action\" b-kj4qxh8afr><span class=\"filter-select__action-text\" b-kj4qxh8afr>请选择</span>\r\n            <i class=\"filter-select__action-icon iconfont icon-arrow-right\" b-kj4qxh8afr></i></div>");
                builder.CloseElement();
            }
            else if (Type == FieldSelectType.Style1)
            {
                builder.OpenElement(25, "div");
                builder.AddAttribute(26, "class", "style1-select");
                builder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ChangeSelectedItem));
                builder.AddAttribute(28, ScopeId);

                if (SelectedItem == null)
                {
                    builder.OpenElement(29, "div");
                    builder.AddAttribute(30, "class", "style1-select__placeholder");
                    builder.AddAttribute(31, ScopeId);
                    builder.AddContent(32, Placeholder);
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(33, "div");
                    builder.AddAttribute(34, "class", "style1-select__value");
                    builder.AddAttribute(35, ScopeId);
                    builder.AddContent(36, GetText(SelectedItem));
                    builder.CloseElement();
                }

                builder.AddMarkupContent(37, "<i class=\"style1-select__arrow-icon iconfont icon-arrow-right\" b-kj4qxh8afr></i>");
                builder.CloseElement();
            }
        }
    }

    /// <summary>
    /// Chooses which layout BuildRenderTree renders.
    /// </summary>
    public enum FieldSelectType
    {
        /// <summary>
        /// 表单
        /// </summary>
        Form,
        /// <summary>
        /// 查询
        /// </summary>
        Filter,
        /// <summary>
        /// 表单（样式一）
        /// </summary>
        Style1
    }
}
