/*
 * Carries the fields printed on a member points adjustment slip. The point amounts are decimals,
 * and the other fields are ready-made strings.
 */
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;

namespace EPOS.Core.PrintEngine.DataPrint
{
    /// <summary>
    /// 会员积分调整单数据源
    /// </summary>
    public class PointAdjustDataSource : BaseDataSource
    {
        public string Cashier { get; set; }
        public string PosNo { get; set; }
        public string VipName { get; set; }
        public string VipNo { get; set; }
        /// <summary>
        /// 本次调整积分
        /// </summary>
        public decimal Point { get; set; }
        /// <summary>
        /// 调整前积分
        /// </summary>
        public decimal BeforePoint { get; set; }
        /// <summary>
        /// 调整后积分
        /// </summary>
        public decimal AftPoint { get; set; }
        public string Reason { get; set; }
        public string OrderNo { get; set; }
        /// <summary>
        /// PrintTime is a string, so it prints unchanged. PGridUtil formats only DateTime values
        /// and IFormattable values.
        /// </summary>
        public string PrintTime { get; set; }
    }
}
