using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using System.Numerics;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidCommon;
using static DALLALIN.RENRIRA.AndroidModel.GlobalStaticConfig;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member
{

    public partial class PointAdjustDialog : BaseDialog<DialogResult>
    {
        
        List<string> reasonList;

        string selectReason, customReason;


        /// <summary>
        /// Text form of the entry; adjustPoint is nullable, so a missing value must be checked
        /// before use.
        /// </summary>
        string AdjustPointValue { get; set; }


        decimal? adjustPoint;

        IEnumerable<SelectedItem> radioItems;
        SelectedItem selectedRadioItem;

        /// <summary>
        /// Stored, not derived, so it must be recomputed whenever the adjustment or direction
        /// changes.
        /// </summary>
        decimal afterAdjustPoint;


        [Parameter]
        public DALLALIN.RENRIRA.AndroidModel.Member Member { get; set; }

        [Parameter]
        public DALLALIN.RENRIRA.AndroidModel.MemberCard Card { get; set; }
    }
}
