namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory
{
    /// <summary>
    /// Pairs a changed row's product id with the reason it was changed.
    /// </summary>
    public class IdAndReasonVModel
    {
        /// <summary>
        /// 修改行的商品标识
        /// </summary>
        public long id { get; set; }

        /// <summary>
        /// 修改原因
        /// </summary>
        public string reason { get; set; }
    }
}
