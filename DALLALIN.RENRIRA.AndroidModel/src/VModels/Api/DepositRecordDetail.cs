namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 寄存记录明细
    /// </summary>
    public class DepositRecordDetail
    {
        /// <summary>
        /// 商品条码
        /// </summary>
        public string ProductNo { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        public string SpecName { get; set; }

        /// <summary>
        /// 寄存数量
        /// </summary>
        public decimal DepositQuantity { get; set; }

        /// <summary>
        /// 已取数量
        /// </summary>
        public decimal ReceiveQuantity { get; set; }

        /// <summary>
        /// 剩余数量
        /// </summary>
        public decimal ResidueQuantity { get; set; }
    }
}
