/*
 * Pairs a purchase receipt header with its detail lines; details starts as an empty list, ticket
 * as null.
 */
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase
{
    public class PurchaseReceiptFullVModel
    {
        public PurchaseReceiptExtendVModel ticket {  get; set; }
        public List<PurchaseReceiptDetailExtendVModel> details { get; set; } = new List<PurchaseReceiptDetailExtendVModel>();

    }
}
