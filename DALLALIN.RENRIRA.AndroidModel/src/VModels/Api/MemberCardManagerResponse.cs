namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 会员卡管理结果
    /// </summary>
    public class MemberCardManagerResponse
    {

        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 操作后的卡状态（0正常，1挂失，2已退卡）
        /// </summary>
        public int Status { get; set; }
    }
}
