/*
 * Dialog that hands a whole number back to its caller: Submit closes the dialog with the current
 * value of num, which is 0 unless it was set.
 */
using BootstrapBlazor.Components;
using DALLALIN.RENRIRA.AndroidClient.Controls;
using DALLALIN.RENRIRA.AndroidClient.Shared;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.PriceTicket
{
    public partial class PriceTicketBatchSetPrintNum : BaseDialog<int>
    {
        private int num;

        /// <summary>
        /// 确定：交回输入的张数
        /// </summary>
        public override Task Submit()
        {
            return Close(num);
        }
    }
}
