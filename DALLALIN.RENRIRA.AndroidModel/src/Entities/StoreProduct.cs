using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 门店商品（pos_store_product，规格在门店的价格与经营设置）
    /// </summary>
    [Table("pos_store_product")]
    public class StoreProduct : BaseEntity
    {
        /// <summary>
        /// 租户编号
        /// </summary>
        public string TenantId { get; set; }

        /// <summary>
        /// 商品编号
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 规格编号
        /// </summary>
        public string SpecId { get; set; }

        /// <summary>
        /// 状态：1、2、3可销售
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 供应商编号
        /// </summary>
        public string SupplierId { get; set; }

        /// <summary>
        /// 经营方式
        /// </summary>
        public string ManagerType { get; set; }

        /// <summary>
        /// 库存管理
        /// </summary>
        public int StockFlag { get; set; }

        /// <summary>
        /// 前台可打折：1是
        /// </summary>
        public int ForeDiscount { get; set; }

        /// <summary>
        /// 前台可赠送：1是
        /// </summary>
        public int ForeGift { get; set; }

        /// <summary>
        /// 前台可议价：1是
        /// </summary>
        public int ForeBargain { get; set; }

        /// <summary>
        /// 分店价
        /// </summary>
        public decimal BranchPrice { get; set; }

        /// <summary>
        /// 积分：1是
        /// </summary>
        public int PointFlag { get; set; }

        /// <summary>
        /// 商城商品
        /// </summary>
        public int MallFlag { get; set; }

        /// <summary>
        /// 批发价
        /// </summary>
        public decimal BatchPrice { get; set; }

        /// <summary>
        /// 批发价2
        /// </summary>
        public decimal BatchPrice2 { get; set; }

        /// <summary>
        /// 批发价3
        /// </summary>
        public decimal BatchPrice3 { get; set; }

        /// <summary>
        /// 批发价4
        /// </summary>
        public decimal BatchPrice4 { get; set; }

        /// <summary>
        /// 批发价5
        /// </summary>
        public decimal BatchPrice5 { get; set; }

        /// <summary>
        /// 批发价6
        /// </summary>
        public decimal BatchPrice6 { get; set; }

        /// <summary>
        /// 批发价7
        /// </summary>
        public decimal BatchPrice7 { get; set; }

        /// <summary>
        /// 批发价8
        /// </summary>
        public decimal BatchPrice8 { get; set; }

        /// <summary>
        /// 最低售价
        /// </summary>
        public decimal MinPrice { get; set; }

        /// <summary>
        /// 其它价
        /// </summary>
        public decimal OtherPrice { get; set; }

        /// <summary>
        /// 配送价
        /// </summary>
        public decimal PostPrice { get; set; }

        /// <summary>
        /// 进价
        /// </summary>
        public decimal PurPrice { get; set; }

        /// <summary>
        /// 零售价
        /// </summary>
        public decimal SalePrice { get; set; }

        /// <summary>
        /// 会员价
        /// </summary>
        public decimal VipPrice { get; set; }

        /// <summary>
        /// 会员价2
        /// </summary>
        public decimal VipPrice2 { get; set; }

        /// <summary>
        /// 会员价3
        /// </summary>
        public decimal VipPrice3 { get; set; }

        /// <summary>
        /// 会员价4
        /// </summary>
        public decimal VipPrice4 { get; set; }

        /// <summary>
        /// 会员价5
        /// </summary>
        public decimal VipPrice5 { get; set; }
    }
}
