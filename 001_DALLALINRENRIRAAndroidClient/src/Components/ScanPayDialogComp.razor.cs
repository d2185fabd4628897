using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using SQLite;

namespace DALLALIN.RENRIRA.AndroidClient.Components;

public partial class ScanPayDialogComp : BaseDialog<BootstrapBlazor.Components.DialogResult>, IDisposable
{
	private bool card_pay_first;
	private bool isPlayVoice;
	private bool _isPaying;
	private string _payNoForOnline;
	/// <summary>
	/// Readonly, so these can be set only at construction and stay fixed while the dialog is open.
	/// </summary>
	private readonly int _queryInterval;
	private readonly int _queryTimes;
	private int _leaveTimes;
	private bool _isShowQueryInfo;

    [Inject] private BarcodeReader ScanBarcode { get; set; }

	[Parameter] public OnLinePayBusTypeEnum BusType { get; set; }

	[Parameter] public string BusNo { get; set; }

	[Parameter] public OrderObject Order { get; set; }

	[Parameter] public string PayNo { get; set; }

	[Parameter] public decimal PayAmount { get; set; }

	[Parameter] public string AuthCode { get; set; }

	private PayMode PayMode { get; set; }

    /// <summary>
    /// Unlike the failure callback, success hands a quote model back to the dialog.
    /// </summary>
    [Parameter] public Func<ScanPayResult, Task<OnlinePayQuoteVModel>> OnPaySuccessCallback { get; set; }

    [Parameter] public Func<ScanPayResult, Task> OnPayFailedCallback { get; set; }

    /// <summary>
    /// Recomputed from PayMode on every read, so changing PayMode updates logo, channel and sign
    /// together.
    /// </summary>
    private string PayLogo => GetLogo(this.PayMode);

	private PayChannelEnum PayChannel => GetPayChannel(this.PayMode);

	private PayParameterSignEnum PaySign => GetPaySign(this.PayMode);

    /// <summary>
    /// 支付方式对应的参数标识：支付宝、微信，其他为聚好付
    /// </summary>
    private PayParameterSignEnum GetPaySign(PayMode payMode)
    {
        switch (payMode?.No)
        {
            case StaticConfigModel.PayMode_code.ZFB_Code:
                return PayParameterSignEnum.alipay;
            case StaticConfigModel.PayMode_code.WX_Code:
                return PayParameterSignEnum.wxpay;
            default:
                return PayParameterSignEnum.HLKPAYOFFLINE;
        }
    }

    /// <summary>
    /// 支付方式对应的扫码支付通道
    /// </summary>
    private PayChannelEnum GetPayChannel(PayMode payMode)
    {
        return PayChannelEnum.None;
    }

    /// <summary>
    /// 支付方式的图标
    /// </summary>
    private string GetLogo(PayMode payMode)
    {
        return $"images/pay/{GetPaySign(payMode)}.png";
    }

    public void Dispose()
    {
    }
}
