using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 商品规格（pos_product_spec）
    /// </summary>
    [Table("pos_product_spec")]
    public class ProductSpec : BaseEntity
    {
        /// <summary>
        /// 删除标识
        /// </summary>
        [Column("deleteFlag")]
        public int DeleteFlag { get; set; }

        /// <summary>
        /// 付费会员标识
        /// </summary>
        public bool PlusFlag { get; set; }

        /// <summary>
        /// 是否默认
        /// </summary>
        public int IsDefault { get; set; }

        /// <summary>
        /// 最低价格
        /// </summary>
        public decimal MinPrice { get; set; }

        /// <summary>
        /// 付费会员价格
        /// </summary>
        public decimal PlusPrice { get; set; }

        /// <summary>
        /// 商品编号
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 销售价格
        /// </summary>
        public decimal SalePrice { get; set; }

        /// <summary>
        /// 规格编码
        /// </summary>
        public string SpecCode { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public string ValidendDate { get; set; }

        /// <summary>
        /// 有效开始日期
        /// </summary>
        public string ValidStartDate { get; set; }

        /// <summary>
        /// 会员价格
        /// </summary>
        public decimal VipPrice { get; set; }

        /// <summary>
        /// 会员价格2
        /// </summary>
        public decimal VipPrice2 { get; set; }

        /// <summary>
        /// 会员价格3
        /// </summary>
        public decimal VipPrice3 { get; set; }

        /// <summary>
        /// 会员价格4
        /// </summary>
        public decimal VipPrice4 { get; set; }

        /// <summary>
        /// 批发价格
        /// </summary>
        public decimal BatchPrice { get; set; }

        /// <summary>
        /// 其它价格
        /// </summary>
        public decimal OtherPrice { get; set; }

        /// <summary>
        /// 配送价格
        /// </summary>
        public decimal PostPrice { get; set; }

        /// <summary>
        /// 采购规格
        /// </summary>
        public string PurchaseSpec { get; set; }

        /// <summary>
        /// 进货价格
        /// </summary>
        public decimal PurPrice { get; set; }

        /// <summary>
        /// 规格说明
        /// </summary>
        public string Specification { get; set; }

        /// <summary>
        /// 租户编号
        /// </summary>
        public string TenantId { get; set; }

        /// <summary>
        /// 会员价格5
        /// </summary>
        public decimal VipPrice5 { get; set; }
    }
}
