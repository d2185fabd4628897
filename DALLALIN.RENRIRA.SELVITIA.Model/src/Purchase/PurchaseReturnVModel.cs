using System;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase
{
    /// <summary>
    /// Purchase return header. totalAmount is documented as amount + otherFee but is stored, not
    /// computed.
    /// </summary>
    public class PurchaseReturnVModel : BasePurchaseTicketVModel
    {
        /// <summary>
        /// 采购进货单ID
        /// </summary>
        public long purchaseReceiptId { get; set; }
        /// <summary>
        /// 采购进货单编号
        /// </summary>
        public string purchaseReceiptNo { get; set; }
        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal amount { get; set; }
        /// <summary>
        /// 其它费用
        /// </summary>
        public decimal otherFee { get; set; }
        /// <summary>
        /// 付款金额（总计） = 合计金额 + 其它费用
        /// </summary>
        public decimal totalAmount { get; set; }
        /// <summary>
        /// 结算状态:结算状态:0未结算,1以结算
        /// </summary>
        public int status { get; set; }
        /// <summary>
        /// 红黑单 1：负值; 0:正常值
        /// </summary>
        public int auditStatus { get; set; }
        /// <summary>
        /// 化验仓管员
        /// </summary>
        public string stockMan { get; set; }
        /// <summary>
        /// 0:未结算；1已结算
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
        /// 付款期限至
        /// </summary>
        public DateTime payLimitDate { get; set; }

    }
}
