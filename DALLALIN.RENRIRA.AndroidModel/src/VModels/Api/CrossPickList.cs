namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 跨店取货记录
    /// </summary>
    public class CrossPickList : DepositTakeInfo
    {
        /// <summary>
        /// 寄存门店
        /// </summary>
        public string DepositStoreName { get; set; }
    }
}
