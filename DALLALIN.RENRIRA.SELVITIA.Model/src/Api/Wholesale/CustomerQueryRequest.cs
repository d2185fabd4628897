namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Wholesale
{
    /// <summary>
    /// 客户查询
    /// </summary>
    public class CustomerQueryRequest : BasePageRequest
    {
        /// <summary>
        /// 客户编号
        /// </summary>
        public long customerId { get; set; }

        /// <summary>
        /// 客户等级
        /// </summary>
        public long levelId { get; set; }

        /// <summary>
        /// 客户线路
        /// </summary>
        public long routeId { get; set; }

        /// <summary>
        /// Resets the filter to its defaults so the request object can be reused for a fresh query.
        /// </summary>
        public override void Init()
        {
            // Zero customer id means no customer filter is applied.
            customerId = 0;
            levelId = 0;
            routeId = 0;
            base.Init();
        }
    }
}
