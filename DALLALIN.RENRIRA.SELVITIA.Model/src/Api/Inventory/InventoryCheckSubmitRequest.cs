using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory;

/// <summary>
/// 提交盘点的请求参数
/// </summary>
public class InventoryCheckSubmitRequest
{
    /// <summary>
    /// source sign
    /// </summary>
    public string sourceSign { get; set; }

    /// <summary>
    /// 盘点单编号
    /// </summary>
    public long checkId { get; set; }

    /// <summary>
    /// 盘点单编号
    /// </summary>
    public long invId { get; set; }

    /// <summary>
    /// 盘点单编号
    /// </summary>
    public long ticketId { get; set; }

    /// <summary>
    /// 经手人
    /// </summary>
    public string setMan { get; set; }

    /// <summary>
    /// 备注
    /// </summary>
    public string description { get; set; }

    /// <summary>
    /// 明细
    /// </summary>
    public List<InventoryCheckDetailVModel> detailList { get; set; } =
        new List<InventoryCheckDetailVModel>();
}
