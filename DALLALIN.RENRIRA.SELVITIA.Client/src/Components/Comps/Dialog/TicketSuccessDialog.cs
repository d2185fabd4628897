/*
 * Ticket success dialog built on CommonConfirmDialog. It shows a success icon, the message and the
 * ticket number, with "立即审核" and "返回列表" buttons.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog
{
    public class TicketSuccessDialog : CommonConfirmDialog
    {
        /// <summary>
        /// Runs after parameters are applied, so these values override any ShowHeader or button
        /// text the caller passed. Message is replaced only when null or empty.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            this.ShowHeader = false;
            if (string.IsNullOrEmpty(this.Message))
                this.Message = "提交成功";
            this.ConfirmBtnText = "立即审核";
            this.CancelBtnText = "返回列表";
            ChildContent = CustomChildContent;
            await base.OnInitializedAsync();
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.AddContent(0, GetContent());
        }

        /// <summary>
        /// Filled from the TicketNo key of the parameter dictionary and shown under the message.
        /// </summary>
        [Parameter] public string TicketNo { get; set; }

        private RenderFragment CustomChildContent => builder2 =>
        {
            builder2.OpenElement(1, "div");
            builder2.AddAttribute(2, "class", "result");
            builder2.AddMarkupContent(4,
                "<img class=\"result__icon\" src=\"/images/result/success.png\" >\r\n                ");
            builder2.OpenElement(5, "div");
            builder2.AddAttribute(6, "class", "result__title");
            builder2.AddContent(8, Message);
            builder2.CloseElement();
            builder2.AddMarkupContent(9, "\r\n                ");
            builder2.OpenElement(10, "div");
            builder2.AddAttribute(11, "class", "result__subtitle");
            builder2.AddContent(13, TicketNo);
            builder2.CloseElement();
            builder2.CloseElement();
        };
    }
}
