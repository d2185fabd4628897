using BootstrapBlazor.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using System.Text.Json;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member
{
    /// <summary>
    /// 礼品卡余额查询对话
    /// </summary>
    public class GiftCardSaleDialog : BaseDialog<DialogResult>
    {
        /// <summary>
        /// 付款方式
        /// </summary>
        private List<PayMode> PayModes { get; set; } = new List<PayMode>();

        /// <summary>
        /// 付款方式
        /// </summary>
        private PayMode? PayMode { get; set; }
        private string GiftCardNo { get; set; } = string.Empty;
        /// <summary>
        /// Null until assigned, so reads must check it first.
        /// </summary>
        private GiftCard? GiftCard { get; set; }
        /// <summary>
        /// PayAmount starts at 0 and IsSale starts false, so the dialog opens in its non-sale
        /// state.
        /// </summary>
        private decimal PayAmount { get; set; } = 0;

        /// <summary>
        /// 是否销售
        /// </summary>
        private bool IsSale { get; set; } = false;
    }
}
