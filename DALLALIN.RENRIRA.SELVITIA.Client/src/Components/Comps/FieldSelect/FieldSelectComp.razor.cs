/*
 * Renders a tappable field that shows the text of the selected item, or a placeholder when none is
 * selected, and hands the picking of a new item to callbacks the caller supplies. Two forms of the
 * selection are kept in step: the bound value V, which the field exchanges with the parent through
 * SelectedValue and SelectedValueChanged, and the displayed item T. When parameters arrive with a
 * new value, OnGetData turns that value into an item, with OnGetDefData as an optional fallback.
 * When the field is tapped, OnChangeItem returns the new item, and OnGetValue turns it back into a
 * value that is pushed to the parent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using MudBlazor;

using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;

using System.Diagnostics.CodeAnalysis;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.FieldSelect;

/// <summary>
/// T is limited to reference types so that a null item can mean nothing is selected; both the
/// renderer and the change logic test for null.
/// </summary>
public class FieldSelectComp<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] T, V>
    : BaseComp
    where T : class
{
    [Parameter]
    public string Placeholder { get; set; } = "请选择";

    [Parameter]
    public V SelectedValue { get; set; }

    [Parameter]
    public EventCallback<V> SelectedValueChanged { get; set; }

    [Parameter]
    public Func<T, string>? OnGetText { get; set; }

    [Parameter]
    public Func<T, V>? OnGetValue { get; set; }

    [Parameter]
    public Func<string, Task<List<T>>>? OnQueryData { get; set; }

    [Parameter]
    public bool DefaultFirst { get; set; }

    [Parameter]
    public Func<V, Task<T>>? OnGetData { get; set; }

    [Parameter]
    public Func<Task<T>>? OnGetDefData { get; set; }

    [Parameter]
    public Func<T?, Task<T?>>? OnChangeItem { get; set; }

    [Parameter]
    public Func<T?, Task>? OnChangedItem { get; set; }

    [Parameter]
    public Func<V, Task>? OnChangedItemValue { get; set; }

    [Parameter]
    public FieldSelectType Type { get; set; }

    [Parameter]
    public RenderFragment<T> ListItemTemplate { get; set; }

    [Parameter]
    public bool Required { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    /// <summary>
    /// Forces the lookup on the first parameter set even when the incoming value equals
    /// OldSelectedValue. For V = int both start at 0, so without this flag a field bound to 0 would
    /// never load its item.
    /// </summary>
    private bool isFirst { get; set; } = true;

    private T SelectedItem { get; set; }

    /// <summary>
    /// Last value already turned into an item, so that re-renders carrying an unchanged value skip
    /// the lookup.
    /// </summary>
    private V OldSelectedValue { get; set; }

    protected override async Task OnParametersSetAsync()
    {
        // object.Equals compares by value, so a parent re-render that passes the same value back
        // skips the lookup. Any difference, including null versus non-null, triggers it.
        if (isFirst || !Equals(SelectedValue, OldSelectedValue))
        {
            isFirst = false;
            await InvokeInLoading(async () =>
            {
                // Recorded before the lookups run, so the value counts as handled even when
                // OnGetData is absent or returns null.
                OldSelectedValue = SelectedValue;
                if (OnGetData != null)
                {
                    SelectedItem = await OnGetData(SelectedValue);
                    // The fallback runs only when the lookup found nothing, DefaultFirst is set
                    // and OnGetDefData exists. Otherwise a null result leaves the placeholder
                    // showing.
                    if (SelectedItem == null && DefaultFirst && OnGetDefData != null)
                    {
                        SelectedItem = await OnGetDefData.Invoke();
                        if (SelectedItem != null)
                        {
                            OnChangedItem?.Invoke(SelectedItem);
                            if (OnGetValue != null)
                            {
                                // The default item's value is written back and sent to the parent.
                                // OldSelectedValue is updated as well, so when the parent
                                // re-renders with that value the equality check skips a second
                                // lookup.
                                SelectedValue = OnGetValue(SelectedItem);
                                OldSelectedValue = SelectedValue;
                                await SelectedValueChanged.InvokeAsync(SelectedValue);
                                OnChangedItemValue?.Invoke(SelectedValue);
                            }
                        }
                    }
                }
                return;
            }, null, string.Empty, string.Empty, DialogType.CommonConfirm, null);
        }
        await base.OnParametersSetAsync();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);
    }

    /// <summary>
    /// A null item gives an empty string. If OnGetText is missing or returns null, the item's
    /// ToString is shown.
    /// </summary>
    private string GetText(T t)
    {
        if (t == null)
        {
            return string.Empty;
        }
        return OnGetText?.Invoke(t) ?? t.ToString();
    }

    /// <summary>
    /// Handles a tap in every layout. A disabled field, or one without OnChangeItem, ignores the
    /// tap. The two branches below differ only in how a null pick is treated.
    /// </summary>
    private async Task ChangeSelectedItem()
    {
        if (Disabled)
        {
            return;
        }
        if (OnChangeItem != null)
        {
            var item = await OnChangeItem(SelectedItem);
            // A required field keeps its current selection when the picker returns null, and no
            // change is raised.
            if (Required)
            {
                if (item != null)
                {
                    SelectedItem = item;
                    // Without OnGetValue the old value is kept, but SelectedValueChanged still
                    // fires with it.
                    if (OnGetValue != null)
                    {
                        SelectedValue = OnGetValue(SelectedItem);
                        OldSelectedValue = SelectedValue;
                    }

                    await SelectedValueChanged.InvokeAsync(SelectedValue);
                    StateHasChanged();

                    OnChangedItem?.Invoke(SelectedItem);
                    OnChangedItemValue?.Invoke(SelectedValue);
                }
            }
            else
            {
                // An optional field treats null as cleared: the item is dropped and, when
                // OnGetValue exists, the value resets to default(V), for example 0 for int or null
                // for a reference type.
                SelectedItem = item;
                if (OnGetValue != null)
                {
                    if (SelectedItem != null)
                    {
                        SelectedValue = OnGetValue(SelectedItem);
                    }
                    else
                    {
                        SelectedValue = default(V);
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
    /// Type chooses one of three layouts; all share the placeholder/value switch and the tap
    /// handler. The default enum value gives the plain field, and Filter adds an active class
    /// whenever an item is selected plus a fixed action hint. Any other value gives a style-select
    /// whose extra class comes from MarkAttribute.GetSign(Type).
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Type == default(FieldSelectType))
        {
            builder.OpenElement(0, "div");
            // The disabled class only changes the look; the tap itself is rejected inside
            // ChangeSelectedItem.
            builder.AddAttribute(1, "class", "m-field-select " + Class + " " + (Disabled ? "m-field-select--disabled" : string.Empty));
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ChangeSelectedItem));
            builder.AddAttribute(3, "b-90k0xx9wvn");
            if (SelectedItem == null)
            {
                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", "m-field-select__placeholder");
                builder.AddAttribute(6, "b-90k0xx9wvn");
                builder.AddContent(7, Placeholder);
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "m-field-select__value");
                builder.AddAttribute(10, "b-90k0xx9wvn");
                builder.AddContent(11, GetText(SelectedItem));
                builder.CloseElement();
            }
            builder.CloseElement();
            return;
        }
        if (Type == FieldSelectType.Filter)
        {
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "filter-select " + Class + " " + (SelectedItem != null ? "filter-select--active" : string.Empty));
            builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ChangeSelectedItem));
            builder.AddAttribute(15, "b-90k0xx9wvn");
            if (SelectedItem == null)
            {
                builder.OpenElement(16, "div");
                builder.AddAttribute(17, "class", "filter-select__placeholder");
                builder.AddAttribute(18, "b-90k0xx9wvn");
                builder.AddContent(19, Placeholder);
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(20, "div");
                builder.AddAttribute(21, "class", "filter-select__value");
                builder.AddAttribute(22, "b-90k0xx9wvn");
                builder.AddContent(23, GetText(SelectedItem));
                builder.CloseElement();
            }
            builder.AddMarkupContent(24, "<div class=\"filter-select__action\" b-90k0xx9wvn><span class=\"filter-select__action-text\" b-90k0xx9wvn>请选择</span>\r\n            <i class=\"filter-select__action-icon iconfont icon-arrow-right\" b-90k0xx9wvn></i></div>");
            builder.CloseElement();
            return;
        }
        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "style-select " + Class + " " + MarkAttribute.GetSign(Type));
        builder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ChangeSelectedItem));
        builder.AddAttribute(28, "b-90k0xx9wvn");
        if (SelectedItem == null)
        {
            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "style-select__placeholder");
            builder.AddAttribute(31, "b-90k0xx9wvn");
            builder.AddContent(32, Placeholder);
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "style-select__value");
            builder.AddAttribute(35, "b-90k0xx9wvn");
            builder.AddContent(36, GetText(SelectedItem));
            builder.CloseElement();
        }
        builder.AddMarkupContent(37, "<i class=\"style-select__arrow-icon iconfont icon-arrow-right\" b-90k0xx9wvn></i>");
        builder.CloseElement();
    }
}
