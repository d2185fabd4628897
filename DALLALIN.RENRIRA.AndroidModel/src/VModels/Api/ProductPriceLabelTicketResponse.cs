namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 价签单
    /// </summary>
    public class ProductPriceLabelTicketResponse
    {
        /// <summary>
        /// 单据编号（打印后按它回写打印次数）
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// 单号
        /// </summary>
        public string No { get; set; }

        /// <summary>
        /// 状态：0未打印，1已打印
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 已打印次数
        /// </summary>
        public int PrintNum { get; set; }

        /// <summary>
        /// 制单人
        /// </summary>
        public string CreateUser { get; set; }

        /// <summary>
        /// 制单时间
        /// </summary>
        public string CreateDate { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }
    }
}
