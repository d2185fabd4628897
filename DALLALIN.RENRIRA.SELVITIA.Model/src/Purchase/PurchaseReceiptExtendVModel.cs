/*
 * Purchase receipt header extended with supplier and warehouse names for display.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase
{
    public class PurchaseReceiptExtendVModel : PurchaseReceiptVModel
    {
        public string supplierName { get; set; }
        public string warehouseName { get; set; }
    }
}
