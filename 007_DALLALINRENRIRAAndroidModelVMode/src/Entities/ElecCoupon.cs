namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 电子券
    /// </summary>
    public class ElecCoupon
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 已选择
        /// </summary>
        public bool Selected { get; set; }
    }
}
