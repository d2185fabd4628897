/*
 * A payment dialog for scanned payment codes. A code comes from the scanner, from the caller on
 * open, or through a direct Submit call, and Submit resolves the pay mode, starts the barcode
 * payment and polls while the result is pending. Scanner keys go to the barcode reader, whose
 * completion event feeds Submit, and Dispose detaches that event. The outcome goes to the success
 * or failure callback before the dialog closes or clears the code.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using DALLALIN.RENRIRA.AndroidBusiness;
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

    /// <summary>
    /// 支付中的结果每隔3秒查一次，查5次
    /// </summary>
    public ScanPayDialogComp()
    {
        // Polling waits 3000 ms between queries, at most 5 times, so a pending payment is waited
        // on for about 15 seconds before it is left to the caller.
        _queryInterval = 3000;
        _queryTimes = 5;
    }

    /// <summary>
    /// 扫码枪的输入交给扫码（付款码）
    /// </summary>
    protected override void OnInitialized()
    {
        base.OnInitialized();
        KeyService.RegisterKeyInputCallback(this, ScanBarcode.ReadKeys);
        ScanBarcode.OnScanCompleted += OnScanCompleted;
    }

    /// <summary>
    /// 打开时已带付款码（结账时扫到的）：直接支付
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Only on the first render, so a code passed in when the dialog opens is paid once,
        // without a scan.
        if (firstRender && !string.IsNullOrEmpty(AuthCode))
        {
            await Submit();
            StateHasChanged();
        }
    }

    private void OnScanCompleted(string code)
    {
        // InvokeAsync runs the update on the component's dispatcher, which Blazor needs before
        // changing state and calling StateHasChanged.
        InvokeAsync(async () =>
        {
            AuthCode = code;
            await Submit();
            StateHasChanged();
        });
    }

    /// <summary>
    /// 付款码支付：按付款码定支付方式，发起支付；支付中的按间隔查询结果。成功交回支付结果；
    /// 查完仍不确定的交回调用方待查（订单不能用这笔支付），失败的提示后可重新扫码
    /// </summary>
    public override async Task Submit()
    {
        // A scan that arrives while a payment is being sent or polled is ignored, so it cannot
        // start a second payment.
        if (_isPaying)
        {
            return;
        }
        var code = AuthCode?.Trim();
        if (string.IsNullOrEmpty(code))
        {
            await AlertDialog.ShowErrorMessage("请扫描或输入付款码");
            return;
        }
        // The pay mode is found from the code itself. An unknown code clears AuthCode, so the next
        // scan starts fresh.
        PayMode = BusinessDataCache.Cache.GetPayModeByAuthCode(code);
        if (PayMode == null)
        {
            await AlertDialog.ShowErrorMessage($"付款码[{code}]不正确");
            AuthCode = string.Empty;
            return;
        }
        _isPaying = true;
        try
        {
            _payNoForOnline = string.IsNullOrEmpty(PayNo) ? await OrderBusiness.Instance.GeneratePayNo() : PayNo;
            var result = await Invoke(() => OnLinePayLogBusiness.Instance.BarcodePay(BusType, BusNo, _payNoForOnline, PayMode, PayAmount, code));
            if (result == null)
            {
                // A null result ends Submit with no message, and the finally block still clears
                // _isPaying.
                return;
            }
            _leaveTimes = _queryTimes;
            while (result.IsNeedQuery && _leaveTimes > 0)
            {
                _isShowQueryInfo = true;
                StateHasChanged();
                await Task.Delay(_queryInterval);
                _leaveTimes--;
                // A null query result keeps the previous result, so the loop still ends once the
                // remaining count reaches zero.
                result = await Invoke(() => OnLinePayLogBusiness.Instance.QueryBarcodePay(result.OnlinePayLogId)) ?? result;
            }
            _isShowQueryInfo = false;
            if (result.BusinessSuccessful)
            {
                if (OnPaySuccessCallback != null)
                {
                    await OnPaySuccessCallback(result);
                }
                await Close(BootstrapBlazor.Components.DialogResult.Yes);
                return;
            }
            if (OnPayFailedCallback != null)
            {
                await OnPayFailedCallback(result);
            }
            // If the result is still pending after every query, the dialog closes with No so the
            // caller does not count the payment as made.
            if (result.IsNeedQuery)
            {
                await AlertDialog.ShowErrorMessage($"支付结果未知（{result.PayMsg}），请稍后在“支付查询”中查询");
                await Close(BootstrapBlazor.Components.DialogResult.No);
                return;
            }
            await AlertDialog.ShowErrorMessage($"支付失败：{result.PayMsg}");
            // A definite failure clears the code and leaves the dialog open for another scan.
            AuthCode = string.Empty;
        }
        finally
        {
            _isPaying = false;
        }
    }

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
        // A null pay mode, or any code other than the two matched ones, falls to the default sign.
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
        // The path is built from the sign's enum name: the alipay sign gives
        // images/pay/alipay.png.
        return $"images/pay/{GetPaySign(payMode)}.png";
    }

    public void Dispose()
    {
        ScanBarcode.OnScanCompleted -= OnScanCompleted;
    }
}
