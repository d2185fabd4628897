/*
 * Lays out a dialog box with an optional title header, a content area and a footer. The footer
 * holds either the caller's Footer fragment or built-in cancel and confirm buttons that call
 * OnCancel and OnConfirm. Clicks inside the box stop propagating, so click handlers on enclosing
 * elements do not see them.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using DALLALIN.RENRIRA.SELVITIA.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;

public class DialogLayoutComp : BaseComp
{
    [Parameter]
    public bool ShowHeader { get; set; } = true;

    [Parameter]
    public bool ShowFooter { get; set; } = true;

    [Parameter]
    public bool ShowConfirmBtn { get; set; } = true;

    [Parameter]
    public string ConfirmBtnText { get; set; } = "确定";
    [Parameter]
    public Func<Task>? OnConfirm { get; set; }

    [Parameter]
    public bool ShowCancelBtn { get; set; } = true;

    [Parameter]
    public string CancelBtnText { get; set; } = "取消";

    [Parameter]
    public Func<Task>? OnCancel { get; set; }

    [Parameter]
    public string Title { get; set; } = "";

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    [Parameter]
    public RenderFragment? Footer { get; set; }

    /// <summary>
    /// A missing OnConfirm becomes a completed task, so the button then does nothing and raises no
    /// error.
    /// </summary>
    private async Task Confirm()
    {
        await (OnConfirm?.Invoke() ?? Task.CompletedTask);
        return;
    }

    /// <summary>
    /// Same null handling as Confirm, applied to OnCancel.
    /// </summary>
    private async Task Cancel()
    {
        await (OnCancel?.Invoke() ?? Task.CompletedTask);
        return;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "dialog " + Class);
        builder.AddAttribute(2, "style", Style);
        // Set on the root element, so clicks on the buttons and the content also stop here once
        // their own handlers have run.
        builder.AddEventStopPropagationAttribute(3, "onclick", true);
        builder.AddAttribute(4, "b-jkydxmio7s");
        if (ShowHeader)
        {
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "dialog__header");
            builder.AddAttribute(7, "b-jkydxmio7s");
            // With an empty Title the header element is still rendered, only without the title
            // block.
            if (!StringExtend.IsNullOrEmpty(Title))
            {
                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "dialog__title");
                builder.AddAttribute(10, "b-jkydxmio7s");
                builder.AddContent(11, Title);
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "dialog__content");
        builder.AddAttribute(14, "b-jkydxmio7s");
        // A null ChildContent leaves the content area empty but still rendered.
        builder.AddContent(15, ChildContent);
        builder.CloseElement();
        if (ShowFooter)
        {
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "dialog__footer");
            builder.AddAttribute(18, "b-jkydxmio7s");
            // A Footer fragment replaces both built-in buttons, so ShowCancelBtn, ShowConfirmBtn
            // and the button texts have no effect in that case.
            if (Footer != null)
            {
                builder.AddContent(19, Footer);
            }
            else
            {
                // Cancel is emitted before confirm, which fixes their order in the markup.
                if (ShowCancelBtn)
                {
                    builder.OpenElement(20, "div");
                    builder.AddAttribute(21, "class", "dialog__btn dialog__btn--cancel");
                    builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                    builder.AddAttribute(23, "b-jkydxmio7s");
                    builder.AddContent(24, CancelBtnText);
                    builder.CloseElement();
                }
                if (ShowConfirmBtn)
                {
                    builder.OpenElement(25, "div");
                    builder.AddAttribute(26, "class", "dialog__btn dialog__btn--confirm");
                    builder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Confirm));
                    builder.AddAttribute(28, "b-jkydxmio7s");
                    builder.AddContent(29, ConfirmBtnText);
                    builder.CloseElement();
                }
            }
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}
