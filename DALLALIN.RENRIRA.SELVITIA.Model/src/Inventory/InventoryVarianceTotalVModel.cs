namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory
{
    /// <summary>
    /// 库存数据统计
    /// </summary>
    public class InventoryVarianceTotalVModel
    {
        /// <summary>
        /// 盘点金额
        /// </summary>
        public decimal checkMoney { get; set; }

        /// <summary>
        /// 盘点数量
        /// </summary>
        public decimal checkQuantity { get; set; }

        /// <summary>
        /// 库存金额
        /// </summary>
        public decimal stockMoney { get; set; }

        /// <summary>
        /// 库存数量
        /// </summary>
        public decimal stockQuantity { get; set; }
    }
}
