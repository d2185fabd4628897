namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Wholesale
{
    /// <summary>
    /// Paged query for wholesale sales filtered by customer keyword, settlement status and audit
    /// status.
    /// </summary>
    public class WholesaleSellQueryRequest : BasePageRequest
    {
        /// <summary>
        /// 客户关键字
        /// </summary>
        public string customerKeyword { get; set; }

        /// <summary>
        /// 结算状态（-1: 所有状态，1: 结清，0: 未结清）
        /// </summary>
        public int balanceStatus { get; set; }

        /// <summary>
        /// 审核状态（-1: 所有状态，1: 审核，0: 未审核）
        /// </summary>
        public int status { get; set; }

        /// <summary>
        /// Both status filters default to -1, which selects all records.
        /// </summary>
        public override void Init()
        {
            customerKeyword = string.Empty;
            balanceStatus = -1;
            status = -1;
            base.Init();
        }
    }
}
