namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 会员卡设置
    /// </summary>
    public class MemberCardSettings
    {
        /// <summary>
        /// 积分兑换比例
        /// </summary>
        public string integralExchangeRate { get; set; }
    }
}
