using System;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase
{
    /// <summary>
    /// Purchase receipt header. Settlement, approval and reversal states are separate int fields.
    /// </summary>
    public class PurchaseReceiptVModel : BasePurchaseTicketVModel
    {
        /// <summary>
        /// 采购订货单ID
        /// </summary>
        public long purchaseOrderId { get; set; }
        /// <summary>
        /// 采购订货单编号
        /// </summary>
        public string purchaseOrderNo { get; set; }
        /// <summary>
        /// 付款金额=应付金额+其它费用
        /// </summary>
        public decimal totalAmount { get; set; }
        /// <summary>
        /// 结算状态:
        /// </summary>
        public int status { get; set; }
        /// <summary>
        /// 审核状态
        /// </summary>
        public int auditStatus { get; set; }
        /// <summary>
        /// 付款期限至
        ///     审核后联动计算
        /// </summary>
        public DateTime payLimitDate { get; set; }
        /// <summary>
        /// 化验/仓管员
        /// </summary>
        public string stockMan { get; set; }
        /// <summary>
        /// 付款日期
        /// </summary>
        public DateTime payDate { get; set; }
        /// <summary>
        /// 0:未结算：1：已结算
        /// </summary>
        public int settleStatus { get; set; }
        /// <summary>
        /// 结算日期
        /// </summary>
        public DateTime settleDate { get; set; }
        /// <summary>
        /// 已付款金额
        /// </summary>
        public decimal paidAmount { get; set; }
        /// <summary>
        /// 优惠金额(不计入成本)
        /// </summary>
        public decimal discountAmount { get; set; }
        /// <summary>
        /// 红冲标记：0：未红冲；1以红冲
        /// </summary>
        public int reverseFlag { get; set; }
        /// <summary>
        /// 红冲日期
        /// </summary>
        public DateTime reverseDate { get; set; }
        /// <summary>
        /// 红冲人
        /// </summary>
        public string reverseUser { get; set; }
        /// <summary>
        /// Starts at 0 explicitly.
        /// </summary>
        public int refStatus { get; set; } = 0;
        /// <summary>
        /// 发货单状态：发运状态
        /// </summary>
        public int dispatchStatus { get; set; }
    }
}
