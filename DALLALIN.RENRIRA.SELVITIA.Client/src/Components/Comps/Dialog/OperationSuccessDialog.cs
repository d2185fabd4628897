/*
 * Success result dialog built on CommonConfirmDialog. It has no header and only a close button,
 * and it replaces the message body with an icon and the Message text.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;

public class OperationSuccessDialog : CommonConfirmDialog
{
    /// <summary>
    /// These defaults are set before Blazor applies parameters, so a Message passed by the caller
    /// replaces "提交成功".
    /// </summary>
    public OperationSuccessDialog()
    {
        this.ShowHeader = false;
        this.Message = "提交成功";
        this.CancelBtnText = "关闭";
        this.ChildContent = this.CustomChildContent;
        this.ShowConfirmBtn = false;
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.AddContent(0, this.GetContent());
    }

    /// <summary>
    /// Reads Message at render time, so the text shown is whatever Message holds when the dialog
    /// renders.
    /// </summary>
    private RenderFragment CustomChildContent => __builder2 =>
    {
        __builder2.OpenElement(1, "div");
        __builder2.AddAttribute(2, "class", "result");
        __builder2.AddMarkupContent(4, "<img class=\"result__icon\" src=\"/images/result/success.png\" >\r\n        ");
        __builder2.OpenElement(5, "div");
        __builder2.AddAttribute(6, "class", "result__title");
        __builder2.AddContent(8, this.Message);
        __builder2.CloseElement();
        __builder2.CloseElement();
    };
}
