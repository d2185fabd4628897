/*
 * Lists the online payment records for one trade number and payment type, and lets the user check
 * each one. A record already paid, or paid by card, is turned into a result locally; any other
 * record is queried from the payment platform. A successful result goes to OnCheckSuccessCallback,
 * and the record is marked as quoted when the callback returns a value.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidClient.Components;

/// <summary>
/// 在线支付查询弹窗
/// </summary>
public partial class OnlinePayCheckDialogComp : BaseDialog<DialogResult>
{
    /// <summary>
    /// 业务类型
    /// </summary>
    [Parameter]
    public OnLinePayBusTypeEnum BusType { get; set; }

    /// <summary>
    /// 查询金额 商品退款、营销类取消用
    /// </summary>
    [Parameter]
    public decimal Amount { get; set; }

    /// <summary>
    /// 是否退款
    /// </summary>
    [Parameter]
    public bool IsRefund { get; set; }

    /// <summary>
    /// 订单号 商品退款、营销类取消用 必录
    /// </summary>
    [Parameter]
    public string TradeNo { get; set; }

    /// <summary>
    /// 支付方式编号 微信宝 必录
    /// </summary>
    [Parameter]
    public string PayTypeNo { get; set; }

    /// <summary>
    /// 支付验证回调
    /// </summary>
    [Parameter]
    public Func<ScanPayResult, Task<OnlinePayQuoteVModel>> OnCheckSuccessCallback { get; set; }

    /// <summary>
    /// Logs has no initializer, so it is null until assigned. Check for null before enumerating or
    /// binding it.
    /// </summary>
    private List<OnLinePayLog> Logs { get; set; }

    private string keyword;
    //设置支持查询结果的支付方式
    private List<string> SupportPayQueryPayType = new()
    {
        PayTypeFun.微信宝,
        PayTypeFun.阿里宝,
        PayTypeFun.六合一,
        PayTypeFun.壹收钱
    };

    //设置支持查询退款结果的支付方式
    private List<string> SupportRefundQueryPayType = new()
    {
        PayTypeFun.微信宝,
        PayTypeFun.阿里宝,
        PayTypeFun.六合一
    };

    /// <summary>
    /// 本单（交易号）的线上支付流水
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        // A failed query gives an empty list, so the view has nothing to show rather than null.
        Logs = await Invoke(() => OnLinePayLogBusiness.Instance.QueryPayLogs(TradeNo, PayTypeNo)) ?? new List<OnLinePayLog>();
    }

    /// <summary>
    /// 查询一笔支付：支付中的付款码支付向支付平台查询；已支付且未被引用的交给调用方（订单用这笔支付）
    /// </summary>
    private async Task Check(OnLinePayLog log)
    {
        // Records with PayStatus 1, or paid by card, are converted without a network call, and
        // success is true only for PayStatus 1. Other records are queried as barcode payments.
        var result = log.PayStatus == 1 || log.PayTypeNo == BusinessConsts.PAYMODE_CODE_CARD
            ? OnLinePayLogBusiness.ToScanPayResult(log, OrderBusiness.GetPayMode(log.PayTypeNo, true), log.PayStatus == 1, false)
            : await Invoke(() => OnLinePayLogBusiness.Instance.QueryBarcodePay(log));
        if (result == null)
        {
            // A null result means the query failed, so nothing changes.
            return;
        }
        if (!result.BusinessSuccessful)
        {
            // Shows the record's status text together with the platform's message.
            await AlertDialog.ShowErrorMessage($"{VelviNixUtils.ExchangeStatus(log.Status)}：{result.PayMsg}");
            return;
        }
        // The record is marked Quoted only when a callback exists and returns a non-null quote;
        // this updates the in-memory record.
        if (OnCheckSuccessCallback != null && await OnCheckSuccessCallback(result) != null)
        {
            log.QuoteStatus = OnlinePayQuoteStatusEnum.Quoted;
        }
    }
}
