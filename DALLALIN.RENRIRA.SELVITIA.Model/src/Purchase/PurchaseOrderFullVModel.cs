/*
 * Pairs one purchase order header with its lines; details starts empty, not null, while ticket
 * starts null.
 */
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase
{
    public class PurchaseOrderFullVModel
    {
        public PurchaseOrderExtendVModel ticket {  get; set; }
        public List<PurchaseOrderDetailExtendVModel> details { get; set; } = new List<PurchaseOrderDetailExtendVModel>();

    }
}
