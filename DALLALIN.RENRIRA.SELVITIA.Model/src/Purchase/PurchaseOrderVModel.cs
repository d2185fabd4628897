using System;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase
{
    /// <summary>
    /// Purchase order header; the shared fields come from BasePurchaseTicketVModel.
    /// </summary>
    public class PurchaseOrderVModel : BasePurchaseTicketVModel
    {
        /// <summary>
        /// 应付金额
        /// </summary>
        public decimal amount { get; set; }
        /// <summary>
        /// 其它费用

        /// </summary>
        public decimal otherFee { get; set; }
        /// <summary>
        /// 付款金额 = 应付金额 + 其它费用
        /// </summary>
        public decimal totalAmount { get; set; }
        /// <summary>
        /// 有效期至
        /// </summary>
        public DateTime limitTime { get; set; }
        /// <summary>
        /// 审核状态:0:草稿单据；1未审核；2已审核
        /// </summary>
        public int status { get; set; }
        /// <summary>
        /// 处理状态:0未处理；1部分处理；2；预售部分出库；3预售已出库
        /// </summary>
        public int refStatus { get; set; } = 0;

        /// <summary>
        /// 送货地点
        /// </summary>
        public string deliveryAddress {  get; set; }
        /// <summary>
        /// 关闭人
        /// </summary>
        public string endUser { get; set; }
        /// <summary>
        /// 关闭时间
        /// </summary>
        public DateTime endDate { get; set; }
        /// <summary>
        /// 无效日期
        /// </summary>
        public DateTime invalidDate { get; set; }

        /// <summary>
        /// 查看二维码
        /// </summary>
        public string viewQrCode { get; set; }
    }
}
