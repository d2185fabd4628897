using System;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale
{
    /// <summary>
    /// 销售订单视图模型
    /// </summary>
    public class WholesaleOrderVModel : BaseWholesaleTicketVModel
    {
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public WholesaleOrderVModel()
        {
        }

        #region 基本单据信息

        /// <summary>
        /// 预计处理日期
        /// </summary>
        public DateTime validDate { get; set; }

        /// <summary>
        /// 订金
        /// </summary>
        public decimal deposit { get; set; }

        /// <summary>
        /// 付款状态
        /// </summary>
        public int paymentStatus { get; set; }

        /// <summary>
        /// 已支付金额
        /// </summary>
        public decimal paidAmount { get; set; }

        /// <summary>
        /// 支付单号
        /// </summary>
        public string payNo { get; set; }

        /// <summary>
        /// 支付时间
        /// </summary>
        public DateTime payTime { get; set; }

        /// <summary>
        /// 退货状态
        /// </summary>
        public int refStatus { get; set; }

        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal amount { get; set; }

        /// <summary>
        /// 已出货金额
        /// </summary>
        public decimal outAmount { get; set; }

        /// <summary>
        /// 已出货数量
        /// </summary>
        public decimal outQuantity { get; set; }

        /// <summary>
        /// 捡货状态
        /// </summary>
        public int pickingStatus { get; set; }

        /// <summary>
        /// 结束人
        /// </summary>
        public string endUser { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime endDate { get; set; }

        /// <summary>
        /// 结算状态：0-未结算，1-已结算
        /// </summary>
        public int balanceStatus { get; set; }

        /// <summary>
        /// 结算日期
        /// </summary>
        public DateTime balanceDate { get; set; }

        /// <summary>
        /// 收货地址
        /// </summary>
        public string receiveAddress { get; set; }

        #endregion

        #region 订单处理选项

        /// <summary>
        /// 失效日期
        /// </summary>
        public DateTime invalidDate { get; set; }

        /// <summary>
        /// 配送日期
        /// </summary>
        public string deliveryDate { get; set; }

        /// <summary>
        /// 配送时间(开始)
        /// </summary>
        public string deliveryStartTime { get; set; }

        /// <summary>
        /// 配送时间(结束)
        /// </summary>
        public string deliveryEndTime { get; set; }

        /// <summary>
        /// 配送预约码
        /// </summary>
        public string deliveryCode { get; set; }

        /// <summary>
        /// 门店电话
        /// </summary>
        public string shopMobile { get; set; }

        /// <summary>
        /// 门店地址
        /// </summary>
        public string shopAddress { get; set; }

        /// <summary>
        /// 提货方式
        /// </summary>
        public int postway { get; set; }

        #endregion

        #region 营收信息

        /// <summary>
        /// 合计金额
        /// </summary>
        public decimal totalAmount { get; set; }

        /// <summary>
        /// 优惠金额
        /// </summary>
        public decimal discountAmount { get; set; }

        #endregion
    }
}
