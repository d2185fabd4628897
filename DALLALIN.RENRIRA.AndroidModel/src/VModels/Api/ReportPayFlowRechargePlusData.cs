namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 付费会员充值流水
    /// </summary>
    public class ReportPayFlowRechargePlusData
    {

        /// <summary>
        /// 交易编号
        /// </summary>
        public string TradeNo { get; set; }

        /// <summary>
        /// 门店
        /// </summary>
        public string StoreNo { get; set; }

        /// <summary>
        /// 会员姓名
        /// </summary>
        public string MemberName { get; set; }

        /// <summary>
        /// 手机号
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 付费会员方案
        /// </summary>
        public string DetailName { get; set; }

        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal PaidAmount { get; set; }

        /// <summary>
        /// 购买时间
        /// </summary>
        public string FinishDate { get; set; }

        /// <summary>
        /// 到期日期
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// 收银员
        /// </summary>
        public string WorkerName { get; set; }
    }
}
