/*
 * Defines the abstract header shared by wholesale tickets: id, number and tenant; customer, store,
 * warehouse and route, each as an id plus a code or name; and salesman, description, status and
 * print count. It also records who set, confirmed, created and last modified the ticket, and when.
 * WholesaleOrderVModel and WholesaleReturnVModel derive from it. The two full models copy its
 * storeId and warehouseId into every product line they build.
 */
using System;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale
{
    public abstract class BaseWholesaleTicketVModel
    {
        public long id { get; set; }

        public string tenantId { get; set; }

        public string sourceSign { get; set; }

        public string no { get; set; }

        public long customerId { get; set; }

        public string customerNo { get; set; }

        public long storeId { get; set; }

        public string storeNo { get; set; }

        public long warehouseId { get; set; }

        public string warehouseNo { get; set; }

        public long routeId { get; set; }

        public string routeName { get; set; }

        public string salesman { get; set; }

        public string description { get; set; }

        public int status { get; set; }

        public int printNum { get; set; }

        public string setMan { get; set; }

        /// <summary>
        /// DateTime is a non-nullable value type, so any date left unset stays DateTime.MinValue.
        /// </summary>
        public DateTime setDate { get; set; }

        public string confirmUser { get; set; }

        public DateTime confirmDate { get; set; }

        public string createUser { get; set; }

        public DateTime createDate { get; set; }

        public string modifyUser { get; set; }

        public DateTime modifyDate { get; set; }
    }
}
