namespace DALLALIN.RENRIRA.AndroidModel.VModels
{
	/// <summary>
	/// InputVal holds text that is either an amount or a weight. The decimal-place fields give the
	/// allowed fractional digits per barcode type, as listed in their comments.
	/// </summary>
	public class SaleProductVModel
    {
        /// <summary>
        /// 输入数值（金额或重量）
        /// </summary>
        public string InputVal { get; set; }

        /// <summary>
        /// 待销售的商品
        /// </summary>
        public ProductExt Product { get; set; }

        /// <summary>
        /// 是否为称重商品
        /// </summary>
        public bool IsWeight { get; set; }

        /// <summary>
        /// 条码类型 -码 -盘 -无
        /// </summary>
        public string BarcodeType { get; set; }

        /// <summary>
        /// 条码金额小数位 0 1 2
        /// </summary>
        public int BarcodeMoneyDegree { get; set; }

        /// <summary>
        /// 条码重量小数位 0 1 2 3
        /// </summary>
        public int BarcodeWeightDegree { get; set; }

        /// <summary>
        /// 使用条码称结果
        /// </summary>
        public bool UseSteelyardPrice { get; set; }

        /// <summary>
        /// 计量条码重量小数位 2带3带
        /// </summary>
        public int BarcodeCountWeightDegree { get; set; }
    }
}
