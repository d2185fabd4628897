namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Wholesale
{
    /// <summary>
    /// 查询批发退货单开单信息的请求参数
    /// </summary>
    public class WholesaleSellRefQueryRequest : BasePageRequest
    {
        /// <summary>
        /// 客户编号
        /// </summary>
        public long customerId { get; set; }

        /// <summary>
        /// 仓库编号
        /// </summary>
        public long warehouseId { get; set; }

        /// <summary>
        /// 批发单编号
        /// </summary>
        public long ticketId { get; set; }
    }
}
