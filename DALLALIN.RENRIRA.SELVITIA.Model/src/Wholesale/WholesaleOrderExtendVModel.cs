/*
 * Extends the order header with customer name, contact, mobile and warehouse name for display; the
 * base header carries none of these.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale {
    public class WholesaleOrderExtendVModel : WholesaleOrderVModel {
        /// <summary>
        /// 客户名称
        /// </summary>
        public string customerName { get; set; }
        public string contact { get; set; }
        public string mobile { get; set; }

        public string warehouseName { get; set; }
	}
}
