/*
 * Carries the data for a times-refund receipt: member details, remark, refund amount, payment
 * name, refund number, the two summary strings and the refunded project lines.
 */
using System.Collections.Generic;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine
{
    public class TimesRefundDataSource : BaseDataSource
    {
        public string MemberName { get; set; }
        public string MemberMobile { get; set; }
        public string Remark { get; set; }
        //对应结算表里的退款金额
        public decimal RefundAmount { get; set; }
        //结算方式
        public string PayName { get; set; }
        public string RefundNo { get; set; }
        public string summaryCurrentTimes { get; set; }
        public string summaryAftTimes { get; set; }
        /// <summary>
        /// Because this is a List, it can be named as an area's LoopDataSourceProperty, which gives
        /// one set of print items per refund line.
        /// </summary>
        public List<VipTimesRefundItem> VipTimesRefundItems { get; set; }
    }

    public class VipTimesRefundItem
    {
        public string ItemNo { get; set; }
        public string ProjectName { get; set; }
        public string CurrentTimesCount { get; set; }
        public string AftTimesCount { get; set; }

        public MemberTimesCountProjectItem projectItem { get; set; }
        public Worker Sales { get; set; }
    }
}
