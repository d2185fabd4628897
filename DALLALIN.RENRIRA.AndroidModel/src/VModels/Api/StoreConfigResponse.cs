namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 门店配置
    /// </summary>
    public class StoreConfigResponse
    {
        /// <summary>
        /// 启用颜色大小
        /// </summary>
        public string EnabledColorSize { get; set; }

        /// <summary>
        /// 商家名称
        /// </summary>
        public string TenantName { get; set; }

        /// <summary>
        /// 到期日期
        /// </summary>
        public string ExpireDate { get; set; }

        /// <summary>
        /// 开通外卖："1"开通
        /// </summary>
        public string TakeawayFlag { get; set; }

        /// <summary>
        /// 开通会员："1"开通
        /// </summary>
        public string MemberFlag { get; set; }

        /// <summary>
        /// 开通库存："1"开通
        /// </summary>
        public string StockFlag { get; set; }

        /// <summary>
        /// 开通销售报表："1"开通
        /// </summary>
        public string SaleFlag { get; set; }

        /// <summary>
        /// 开通寄存（预定）："1"开通
        /// </summary>
        public string ReserveFlag { get; set; }
    }
}
