/*
 * Pairs a batch number with the stock quantity held under it.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory
{
    public class InventoryQuantityVModel
    {
        public string BatchNo { get; set; }

        public decimal Quantity { get; set; }
    }
}
