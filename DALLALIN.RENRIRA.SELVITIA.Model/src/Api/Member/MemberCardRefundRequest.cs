namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member
{
    /// <summary>
    /// Refund, which closes the account, identified by card number and password.
    /// </summary>
    public class MemberCardRefundRequest
    {
        /// <summary>
        /// 密码
        /// </summary>
        public string password { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string cardNo { get; set; }
    }
}
