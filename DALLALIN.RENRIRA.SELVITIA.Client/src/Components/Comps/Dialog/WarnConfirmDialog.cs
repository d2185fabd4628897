/*
 * Warning dialog built on CommonConfirmDialog. It replaces the shared layout with its own header,
 * message and two-button markup. The inherited OnEsc and OnEnter handlers are kept, so confirm
 * still closes with true.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Common;
using Microsoft.JSInterop;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog
{
    public class WarnConfirmDialog : CommonConfirmDialog
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.AddContent(0, GetContent());
        }

        /// <summary>
        /// Ignores ShowHeader, ShowCancelBtn, ShowConfirmBtn and ChildContent, so both buttons
        /// always render.
        /// </summary>
        protected override RenderFragment GetContent()
        {
            return builder2 =>
            {
                builder2.OpenElement(1, "div");
                // Class and Style come from the base component and let callers adjust the box.
                builder2.AddAttribute(2, "class", "dialog " + Class);
                builder2.AddAttribute(3, "style", Style);
                // Stops clicks inside the dialog from bubbling to enclosing elements.
                builder2.AddEventStopPropagationAttribute(4, "onclick", true);
                builder2.OpenElement(6, "div");
                builder2.AddAttribute(7, "class", "dialog__header");
                // The header div is always emitted; the warning icon and title appear only when
                // Title is non-empty.
                if (!StringExtend.IsNullOrEmpty(Title))
                {
                    builder2.AddMarkupContent(9,
                        "<i class=\"dialog__icon iconfont icon-warning-solid\" ></i>\n                    ");
                    builder2.OpenElement(10, "div");
                    builder2.AddAttribute(11, "class", "dialog__title");
                    builder2.AddContent(13, Title);
                    builder2.CloseElement();
                }

                builder2.CloseElement();
                builder2.AddMarkupContent(14, "\n            ");
                builder2.OpenElement(15, "div");
                builder2.AddAttribute(16, "class", "dialog__content");
                builder2.OpenElement(18, "div");
                builder2.AddAttribute(19, "class", "dialog__message");
                // Message is added as plain text, so it is HTML-encoded, unlike in
                // CommonConfirmDialog.
                builder2.AddContent(21, Message);
                builder2.CloseElement();
                builder2.CloseElement();
                builder2.AddMarkupContent(22, "\n            ");
                builder2.OpenElement(23, "div");
                builder2.AddAttribute(24, "class", "dialog__footer");
                builder2.OpenElement(26, "div");
                builder2.AddAttribute(27, "class", "dialog__btn dialog__btn--cancel");
                // Cancel routes to the inherited OnEsc, the same handler the Esc shortcut uses.
                builder2.AddAttribute(28, "onclick", EventCallback.Factory.Create(this, OnEsc));
                builder2.AddContent(30, CancelBtnText);
                builder2.CloseElement();
                builder2.AddMarkupContent(31, "\n                ");
                builder2.OpenElement(32, "div");
                builder2.AddAttribute(33, "class", "dialog__btn dialog__btn--confirm");
                // Confirm routes to OnEnter, which closes the dialog with true.
                builder2.AddAttribute(34, "onclick", EventCallback.Factory.Create(this, OnEnter));
                builder2.AddContent(36, ConfirmBtnText);
                builder2.CloseElement();
                builder2.CloseElement();
                builder2.CloseElement();
            };
        }
    }
}
