namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Wholesale
{
    /// <summary>
    /// 查询批发明细列表的请求参数
    /// </summary>
    public class WholesaleProductListRequest : BasePageRequest
    {
        /// <summary>
        /// 门店编号
        /// </summary>
        public long storeId { get; set; }

        /// <summary>
        /// 仓库编号
        /// </summary>
        public long warehouseId { get; set; }

        /// <summary>
        /// 客户编号
        /// </summary>
        public long customerId { get; set; }

        /// <summary>
        /// 导购员编号
        /// </summary>
        public string salesman { get; set; }

        /// <summary>
        /// 货品分类编号
        /// </summary>
        public long categoryId { get; set; }

        /// <summary>
        /// Resets every filter to its empty value before the base paging reset, so a reused request
        /// carries no stale store, warehouse, customer or salesman.
        /// </summary>
        public override void Init()
        {
            // Zero ids and an empty salesman code mean the filter is not applied.
            categoryId = 0;
            warehouseId = 0;
            storeId = 0;
            customerId = 0;
            salesman = string.Empty;
            base.Init();
        }
    }
}
