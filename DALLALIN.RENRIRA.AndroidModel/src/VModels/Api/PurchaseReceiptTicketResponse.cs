namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 采购收货单
    /// </summary>
    public class PurchaseReceiptTicketResponse
    {
        public string Id { get; set; }

        /// <summary>
        /// 单号
        /// </summary>
        public string No { get; set; }

        /// <summary>
        /// 供应商
        /// </summary>
        public string SupplierName { get; set; }

        /// <summary>
        /// 收货人
        /// </summary>
        public string Operatorby { get; set; }

        /// <summary>
        /// 收货日期
        /// </summary>
        public string ReceiveDate { get; set; }

        /// <summary>
        /// 审核状态：0未审核，1已审核
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 收货金额
        /// </summary>
        public decimal Amount { get; set; }
    }
}
