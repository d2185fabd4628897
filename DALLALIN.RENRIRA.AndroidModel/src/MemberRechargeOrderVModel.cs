/*
 * Flat record of one member-card recharge. It has lowercase property names and no serialization
 * attributes, so a name-based serializer sees the names exactly as written.
 */
namespace DALLALIN.RENRIRA.AndroidModel.VModels
{
	public class MemberRechargeOrderVModel
    {
        public string groupNo { get; set; }
		public string tradeNo { get; set; }
        public string voucherNo { get; set; }
        /// <summary>
        /// The amounts use decimal to keep money values exact. finishDate is plain text, and
        /// nothing here parses it.
        /// </summary>
        public decimal aftAmount { get; set; }
        public decimal chargeAmount { get; set; }
        public string finishDate { get; set; }
        public string storeNo { get; set; }
        public string memberName { get; set; }
        public string cardNo { get; set; }
        public string cardFaceNo { get; set; }
        public string mobile { get;set; }
        public decimal totalChargeAmount { get; set; }
        public decimal actualAmount { get; set; }
        public decimal giftAmount { get; set; }
        public string payTypeName { get; set; }
        public string workerName { get; set; }
        public string salesName { get; set;}
        public string description { get; set; }
    }
}
