/*
 * Wholesale sell header extended with customer name, contact, mobile, address and warehouse name
 * for display.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale
{
    public class WholesaleSellExtendVModel : WholesaleSellVModel
    {
        public string customerName { get; set; }
        public string contact {  get; set; }
        public string mobile { get; set; }

        public string warehouseName {  get; set; }
        public string customerAddress { get; set; }

    }
}
