using BootstrapBlazor.Components;
using DALLALIN.RENRIRA.AndroidModel.DataModels;

using System.Collections.Generic;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Deposit
{
    public class AddDeposit : BaseDialog<DialogResult>
    {

        string keyword = "";

        /// <summary>
        /// Each dialog instance gets its own OrderObject, so this is never null at the start.
        /// </summary>
        OrderObject order = new OrderObject();

        List<DepositOrderItem> depositItems = new List<DepositOrderItem>();

        List<DepositOrderItem> selectedDepositItems = new List<DepositOrderItem>();

        /// <summary>
        /// This starts false, so the dialog does not begin with the flag set.
        /// </summary>
        bool shouldRender = false;
    }
}
