namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 会员礼品
    /// </summary>
    public class MemberGiftInfo
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 积分
        /// </summary>
        public decimal Point { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        /// 礼品编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 库存
        /// </summary>
        public decimal Stock { get; set; }
    }
}
