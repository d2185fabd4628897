namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 商品参与的促销（促销单据+商品规则）
    /// </summary>
    public class PromotionProductEx
    {
        /// <summary>
        /// 规格编号
        /// </summary>
        public string SpecId { get; set; }

        /// <summary>
        /// 商品编号
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 促销编号
        /// </summary>
        public string PromotionId { get; set; }

        /// <summary>
        /// 有效月
        /// </summary>
        public string ValidMonth { get; set; }

        /// <summary>
        /// 有效星期
        /// </summary>
        public string ValidWeek { get; set; }

        /// <summary>
        /// 天类型
        /// </summary>
        public string DayType { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public string EndTime { get; set; }

        /// <summary>
        /// 促销序列号
        /// </summary>
        public string PromotionSn { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public string StartTime { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public string Status { get; set; }
    }
}
