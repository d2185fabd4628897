namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Wholesale
{
    /// <summary>
    /// Paged query for wholesale orders filtered by customer keyword, ref status and audit status.
    /// </summary>
    public class WholesaleOrderQueryRequest : BasePageRequest
    {
        /// <summary>
        /// 客户关键字
        /// </summary>
        public string customerKeyword { get; set; }

        /// <summary>
        /// 开单状态
        /// ( 0: 全部  1: 已开单 2: 未开单)
        /// </summary>
        public int refStatus { get; set; }

        /// <summary>
        /// 审核状态（-1: 所有状态，1: 审核，0: 未审核）
        /// </summary>
        public int status { get; set; }

        /// <summary>
        /// Defaults select every record: ref status 0 is all, audit status -1 is all.
        /// </summary>
        public override void Init()
        {
            customerKeyword = string.Empty;
            refStatus = 0;
            status = -1;
            base.Init();
        }
    }
}
