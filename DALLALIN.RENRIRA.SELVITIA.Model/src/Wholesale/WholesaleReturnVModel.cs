namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale
{
    /// <summary>
    /// 批发退货视图模型
    /// </summary>
    public class WholesaleReturnVModel : BaseWholesaleTicketVModel
    {
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public WholesaleReturnVModel()
        {
        }

        /// <summary>
        /// 关联类型
        /// </summary>
        public string refType { get; set; }

        /// <summary>
        /// 关联订单ID
        /// </summary>
        public long orderId { get; set; }

        /// <summary>
        /// 关联订单编号
        /// </summary>
        public string orderNo { get; set; }

        /// <summary>
        /// 利润金额
        /// </summary>
        public decimal profitAmount { get; set; }

        /// <summary>
        /// 结算状态：0-未结算，1-已结算
        /// </summary>
        public int balanceStatus { get; set; }

        /// <summary>
        /// 扎库状态：0-未扎库，1-已扎库
        /// </summary>
        public int zkStatus { get; set; }

        /// <summary>
        /// 确认时间（毫秒时间戳）
        /// </summary>
        public long confirmTimeStamp { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public decimal amount { get; set; }
    }
}
