/*
 * Carries a full online payment record: store, business type and raw parameters, error text,
 * merchant, batch and trade numbers, order status, pay mode, amount and audit fields. It has every
 * field of OnlinePaySimpleVModel and more. Here busType is a plain int rather than the PayBusType
 * enum.
 */
using System;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.OnlinePay
{
    public class OnlinePayVModel
    {
        /// <summary>
        /// The constructor is empty, so numbers start at 0, strings at null and dates at
        /// DateTime.MinValue until set.
        /// </summary>
        public OnlinePayVModel()
        {
        }

        public long id { get; set; }

        public string sourceSign { get; set; }

        public long storeId { get; set; }

        public string storeNo { get; set; }

        public string storeName { get; set; }

        public int busType { get; set; }

        public string busParam { get; set; }

        public int busStatus { get; set; }

        public string busErrMsg { get; set; }

        public string lorratecMerchantCode { get; set; }

        public string batchId { get; set; }

        public string payTradeNo { get; set; }

        public string thirdTradeNo { get; set; }

        public string authCode { get; set; }

        public string payBody { get; set; }

        public int orderStatus { get; set; }

        public string payModeNo { get; set; }

        public string payModeName { get; set; }

        public DateTime payTime { get; set; }

        public decimal payAmount { get; set; }

        public DateTime createDate { get; set; }

        public string createUser { get; set; }

        public string modifyUser { get; set; }

        public DateTime modifyDate { get; set; }
    }
}
