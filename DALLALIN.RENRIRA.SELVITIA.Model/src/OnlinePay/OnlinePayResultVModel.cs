using VelviNix;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using System;
using System.Text.Json;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.OnlinePay
{
    /// <summary>
    /// The outcome of one online payment operation. IsSuccessfulRequest only says that the request
    /// got a response. The payment result itself is in Status and ErrMsg.
    /// </summary>
    public class OnlinePayResultVModel
    {
        /// <summary>
        /// 操作类型
        /// </summary>
        public OnlinePayOprType OprType { get; set; }
        /// <summary>
        /// 商户号
        /// </summary>
        public string MerchantCode {  get; set; }
        /// <summary>
        /// 商户的支付流水号
        /// </summary>
        public string OutTradeNo { get; set; }
        /// <summary>
        /// 收银台生成的订单号
        /// </summary>
        public string OrderNo {  get; set; }
        /// <summary>
        /// 收款金额
        /// </summary>
        public decimal Amount { get; set; }
        /// <summary>
        /// 支付流水状态
        /// </summary>
        public OrderStaus Status {  get; set; }
        /// <summary>
        /// 错误提示信息
        /// </summary>
        public string ErrMsg {  get; set; }
        /// <summary>
        /// 流水支付时间
        /// </summary>
        public DateTime PayTime { get; set; }
        /// <summary>
        /// 请求已响应成功
        /// </summary>
        public bool IsSuccessfulRequest { get; set; }
    }
}
