using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Components;
using DALLALIN.RENRIRA.AndroidClient.Pages.Cashier.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class OrderBargainDialog : BaseDialog<DialogResult>
    {
        /// <summary>
        /// selectedReason stays null until a reason is chosen.
        /// </summary>
        private BaseParameter selectedReason;
        private List<DALLALIN.RENRIRA.AndroidModel.BaseParameter> resonDataSource;
        private string bargainValue;
        private PromotionType _source;

        [Parameter] public EventCallback<TransparentEventArgs> OnAcceptClick { get; set; }

        /// <summary>
        /// orderObject and auth are supplied by the parent. Both stay null if the parent does not
        /// pass them.
        /// </summary>
        [Parameter]
        public OrderObject orderObject { get; set; }

        [Parameter] public AuthVModel auth {  get; set; }

        ReasonControl reason;

        protected override bool EnabledShortcutKey => true;
    }
}
