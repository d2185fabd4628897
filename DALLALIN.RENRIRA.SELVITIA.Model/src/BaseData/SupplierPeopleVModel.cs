/*
 * Holds one supplier contact person as plain properties, linked to a supplier by supplierId.
 */
using System;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData
{
    public class SupplierPeopleVModel
    {
        public long id { get; set; }
        public string tenantId { get; set; }
        /// <summary>
        /// supplierId is a long like SupplierVModel.id, but nothing here checks that the supplier
        /// exists.
        /// </summary>
        public long supplierId { get; set; }
        public string name { get; set; }
        public string mobile { get; set; }
        public string openid { get; set; }
        public int status { get; set; }
        public int sex { get; set; }
        /// <summary>
        /// birthday is non-nullable, so an unset value stays DateTime.MinValue.
        /// </summary>
        public DateTime birthday { get; set; }
        public int managerFlag { get; set; }
        public string ext1 { get; set; }
        public string ext2 { get; set; }
        public string ext3 { get; set; }
        public string createUser { get; set; }
        public DateTime createDate { get; set; }
        public string modifyUser { get; set; }
        public DateTime modifyDate { get; set; }
    }
}
