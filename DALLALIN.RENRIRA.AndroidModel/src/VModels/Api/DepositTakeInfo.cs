namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 寄存取货记录
    /// </summary>
    public class DepositTakeInfo
    {
        /// <summary>
        /// 取货单号
        /// </summary>
        public string TakeNo { get; set; }

        /// <summary>
        /// 寄存单号
        /// </summary>
        public string DepositNo { get; set; }

        /// <summary>
        /// 取货门店
        /// </summary>
        public string StoreName { get; set; }

        /// <summary>
        /// 会员名称
        /// </summary>
        public string MemberName { get; set; }

        /// <summary>
        /// 联系电话
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 商品条码
        /// </summary>
        public string ProductNo { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        public string SpecName { get; set; }

        /// <summary>
        /// 取货数量
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        /// 操作人编码
        /// </summary>
        public string WorkerNo { get; set; }

        /// <summary>
        /// 操作人
        /// </summary>
        public string WorkerName { get; set; }

        /// <summary>
        /// 取货时间
        /// </summary>
        public string TakeTime { get; set; }
    }
}
