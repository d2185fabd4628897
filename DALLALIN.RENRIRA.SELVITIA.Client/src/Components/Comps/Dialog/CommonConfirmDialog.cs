/*
 * Confirmation dialog built on the overlay base. It renders a DialogLayoutComp and passes on its
 * header and button settings. Cancel is wired to OnEsc and confirm to OnEnter, which closes with
 * true. The body is ChildContent when supplied, otherwise Message. Subclasses reuse GetContent and
 * swap the body by setting ChildContent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using DALLALIN.RENRIRA.SELVITIA.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog
{
    public class CommonConfirmDialog : BaseOverlayComp
    {
        [Parameter] public bool ShowHeader { get; set; } = true;
        [Parameter] public bool ShowConfirmBtn { get; set; } = true;
        [Parameter] public bool ShowCancelBtn { get; set; } = true;
        [Parameter] public string Title { get; set; } = "";
        [Parameter] public string CancelBtnText { get; set; } = "取消";
        [Parameter] public string ConfirmBtnText { get; set; } = "确定";

        [Parameter] public string? Message { get; set; }

        [Parameter] public RenderFragment? ChildContent { get; set; }

        /// <summary>
        /// Turns on the base class's shortcut-key handling for this dialog.
        /// </summary>
        protected override bool EnabledShortcutKey => true;

        /// <summary>
        /// Confirm, by Enter key or button, closes the dialog with a true result.
        /// </summary>
        protected override Task OnEnter()
        {
            return Close(true);
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.AddContent(0, GetContent());
        }

        /// <summary>
        /// Virtual so subclasses can replace the whole markup.
        /// </summary>
        protected virtual RenderFragment GetContent()
        {
            return builder =>
            {
                builder.OpenComponent<Layout.DialogLayoutComp>(1);
                builder.AddComponentParameter(2, "ShowHeader", ShowHeader);
                builder.AddComponentParameter(3, "Title", Title);
                builder.AddComponentParameter(4, "CancelBtnText", CancelBtnText);
                builder.AddComponentParameter(5, "ConfirmBtnText", ConfirmBtnText);
                builder.AddComponentParameter(6, "ShowConfirmBtn", ShowConfirmBtn);

                builder.AddComponentParameter(7, "ShowCancelBtn", ShowCancelBtn);
                builder.AddComponentParameter(8, "OnCancel", new Func<Task>(OnEsc));
                builder.AddComponentParameter(9, "OnConfirm", new Func<Task>(OnEnter));
                // The body fragment is built lazily, so ChildContent and Message are read at
                // render time.
                builder.AddAttribute(10, nameof(Layout.DialogLayoutComp.ChildContent), (RenderFragment)(builder2 =>
                {
                    // ChildContent takes precedence; Message is ignored whenever ChildContent is
                    // set.
                    if (ChildContent != null)
                    {
                        builder2.AddContent(11, ChildContent);
                    }
                    else
                    {
                        builder2.OpenElement(12, "div");
                        builder2.AddAttribute(13, "class", "message");
                        // Message is cast to MarkupString, so it is inserted as raw HTML rather
                        // than encoded text.
                        builder2.AddContent(15, (MarkupString)Message);
                        builder2.CloseElement();
                    }
                }));

                builder.CloseComponent();
            };
        }
    }
}
