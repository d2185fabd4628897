using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.Dtos;
using Microsoft.AspNetCore.Components;
using BootstrapBlazor.Components;

using DALLALIN.RENRIRA.AndroidModel.DataModels;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class WaitDealPayForm : BaseDialog<DialogResult>
    {
        /// <summary>
        /// _canClose and isError both start false.
        /// </summary>
        private bool _canClose = false;
        private string dealPayMsg;
        private bool isError = false;
        [Parameter]
        public OrderObject orderObject { get; set; }

        /// <summary>
        /// Plain EventCallback with no argument, unlike the TransparentEventArgs callbacks of the
        /// other dialogs.
        /// </summary>
        [Parameter]
        public EventCallback OnAcceptClick { get; set; }
    }
}
