using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Takeout
{
    /// <summary>
    /// 订单取款
    /// </summary>
    public partial class TakeoutReceiptBySelfDialog : BaseDialog<DialogResult>
    {
        /// <summary>
        /// 订单信息
        /// </summary>
        [Parameter]
        public BaseEntity Order { get; set; }
        /// <summary>
        /// 自提码
        /// </summary>
        private string receiptCode;
    }
}
