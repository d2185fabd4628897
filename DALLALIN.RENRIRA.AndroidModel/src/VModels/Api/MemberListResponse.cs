namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 会员列表
    /// </summary>
    public class MemberListResponse
    {

        /// <summary>
        /// 会员编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 会员号
        /// </summary>
        public string No { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 手机
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 会员等级
        /// </summary>
        public string MemberLevelName { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 储值余额
        /// </summary>
        public decimal TotalAmount { get; set; }

        /// <summary>
        /// 积分
        /// </summary>
        public decimal Point { get; set; }

        /// <summary>
        /// 开卡门店
        /// </summary>
        public string StoreNo { get; set; }

        /// <summary>
        /// 开卡日期
        /// </summary>
        public string CreateDate { get; set; }

        /// <summary>
        /// 会员状态（0正常，1停用，2已退会）
        /// </summary>
        public int Status { get; set; }
    }
}
