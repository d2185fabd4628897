using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member
{
    public partial class MemberRechargeTimesDialog : DALLALIN.RENRIRA.AndroidClient.Shared.BaseDialog<DialogResult>
    {
        bool _canRecharge, _freeRecharge;

        bool _isRechargeing;


        /// <summary>
        /// TimesCountProject holds the model, while SelectedItemsForProject holds the SelectedItem
        /// form used by the select control.
        /// </summary>
        List<TimesCountProject> TimesCountProjects { get; set; }
        TimesCountProject TimesCountProject { get; set; }

        List<SelectedItem> SelectedItemsForProject { get; set; }

        SelectedItem SelectedItemForProject { get; set; }



        List<TimesCountScheme> TimesCountSchemes { get; set; }
        TimesCountScheme TimesCountScheme { get; set; }

        List<PayMode> PayModes { get; set; }


        PayMode PayMode { get; set; }

        Worker Worker { get; set; }

        int RechargeTimes { get; set; }

        decimal ReceivableAmount { get; set; }

        int GiftTimes { get; set; }

        int ValidDays { get; set; }


        /// <summary>
        /// Derived, not stored: RechargeTimes 10 plus GiftTimes 2 gives 12.
        /// </summary>
        int TotalTimes
        {
            get
            {
                return RechargeTimes + GiftTimes;
            }
        }

        /// <summary>
        /// Stored on its own and not recomputed from ReceivableAmount.
        /// </summary>
        decimal PayAmount { get; set; }

        DateTime EndDate { get; set; }

        string Descption { get; set; }


        /// <summary>
        /// Member and Card are supplied by the caller that opens the dialog.
        /// </summary>
        [Parameter]
        public DALLALIN.RENRIRA.AndroidModel.Member Member { get; set; }

        [Parameter]
        public DALLALIN.RENRIRA.AndroidModel.MemberCard Card { get; set; }
    }
}
