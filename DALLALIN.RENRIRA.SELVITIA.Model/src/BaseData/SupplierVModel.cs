/*
 * Holds one supplier record as plain properties: purchase and settlement terms, contacts, bank and
 * tax details, freeze switches, licence images and prepaid amount.
 */
using System;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData
{
    public class SupplierVModel
    {
        public long id { get; set; }
        public string tenantId { get; set; }
        public string no { get; set; }
        public string name { get; set; }
        public string rem { get; set; }
        /// <summary>
        /// purchaseCycle, dealCycle and dealDate are ints, and no range is enforced here.
        /// </summary>
        public int purchaseCycle { get; set; }
        public string managerType { get; set; }
        public long dealOrganize { get; set; }
        public int defaultPrice { get; set; }
        public int dealType { get; set; }
        public int dealCycle { get; set; }
        public int dealDate { get; set; }
        /// <summary>
        /// costRate and minAmount are decimals with no range check.
        /// </summary>
        public decimal costRate { get; set; }
        public decimal minAmount { get; set; }
        /// <summary>
        /// purchaseUserId and purchaseUserNo are set separately, so nothing keeps them matching.
        /// </summary>
        public long purchaseUserId { get; set; }
        public string purchaseUserNo { get; set; }
        public string contacts { get; set; }
        public string mobile { get; set; }
        public string openid { get; set; }
        public string tel { get; set; }
        public string address { get; set; }
        public string fax { get; set; }
        public string postcode { get; set; }
        public string email { get; set; }
        public string bankName { get; set; }
        public string bankCardNo { get; set; }
        public string taxId { get; set; }
        public int companyType { get; set; }
        /// <summary>
        /// frozenMoney and frozenBusiness are ints, and look like switches rather than amounts.
        /// </summary>
        public int frozenMoney { get; set; }
        public int frozenBusiness { get; set; }
        /// <summary>
        /// busStorageType goes with businessPic and licStorageType with licensePic, each pair
        /// stored as given.
        /// </summary>
        public int busStorageType { get; set; }
        public string businessPic { get; set; }
        public int licStorageType { get; set; }
        public string licensePic { get; set; }
        public decimal prePayAmount { get; set; }
        public int orderNo { get; set; }
        public string ext1 { get; set; }
        public string ext2 { get; set; }
        public string ext3 { get; set; }
        public string createUser { get; set; }
        public DateTime createDate { get; set; }
        public string modifyUser { get; set; }
        public DateTime modifyDate { get; set; }
    }
}
