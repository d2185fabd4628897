namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory
{
    /// <summary>
    /// 盘点单变动信息筛选请求类
    /// </summary>
    public class InventoryVarianceSelectRequest
    {
        /// <summary>
        /// 筛选标识
        /// </summary>
        public int selectFlag { get; set; }

        /// <summary>
        /// 当前货品信息
        /// </summary>
        public string productData { get; set; }
    }
}
