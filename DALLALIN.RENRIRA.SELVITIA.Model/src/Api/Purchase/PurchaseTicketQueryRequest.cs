namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Purchase
{
    /// <summary>
    /// Paged purchase ticket query; the three status fields use -1 for all, unlike the zero default
    /// of the id filters.
    /// </summary>
    public class PurchaseTicketQueryRequest : BasePageRequest
    {
        /// <summary>
        /// 经手人编号
        /// </summary>
        public string setMan { get; set; }

        /// <summary>
        /// 供应商编号
        /// </summary>
        public long supplierId { get; set; }

        /// <summary>
        /// 仓库编号
        /// </summary>
        public long warehouseId { get; set; }

        /// <summary>
        /// 编号
        /// </summary>
        public string ticketNo { get; set; }

        /// <summary>
        /// 审核状态（-1: 所有状态，1: 审核，0: 未审核）
        /// </summary>
        public int status { get; set; }

        /// <summary>
        /// 结算状态（-1: 所有状态，1: 结清，0: 未结清）
        /// </summary>
        public int settleStatus { get; set; }

        /// <summary>
        /// 状态（-1: 所有状态，1: 提取了，0: 未提取）
        /// </summary>
        public int refStatus { get; set; }

        /// <summary>
        /// Restores the unfiltered state: empty strings and zero ids skip the filter, -1 selects
        /// every status.
        /// </summary>
        public override void Init()
        {
            setMan = string.Empty;
            supplierId = 0;
            warehouseId = 0;
            ticketNo = string.Empty;
            status = -1;
            settleStatus = -1;
            refStatus = -1;
            base.Init();
        }
    }
}
