using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel.Dtos
{
    /// <summary>
    /// 挂单（pos_order_temp）：挂起的收银订单，取单时还原
    /// </summary>
    [Table("pos_order_temp")]
    public class OrderTemp : BaseEntity
    {
        /// <summary>
        /// 订单编号
        /// </summary>
        public string OrderId { get; set; }

        /// <summary>
        /// 挂单时间
        /// </summary>
        public string CreateDate { get; set; }

        /// <summary>
        /// 收银员
        /// </summary>
        public string WorkerName { get; set; }

        /// <summary>
        /// 会员（卡号/手机号）
        /// </summary>
        public string MemberNo { get; set; }

        /// <summary>
        /// 商品（前几个商品名）
        /// </summary>
        public string ProductNames { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal TotalQuantity { get; set; }

        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal ReceivableAmount { get; set; }

        /// <summary>
        /// 订单内容（Json）
        /// </summary>
        public string OrderJson { get; set; }
    }
}
