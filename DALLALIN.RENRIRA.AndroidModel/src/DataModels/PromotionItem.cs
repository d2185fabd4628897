using DALLALIN.RENRIRA.AndroidModel;
using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel.DataModels
{
    /// <summary>
    /// 明细促销（优惠）记录（pos_order_item_promotion）
    /// </summary>
    [Table("pos_order_item_promotion")]
    public class PromotionItem : BaseEntity
    {
        /// <summary>
        /// 金额
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// 议价价格
        /// </summary>
        public decimal BargainPrice { get; set; }

        /// <summary>
        /// 创建日期
        /// </summary>
        [Column("createDate")]
        public string CreateDate { get; set; }

        /// <summary>
        /// 优惠金额
        /// </summary>
        public decimal DiscountAmount { get; set; }

        /// <summary>
        /// 优惠比例
        /// </summary>
        public decimal DiscountRate { get; set; }

        /// <summary>
        /// 启用
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// 扩展1
        /// </summary>
        public string Ext1 { get; set; }

        /// <summary>
        /// 修改日期
        /// </summary>
        [Column("modifyDate")]
        public string ModifyDate { get; set; }

        /// <summary>
        /// 线上标识
        /// </summary>
        public int OnlineFlag { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// 促销类型
        /// </summary>
        public PromotionType PromotionType { get; set; }

        /// <summary>
        /// 原因
        /// </summary>
        public string Reason { get; set; }

        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal ReceivableAmount { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string CreateUser { get; set; }

        /// <summary>
        /// 明细编号
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public string ModifyUser { get; set; }

        /// <summary>
        /// 促销编号
        /// </summary>
        public string PromotionId { get; set; }

        /// <summary>
        /// 促销方案
        /// </summary>
        public string PromotionPlan { get; set; }

        /// <summary>
        /// 关系编号
        /// </summary>
        public string RelationId { get; set; }

        /// <summary>
        /// 档期序列号
        /// </summary>
        public string ScheduleSn { get; set; }

        /// <summary>
        /// 范围类型
        /// </summary>
        public string ScopeType { get; set; }

        /// <summary>
        /// 租户编号
        /// </summary>
        public string TenantId { get; set; }

        /// <summary>
        /// 交易编码
        /// </summary>
        public string TradeNo { get; set; }

        /// <summary>
        /// 券编号
        /// </summary>
        public string CouponId { get; set; }

        /// <summary>
        /// 券名称
        /// </summary>
        public string CouponName { get; set; }

        /// <summary>
        /// 券编码
        /// </summary>
        public string CouponNo { get; set; }

        /// <summary>
        /// 完成日期
        /// </summary>
        public string FinishDate { get; set; }

        /// <summary>
        /// 订单编号
        /// </summary>
        public string OrderId { get; set; }

        /// <summary>
        /// 促销方式
        /// </summary>
        public string PromotionMode { get; set; }

        /// <summary>
        /// 促销序列号
        /// </summary>
        public string PromotionSn { get; set; }

        /// <summary>
        /// 档期编号
        /// </summary>
        public string ScheduleId { get; set; }
    }
}
