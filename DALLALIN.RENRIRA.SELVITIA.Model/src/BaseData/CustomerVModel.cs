/*
 * Holds one customer record, covering area, route, level, credit, contact and payment settings, as
 * plain settable properties with no validation or computed values.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData
{
    public class CustomerVModel
    {
        public long id { get; set; }
        public string tenantId { get; set; }
        public long areaId { get; set; }
        public string areaPath { get; set; }
        public long routeId { get; set; }
        public long levelId { get; set; }
        public string code { get; set; }
        public string name { get; set; }
        public string storageAddress { get; set; }
        public string rem { get; set; }
        public string account { get; set; }
        public string payPwd { get; set; }
        public long dealOrganize { get; set; }
        public int dealType { get; set; }
        public int payperiod { get; set; }
        public int mouthPayDate { get; set; }
        /// <summary>
        /// creditline, usedCreditline, validCreditline and freezeCreditline are set independently.
        /// Nothing here derives validCreditline from the others, so a caller must keep them
        /// consistent.
        /// </summary>
        public decimal creditline { get; set; }
        public decimal usedCreditline { get; set; }
        public decimal validCreditline { get; set; }
        public decimal freezeCreditline { get; set; }
        public string contact { get; set; }
        public string address { get; set; }
        public string bankName { get; set; }
        public string tel { get; set; }
        public string mobile { get; set; }
        public string fax { get; set; }
        public string postCode { get; set; }
        public string email { get; set; }
        public string taxNo { get; set; }
        public string businessNo { get; set; }
        public int companyType { get; set; }
        /// <summary>
        /// freezeAmount and freezeBusiness are ints, unlike the decimal freeze fields, and look
        /// like switches rather than amounts.
        /// </summary>
        public int freezeAmount { get; set; }
        public int freezeBusiness { get; set; }
        public decimal prePayAmount { get; set; }
        public decimal freezePreAmount { get; set; }
        public long workerId { get; set; }
        public string workerNo { get; set; }
        /// <summary>
        /// firstTime and lastTime are non-nullable, so an unset value stays DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime firstTime { get; set; }
        public DateTime lastTime { get; set; }
        public decimal totalAmount { get; set; }
        public decimal unpaidAmount { get; set; }
        public string description { get; set; }
        public string createUser { get; set; }
        public DateTime createDate { get; set; }
        public string modifyUser { get; set; }
        public DateTime modifyDate { get; set; }
    }
}
