using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 促销商品规则（pos_promotion_product）
    /// </summary>
    [Table("pos_promotion_product")]
    public class PromotionProduct : BaseEntity
    {
        /// <summary>
        /// 下金额限
        /// </summary>
        public decimal LowerAmountLimit { get; set; }

        /// <summary>
        /// 促销编号
        /// </summary>
        public string PromotionId { get; set; }

        /// <summary>
        /// 全部数限
        /// </summary>
        public int AllNumLimit { get; set; }

        /// <summary>
        /// 天数限
        /// </summary>
        public int DayNumLimit { get; set; }

        /// <summary>
        /// 下数量限
        /// </summary>
        public decimal LowerQuantityLimit { get; set; }

        /// <summary>
        /// 订单数限
        /// </summary>
        public int OrderNumLimit { get; set; }

        /// <summary>
        /// 规格编号
        /// </summary>
        public string SpecId { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// 条码
        /// </summary>
        public string Barcode { get; set; }

        /// <summary>
        /// 优惠
        /// </summary>
        public decimal Discount { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// 商品说明
        /// </summary>
        public string ProductDescription { get; set; }

        /// <summary>
        /// 商品编号
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 商品图片
        /// </summary>
        public string ProductImage { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 商品数量
        /// </summary>
        public string ProductNumber { get; set; }

        /// <summary>
        /// 商品库存
        /// </summary>
        public string ProductStock { get; set; }

        /// <summary>
        /// 商品单位
        /// </summary>
        public string ProductUnit { get; set; }

        /// <summary>
        /// 促销序列号
        /// </summary>
        public string PromotionSn { get; set; }

        /// <summary>
        /// 秤
        /// </summary>
        public string Scale { get; set; }

        /// <summary>
        /// 流水
        /// </summary>
        public string Serial { get; set; }

        /// <summary>
        /// 特价格
        /// </summary>
        public decimal SpecialPrice { get; set; }

        /// <summary>
        /// 规格名称
        /// </summary>
        public string SpecName { get; set; }

        /// <summary>
        /// 单位名称
        /// </summary>
        public string UnitName { get; set; }

        /// <summary>
        /// 品牌编号
        /// </summary>
        public string BrandId { get; set; }

        /// <summary>
        /// 分类编号
        /// </summary>
        public string CategoryId { get; set; }

        /// <summary>
        /// 最终编号
        /// </summary>
        public string FinalId { get; set; }

        /// <summary>
        /// 最终价格
        /// </summary>
        public decimal FinalPrice { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 规格编码
        /// </summary>
        public string SpecCode { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public int Type { get; set; }
    

        /// <summary>
        /// 原因
        /// </summary>
        public string Reason { get; set; }

        /// <summary>
        /// 促销类型
        /// </summary>
        public int PromotionType { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        /// 各档金额
        /// </summary>
        [Ignore]
        public List<decimal> Amounts { get; set; }
    }
}
