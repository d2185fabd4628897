namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member
{
    /// <summary>
    /// 会员卡管理请求
    /// </summary>
    public class MemberCardManageReqeust
    {
        /// <summary>
        /// 卡号
        /// </summary>
        public string cardNo { get; set; }

        /// <summary>
        /// 卡号密码
        /// </summary>
        public string cardPwd { get; set; }

        /// <summary>
        /// 会员卡挂失/解挂 3：挂失, 4:解挂, 5:冻结, 6:解冻
        /// </summary>
        public int sign { get; set; }
    }

}
