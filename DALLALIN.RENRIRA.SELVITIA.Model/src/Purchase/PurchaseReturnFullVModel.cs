/*
 * Pairs a purchase return header with its detail lines; details starts empty rather than null.
 */
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase
{
    public class PurchaseReturnFullVModel
    {
        public PurchaseReturnExtendVModel ticket {  get; set; }
        public List<PurchaseReturnDetailExtendVModel> details { get; set; }=new List<PurchaseReturnDetailExtendVModel>();

    }
}
