using BootstrapBlazor.Components;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using System.Collections.Generic;


namespace DALLALIN.RENRIRA.AndroidClient.Pages.Deposit
{
    public class TakeDeposit : BaseDialog<DialogResult>
    {
        int pageNum = 1;
        /// <summary>
        /// Pages are counted from 1 with 15 rows each, so page 3 covers rows 31 to 45.
        /// </summary>
        int pageSize = 15;
        string keyword = "";


        List<DepositOrderItem> depositItems = new List<DepositOrderItem>();

        List<DepositOrderItem> selectedDepositItems = new List<DepositOrderItem>();

        List<DepositOrder> depositOrders = new List<DepositOrder>();
        /// <summary>
        /// This has no initializer, so it is null until an order is chosen.
        /// </summary>
        DepositOrder selectedOrder;

        bool shouldRender = false;

    }
}
