/*
 * Purchase order header extended with supplier and warehouse display names.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase
{
    public class PurchaseOrderExtendVModel : PurchaseOrderVModel
    {

        public string supplierName { get; set; }
        public string warehouseName { get; set; }
    }
}
