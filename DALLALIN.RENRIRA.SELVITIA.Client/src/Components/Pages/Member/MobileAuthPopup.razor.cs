/*
 * Asks for a mobile number in a popup. The input is bound to Mobile, and the confirm button runs
 * OnEnter, which checks the number and then closes the popup with the number as its result. The
 * layout's own close handler closes with no value.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Member;

/// <summary>
/// 手机号码认证弹窗
/// </summary>
[ModuleAutoLoader(AutoInvokeInit = false, AutoInvokeDispose = false)]
public class MobileAuthPopup : BaseOverlayComp
{
    private string Mobile { get; set; } = string.Empty;

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        // Focuses the input by its element id; this string must match the id given to the input in
        // BuildRenderTree.
        await JSRuntime.InvokeVoidAsync("inputFocus", "txtMobile");
    }

    protected override async Task OnEnter()
    {
        // The empty check comes before the format check, so a blank entry gets the empty-number
        // message; the close with Mobile sits in the second delegate, after the checks.
        await Invoke(() =>
        {
            ThrowMsgExIF(Mobile.IsNullOrEmpty(), "手机号码不能为空");
            ThrowMsgExIF(Mobile.IsMobilePhone() == false, "手机号码不正确");

            return Task.CompletedTask;
        }, async () =>
        {
            await Close(Mobile);
        });
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PopupLayoutComp>(0);
        builder.AddComponentParameter(1, "Style", "height: 15.625rem;");
        builder.AddComponentParameter(2, "Title", "手机号认证");
        // Closing from the popup layout uses the parameterless Close, so the caller receives no
        // number.
        builder.AddComponentParameter(3, "OnClose", new Func<Task>(Close));
        builder.AddAttribute(4, "Content", (RenderFragment)(content =>
        {
            content.OpenElement(0, "div");
            content.AddAttribute(1, "class", "auth-form");
            content.OpenElement(2, "div");
            content.AddAttribute(3, "class", "auth-form__field");
            content.OpenElement(4, "input");
            content.AddAttribute(5, "id", "txtMobile");
            content.AddAttribute(6, "class", "auth-form__input");
            content.AddAttribute(7, "type", "tel");
            content.AddAttribute(8, "placeholder", "请输入手机号");
            content.AddAttribute(9, "value", BindConverter.FormatValue(Mobile));
            // Binding uses onchange, so Mobile updates when the input commits, not on each
            // keystroke; OnEnter reads the last committed value.
            content.AddAttribute(10, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => { Mobile = value; }, Mobile));
            content.SetUpdatesAttributeName("value");
            content.CloseElement();
            content.CloseElement();
            content.CloseElement();
        }));
        builder.AddAttribute(11, "Footer", (RenderFragment)(footer =>
        {
            footer.OpenElement(0, "div");
            footer.AddAttribute(1, "class", "m-action-bar");
            footer.OpenElement(2, "button");
            footer.AddAttribute(3, "class", "m-action-bar__btn m-action-bar__btn--confirm");
            footer.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEnter));
            footer.AddContent(5, "确定");
            footer.CloseElement();
            footer.CloseElement();
        }));
        builder.CloseComponent();
    }
}
