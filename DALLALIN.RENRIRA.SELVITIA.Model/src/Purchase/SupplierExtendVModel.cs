/*
 * Groups one supplier record with its people; peoples starts as an empty list, so entries can be
 * added without a null check.
 */
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase
{
    public class SupplierExtendVModel
    {
        public SupplierVModel supplier {  get; set; }
        public List<SupplierPeopleVModel> peoples { get; set; }=new List<SupplierPeopleVModel>();
    }
}
