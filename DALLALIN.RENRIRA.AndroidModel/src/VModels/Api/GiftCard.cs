namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 礼品卡
    /// </summary>
    public class GiftCard
    {

        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 卡面号
        /// </summary>
        public string SurfaceNo { get; set; }

        /// <summary>
        /// 卡组
        /// </summary>
        public string GroupId { get; set; }

        /// <summary>
        /// 卡组编码
        /// </summary>
        public string GroupNo { get; set; }

        /// <summary>
        /// 卡组名称
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// 面额
        /// </summary>
        public decimal FaceAmount { get; set; }

        /// <summary>
        /// 建议售价
        /// </summary>
        public decimal AdviceAmount { get; set; }

        /// <summary>
        /// 余额
        /// </summary>
        public decimal TotalAmount { get; set; }

        /// <summary>
        /// 状态（0未售，1已售未激活，2已激活）
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 有效期至
        /// </summary>
        public string EndDate { get; set; }
    }
}
