/*
 * Holds one product brand record as plain properties, including a return rate and storage details.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData
{
    public class ProductBrandVModel
    {
        public long id { get; set; }
        public string tenantId { get; set; }
        public string name { get; set; }
        public string brandNo { get; set; }
        /// <summary>
        /// returnRate is a decimal with no range check.
        /// </summary>
        public decimal returnRate { get; set; }
        /// <summary>
        /// storageType is stored beside storageAddress, and nothing here checks the address against
        /// the type.
        /// </summary>
        public int storageType { get; set; }
        public string storageAddress { get; set; }
        public int orderNo { get; set; }
        public int deleteFlag { get; set; }
        public string description { get; set; }
        public string ext1 { get; set; }
        public string ext2 { get; set; }
        public string ext3 { get; set; }
        public string createUser { get; set; }
        public DateTime createDate { get; set; }
        public string modifyUser { get; set; }
        public DateTime modifyDate { get; set; }
    }
}
