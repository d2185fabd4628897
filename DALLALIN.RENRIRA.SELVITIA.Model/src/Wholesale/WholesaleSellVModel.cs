/*
 * Holds the header of a wholesale sell ticket, adding delivery, source order, payment, balance,
 * receive and picking fields to the base ticket type. It has no logic; every amount and status is
 * stored as set. WholesaleSellExtendVModel adds display names on top. WholesaleSellFullVModel
 * reads storeId and warehouseId, which come from the base type, when it builds product rows.
 */
using DALLALIN.RENRIRA.SELVITIA.Common;
using System;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale
{
    public class WholesaleSellVModel : BaseWholesaleTicketVModel
    {
        public string deliverWorker { get; set; }
        public DateTime deliverDate { get; set; }
        public string refType { get; set; }
        /// <summary>
        /// orderId and orderNo identify the order this sale refers to, and are set as a pair.
        /// </summary>
        public long orderId { get; set; }
        public string orderNo { get; set; }
        public string payWay { get; set; }
        public DateTime payLimitDate { get; set; }
        public DateTime payDate { get; set; }
        /// <summary>
        /// No initializer here, unlike the detail's refStatus, but the int default is still 0.
        /// </summary>
        public int refStatus { get; set; }
        public int pickingStatus { get; set; }
        /// <summary>
        /// A millisecond timestamp, not a DateTime.
        /// </summary>
        public long confirmTimeStamp { get; set; }
        /// <summary>
        /// 销售商品金额总计
        /// </summary>
        public decimal saleAmount { get; set; }
        /// <summary>
        /// Each of these amounts is a separate stored value. Nothing here keeps actualAmount,
        /// payedAmount and noPayedAmount consistent, so code that changes one must update the
        /// others.
        /// </summary>
        public decimal discountAmount { get; set; }
        public decimal amount { get; set; }
        public string endUser { get; set; }
        public DateTime endDate { get; set; }
        /// <summary>
        /// balanceStatus and balanceDate are set independently; a status change does not stamp the
        /// date.
        /// </summary>
        public int balanceStatus { get; set; }
        public decimal actualAmount { get; set; }
        public decimal payedAmount { get; set; }
        public decimal noPayedAmount { get; set; }

        public decimal giftAmount { get; set; }
        public DateTime balanceDate { get; set; }
        public DateTime receiveDate { get; set; }
        public decimal receiveAmount { get; set; }
        public decimal profitAmount { get; set; }
        public int paymentStatus { get; set; }
        /// <summary>
        /// This is a separate property from payedAmount; setting one leaves the other unchanged.
        /// </summary>
        public decimal paidAmount { get; set; }
        /// <summary>
        /// 配货单
        /// </summary>

        public long pickingTicketId { get; set; }
        /// <summary>
        /// 配货单
        /// </summary>
        public string pickingTicketNo { get; set; }
        /// <summary>
        /// 发运方式
        /// </summary>
        public string ext1 { get; set; }
        /// <summary>
        /// 备用字段2
        /// </summary>
        public string ext2 { get; set; }
        /// <summary>
        /// 备用字段3
        /// </summary>
        public string ext3 { get; set; }
        /// <summary>
        /// Plain text with no format checks here.
        /// </summary>
        public string payQrCode { get; set; }

    }
}
