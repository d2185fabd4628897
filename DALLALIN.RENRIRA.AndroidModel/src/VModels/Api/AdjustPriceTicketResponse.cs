namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 调价单
    /// </summary>
    public class AdjustPriceTicketResponse
    {
        public string Id { get; set; }

        /// <summary>
        /// 单号
        /// </summary>
        public string TicketNo { get; set; }

        /// <summary>
        /// 调价人
        /// </summary>
        public string SetMan { get; set; }

        /// <summary>
        /// 调价日期
        /// </summary>
        public string SetDate { get; set; }

        /// <summary>
        /// 审核状态：0未审核，1已审核
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }
    }
}
