namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member
{
    /// <summary>
    /// Request to move a member card to a new card number, verified with the card password.
    /// </summary>
    public class MemberCardExchangeRequest
    {
        /// <summary>
        /// 密码
        /// </summary>
        public string password { get; set; }

        /// <summary>
        /// 会员卡号
        /// </summary>
        public string cardNo { get; set; }

        /// <summary>
        /// 新卡号
        /// </summary>
        public string newCardNo { get; set; }
    }
}
