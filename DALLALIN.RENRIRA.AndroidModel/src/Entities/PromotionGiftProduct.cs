using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 促销赠品（pos_promotion_gift_product）
    /// </summary>
    [Table("pos_promotion_gift_product")]
    public class PromotionGiftProduct : BaseEntity
    {
        /// <summary>
        /// 促销编号
        /// </summary>
        public string PromotionId { get; set; }

        /// <summary>
        /// 明细编号
        /// </summary>
        public string DetailId { get; set; }

        /// <summary>
        /// 明细后
        /// </summary>
        public int ItemAfter { get; set; }

        /// <summary>
        /// 明细前
        /// </summary>
        public int ItemBefor { get; set; }

        /// <summary>
        /// 明细价格后
        /// </summary>
        public decimal ItemPriceAfter { get; set; }

        /// <summary>
        /// 明细价格前
        /// </summary>
        public int ItemPriceBefor { get; set; }

        /// <summary>
        /// 规则编号
        /// </summary>
        public string RuleId { get; set; }

        /// <summary>
        /// 规格值
        /// </summary>
        public string SpecValue { get; set; }
    

        /// <summary>
        /// 商品编号
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 规格编号
        /// </summary>
        public string SpecId { get; set; }

        /// <summary>
        /// 规格名称
        /// </summary>
        public string SpecName { get; set; }

        /// <summary>
        /// 分类编号
        /// </summary>
        public string CategoryId { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 商品数量
        /// </summary>
        public string ProductNumber { get; set; }

        /// <summary>
        /// 条码
        /// </summary>
        public string Barcode { get; set; }

        /// <summary>
        /// 商品库存
        /// </summary>
        public string ProductStock { get; set; }

        /// <summary>
        /// 秤
        /// </summary>
        public string Scale { get; set; }

        /// <summary>
        /// 单位名称
        /// </summary>
        public string UnitName { get; set; }

        /// <summary>
        /// 商品单位
        /// </summary>
        public string ProductUnit { get; set; }

        /// <summary>
        /// 商品说明
        /// </summary>
        public string ProductDescription { get; set; }

        /// <summary>
        /// 商品图片
        /// </summary>
        public string ProductImage { get; set; }

        /// <summary>
        /// 流水
        /// </summary>
        public string Serial { get; set; }

        /// <summary>
        /// 序列号
        /// </summary>
        public string SerialNo { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// 优惠
        /// </summary>
        public decimal Discount { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        /// 满金额
        /// </summary>
        public decimal AmountLimit { get; set; }

        /// <summary>
        /// 满数量
        /// </summary>
        public decimal QuantityLimit { get; set; }

        /// <summary>
        /// 各档金额
        /// </summary>
        [Ignore]
        public List<decimal> Amounts { get; set; }

        /// <summary>
        /// 各档数量
        /// </summary>
        [Ignore]
        public List<decimal> Quantities { get; set; }

        /// <summary>
        /// 赠品的订单明细
        /// </summary>
        [Ignore]
        public DataModels.OrderItem OrderItem { get; set; }
    }
}
