/*
 * Holds one worker record as plain properties: login credentials, store link, sales and job rates,
 * discount and gift limits, and login and data-access flags.
 */
using System;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData
{
    public class WorkerVModel
    {
        public long id { get; set; }
        public string tenantId { get; set; }
        public string no { get; set; }
        /// <summary>
        /// pwdType and passwd are stored side by side, and nothing here checks passwd against the
        /// type.
        /// </summary>
        public int pwdType { get; set; }
        public string passwd { get; set; }
        public string name { get; set; }
        public string mobile { get; set; }
        public int sex { get; set; }
        public DateTime birthday { get; set; }
        public string openId { get; set; }
        public int bindingStatus { get; set; }
        public long storeId { get; set; }
        public string type { get; set; }
        /// <summary>
        /// salesRate, jobRate, discount and giftRate are decimals with no range check.
        /// </summary>
        public decimal salesRate { get; set; }
        public string job { get; set; }
        public decimal jobRate { get; set; }
        /// <summary>
        /// superId and storeId are longs; nothing here checks the records they point to.
        /// </summary>
        public long superId { get; set; }
        public decimal discount { get; set; }
        public decimal freeAmount { get; set; }
        public int giftLimit { get; set; }
        public decimal giftRate { get; set; }
        public int status { get; set; }
        public int deleteFlag { get; set; }
        public string memo { get; set; }
        public DateTime lastTime { get; set; }
        /// <summary>
        /// The login and access flags are independent ints, so no flag overrides another in this
        /// class.
        /// </summary>
        public int cloudLoginFlag { get; set; }
        public int posLoginFlag { get; set; }
        public int dataAuthFlag { get; set; }
        public int areaRuleFlag { get; set; }
        public int allPosLoginFlag { get; set; }
        public string ext1 { get; set; }
        public string ext2 { get; set; }
        public string ext3 { get; set; }
        public string createUser { get; set; }
        public DateTime createDate { get; set; }
        public string modifyUser { get; set; }
        public DateTime modifyDate { get; set; }
    
    }
}
