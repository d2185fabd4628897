using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using System;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.OnlinePay
{
    /// <summary>
    /// A short form of an online payment record. busType is typed as PayBusType here, while
    /// OnlinePayVModel holds the same field as a plain int. busStatus and orderStatus stay raw ints
    /// whose codes are listed on the fields. Changing a code means changing every place that
    /// compares against it.
    /// </summary>
    public class OnlinePaySimpleVModel
    {
        /// <summary>
        /// Record key. Holds 0 until it is assigned.
        /// </summary>
        public long id { get; set; }
        /// <summary>
        /// 网点标识
        /// </summary>
        public long storeId { get; set; }
        /// <summary>
        /// 交易类型：101:扫条码支付、102:陪同扫条码支付、105:动态二维码、106：陪同主扫、110:明扫码-静态支付、111:微信小券码核销、112:陪同明扫、191:集分宝充值、192:云闪付充值
        /// </summary>
        public PayBusType busType { get; set; }
        /// <summary>
        /// 收款状态: 99支付失败 0认款等待中 1待支付 2支付成功
        /// </summary>
        public int busStatus { get; set; }
        /// <summary>
        /// 每种业务产生的不同原始参数，JSON
        /// </summary>
        public string busParam { get; set; }
        /// <summary>
        /// 商户号
        /// </summary>
        public string lorratecMerchantCode { get; set; }
        /// <summary>
        /// 收银台订单号
        /// </summary>
        public string payTradeNo { get; set; }
        /// <summary>
        /// 订单状态: 10:未支付,20:已部分支付, 30:部分退款, 40:全部退款, 99:支付失败, 100:支付成功
        /// </summary>
        public int orderStatus { get; set; }
        /// <summary>
        /// 支付方式编码
        /// </summary>
        public string payModeNo { get; set; }
        /// <summary>
        /// 支付方式名称
        /// </summary>
        public string payModeName { get; set; }
        /// <summary>
        /// 收款金额
        /// </summary>
        public decimal payAmount { get; set; }
        /// <summary>
        /// 流水支付时间
        /// </summary>
        public DateTime payTime { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createDate { get; set; }
    }
}
