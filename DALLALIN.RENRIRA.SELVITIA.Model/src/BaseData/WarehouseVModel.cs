/*
 * Holds one warehouse record as plain properties, linked to a store by both storeId and storeNo.
 */
using System;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData
{
    public class WarehouseVModel
    {
        public long id { get; set; }
        public string tenantId { get; set; }
        /// <summary>
        /// storeId and storeNo are set separately, so nothing keeps them matching.
        /// </summary>
        public long storeId { get; set; }
        public string storeNo { get; set; }
        public string no { get; set; }
        public string name { get; set; }
        public string contacts { get; set; }
        public string phoneNum { get; set; }
        public string fax { get; set; }
        public string postCode { get; set; }
        public string address { get; set; }
        public string email { get; set; }
        public int status { get; set; }
        public string description { get; set; }
        /// <summary>
        /// lng and lat are decimals here, while StoreVModel keeps them as strings.
        /// </summary>
        public decimal lng { get; set; }
        public decimal lat { get; set; }
        public string createUser { get; set; }
        public DateTime createDate { get; set; }
        public string modifyUser { get; set; }
        public DateTime modifyDate { get; set; }
        public int deleteFlag { get; set; }
    }
}
