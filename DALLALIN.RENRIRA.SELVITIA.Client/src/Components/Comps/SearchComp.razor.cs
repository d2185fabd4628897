/*
 * Draws a search box made of an optional scan button, a form, and an optional right-hand fragment.
 * The form holds an optional prefix icon, the text input, a clear button and a hidden submit
 * button. Typing goes through OnValueChange, which stores Value and raises ValueChanged for
 * two-way binding, while submitting the form raises OnSubmit. Scanned text arrives either from
 * BarcodeReader.Scanning after the scan button, or from the KeyInputComp rendered when ShowScan is
 * set. Both paths go through KeyInput.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;

public class SearchComp : BaseModuleComp
{
    /// <summary>
    /// Added as a valueless attribute on every element for scoped styling. The literal markup
    /// strings below repeat the same value, so both must change together.
    /// </summary>
    private const string ScopeId = "b-0s0svplu8s";

    [Parameter]
    public string Placeholder { get; set; }

    [Parameter]
    public string Inputmode { get; set; } = "text";

    [Parameter]
    public string Value { get; set; }

    [Parameter]
    public EventCallback<string> ValueChanged { get; set; }

    [Parameter]
    public EventCallback<string> OnSubmit { get; set; }

    [Parameter]
    public EventCallback<string> OnScan { get; set; }

    [Parameter]
    public RenderFragment RightFragment { get; set; }

    [Parameter]
    public TextInputIcon Icon { get; set; }

    [Parameter]
    public bool ShowScan { get; set; }

    [Parameter]
    public bool Focus { get; set; }

    /// <summary>
    /// When true, clearing the box also submits the now empty value.
    /// </summary>
    [Parameter]
    public bool ClearInvokeSubmit { get; set; } = true;


    /// <summary>
    /// Focus needs the input to exist in the DOM, so it runs after the first render. The JS call
    /// targets the fixed id txtValue given to the input below.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);
        if(firstRender && Focus)
        {
            await JSRuntime.InvokeVoidAsync("inputFocus", "txtValue");
        }
    }

    /// <summary>
    /// The value is emptied before Submit, so OnSubmit receives an empty string.
    /// </summary>
    async Task Clear()
    {
        await OnValueChange(string.Empty);
        if(ClearInvokeSubmit)
        {
            await Submit();
        }
    }

    async Task OnValueChange(string val)
    {
        // Value is set locally first, so the next render shows the new text even if the parent
        // does not rebind it.
        Value = val;
        await ValueChanged.InvokeAsync(Value);
    }

    async Task Submit()
    {
        await OnSubmit.InvokeAsync(Value);
    }

    async Task Scan()
    {
        await OnScan.InvokeAsync(Value);
    }
    async Task OpenScan()
    {
        var result = await BarcodeReader.Scanning();
        await KeyInput(result);
    }

    /// <summary>
    /// Null or empty input is ignored. Otherwise, for a scan of 123, Value becomes 123 and
    /// ValueChanged fires. Then OnScan gets 123 if a handler is bound, or OnSubmit gets it if not.
    /// </summary>
    async Task KeyInput(string value)
    {
        if(!value.IsNullOrEmpty())
        {
            LogUtil.ConsoleLog("扫码输入：" + value);
            await OnValueChange(value);

            if (OnScan.HasDelegate)
            {
                await Scan();
            }
            else
            {
                await Submit();
            }
            
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", Id);
        builder.AddAttribute(2, "class", "search " + Class);
        builder.AddAttribute(3, "style", Style);
        builder.AddAttribute(4, ScopeId);

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "search__content");
        builder.AddAttribute(7, ScopeId);

        if (ShowScan)
        {
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "search__addon");
            builder.AddAttribute(10, ScopeId);
            builder.OpenElement(11, "button");
            builder.AddAttribute(12, "class", "search__scan-btn");
            builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenScan));
            builder.AddAttribute(14, ScopeId);
            builder.AddMarkupContent(15, "<i class=\"iconfont icon-scan\" b-0s0svplu8s></i>");
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenElement(16, "form");
        builder.AddAttribute(17, "class", "search__form");
        builder.AddAttribute(18, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, Submit));
        builder.AddAttribute(19, ScopeId);

        // The enum's default value means no icon. The icon class is taken from the enum value's
        // description.
        if (Icon != default(TextInputIcon))
        {
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "search__prefix");
            builder.AddAttribute(22, ScopeId);
            builder.OpenElement(23, "i");
            builder.AddAttribute(24, "class", "iconfont " + BusinessDefData.GetEnumDescption(Icon));
            builder.AddAttribute(25, ScopeId);
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenElement(26, "input");
        builder.AddAttribute(27, "id", "txtValue");
        builder.AddAttribute(28, "class", "search__input");
        builder.AddAttribute(29, "type", "text");
        builder.AddAttribute(30, "inputmode", Inputmode);
        builder.AddAttribute(31, "value", Value);
        // oninput fires on every keystroke, so Value and ValueChanged follow each edit rather than
        // waiting for blur.
        builder.AddAttribute(32, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => OnValueChange(e.Value.ToStr())));
        builder.AddAttribute(33, "placeholder", Placeholder);
        builder.AddAttribute(34, ScopeId);
        builder.CloseElement();

        // type=button keeps the clear button from submitting the form; Clear itself decides
        // whether to submit.
        if (!Value.IsNullOrEmpty())
        {
            builder.OpenElement(35, "button");
            builder.AddAttribute(36, "class", "search__clear-btn");
            builder.AddAttribute(37, "type", "button");
            builder.AddAttribute(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Clear));
            builder.AddAttribute(39, ScopeId);
            builder.AddMarkupContent(40, "<i class=\"iconfont icon-close-solid\" b-0s0svplu8s></i>");
            builder.CloseElement();
        }

        // Gives the form a submit control, so pressing Enter in the input raises onsubmit.
        builder.AddMarkupContent(41, "<button type=\"submit\" style=\"display: none;\" b-0s0svplu8s></button>");
        builder.CloseElement();
        builder.CloseElement();

        if (RightFragment != null)
        {
            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "search__action");
            builder.AddAttribute(44, ScopeId);
            builder.AddContent(45, RightFragment);
            builder.CloseElement();
        }

        builder.CloseElement();

        // Rendered outside the root div. Its OnKeyInput feeds KeyInput, the same path a button
        // scan takes.
        if (ShowScan)
        {
            builder.OpenComponent<KeyInputComp>(46);
            builder.AddComponentParameter(47, "OnKeyInput", EventCallback.Factory.Create<string>(this, KeyInput));
            builder.CloseComponent();
        }
    }
}
