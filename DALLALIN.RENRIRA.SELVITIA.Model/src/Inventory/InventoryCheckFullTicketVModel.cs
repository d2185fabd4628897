/*
 * Bundles an extended check application, its check ticket and the checked product rows into one
 * object.
 */
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory
{
    /// <summary>
    /// checkDetails rows are loose key/value dictionaries, not typed detail objects, and the list
    /// starts null.
    /// </summary>
    public class InventoryCheckFullTicketVModel
    {
        /// <summary>
        /// 库存盘点申请单
        /// </summary>
        public InventoryCheckApplyExtendVModel applyTicket { get; set; }
        /// <summary>
        /// 库存盘点单
        /// </summary>
        public InventoryCheckVModel checkTicket { get; set; }
        /// <summary>
        /// 盘点商品集合
        /// </summary>
        public List<Dictionary<string, object>> checkDetails { get; set; }
    }
}
