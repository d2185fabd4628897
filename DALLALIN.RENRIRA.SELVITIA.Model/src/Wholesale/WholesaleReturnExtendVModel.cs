/*
 * Adds customer name, contact, mobile, customer address and warehouse name to the return header
 * for display.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale
{
    public class WholesaleReturnExtendVModel:WholesaleReturnVModel
    {
        public string customerName { get; set; }
        public string contact { get; set; }
        public string mobile { get; set; }
        public string warehouseName { get; set; }
		//客户地址
		public string customerAddress { get; set; }
	}
}
