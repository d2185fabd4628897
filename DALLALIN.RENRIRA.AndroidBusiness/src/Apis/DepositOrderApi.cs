/*
 * Calls the deposit endpoints: paged queries of deposit orders, take records, remaining quantities
 * and cross-store pickups, plus uploading a deposit order and a pickup against one. Each method
 * builds an anonymous request, mostly tagged with the current store from BusinessConsts.StoreId,
 * and passes it with a service name to the inherited Post. Paged queries return
 * BasePagerResponseData, except DepositOrderInfo, which unwraps only its list. The report queries
 * dereference BusinessConsts.Worker, so a worker must be logged in before they run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;

namespace DALLALIN.RENRIRA.AndroidBusiness.Apis;

/// <summary>
/// 寄存销售
/// </summary>
public class DepositOrderApi : BaseApi
{
    /// <summary>
    /// 门店管理：寄存购买单明细
    /// </summary>
    /// <param name="depositNo"></param>
    /// <param name="tradeNo"></param>
    /// <param name="mobile"></param>
    /// <param name="cardNo"></param>
    /// <param name="pageNumber"></param>
    /// <param name="pageSize"></param>
    /// <returns></returns>
    public async Task<List<DepositOrderItem>> DepositOrderInfo(string depositNo, string tradeNo, string mobile, string cardNo, string cardfaceNo, int pageNumber, int pageSize)
    {
        var request = new
        {
            StoreId = BusinessConsts.StoreId,
            DepositNo = depositNo,
            Mobile = mobile,
            CardNo = cardNo,
            CardfaceNo = cardfaceNo,
            PageNumber = pageNumber,
            PageSize = pageSize,
            TradeNo = tradeNo
        };
        // Only ListData is returned, so any paging totals in the response are dropped. A null
        // response would throw here.
        var rsp = await Post<BasePagerResponseData<DepositOrderItem>>(
            "deposit.product.detail", request);
        return rsp.ListData;
    }

    /// <summary>
    /// 门店管理：寄存购买记录
    /// </summary>
    /// <returns></returns>
    public Task<BasePagerResponseData<DepositOrder>> DepositOrderList(string depositNo, string tradeNo, string mobile, string cardNo, string cardfaceNo, int pageNumber, int pageSize)
    {
        // IsSort is fixed at 1, whereas the detail query sends no sort flag.
        var request = new
        {
            StoreId = BusinessConsts.StoreId,
            DepositNo = depositNo,
            Mobile = mobile,
            CardNo = cardNo,
            CardfaceNo = cardfaceNo,
            TradeNo = tradeNo,
            IsSort = 1,
            PageNumber = pageNumber,
            PageSize = pageSize
        };
        return Post<BasePagerResponseData<DepositOrder>>(
            "deposit.product.list", request);
    }

    /// <summary>
    /// 寄存领取记录
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    public Task<BasePagerResponseData<DepositRecordInfo>> DepositRecordRpt(DepositRecordParam param)
    {
        // StoreId is the current store and QueryStoreId is the store chosen in the filter, so the
        // two may differ.
        var request = new
        {
            StoreId = BusinessConsts.StoreId,
            QueryStoreId = param.StoreId,
            WorkerId = BusinessConsts.Worker.Id,
            param.StartTime,
            param.EndTime,
            param.PageNumber,
            param.PageSize,
            param.Mobile,
            param.StoreAreaId,
            param.TradeNo,
            param.WorkerNo,
            param.DepositType
        };
        return Post<BasePagerResponseData<DepositRecordInfo>>(
            "deposit.record.rpt", request);
    }

    /// <summary>
    /// 寄存领取记录
    /// </summary>
    /// <returns></returns>
    public Task<BasePagerResponseData<DepositTakeInfo>> DepositTakeHistory(string storeId, string takeNo, string depositNo, string workerNo, string phone, string productNo, string name, string startTime, string endTime, int pageNumber, int pageSize)
    {

        // storeId is taken from the caller rather than from BusinessConsts, while WorkerId still
        // comes from the logged-in worker.
        var request = new
        {
            StoreId = storeId,
            WorkerId = BusinessConsts.Worker.Id,
            StartTime = startTime,
            WorkerNo = workerNo,
            EndTime = endTime,
            PageNumber = pageNumber,
            PageSize = pageSize,
            TakeNo = takeNo,
            DepositNo = depositNo,
            ProductNo = productNo,
            Name = name,
            Phone = phone
        };

        return Post<BasePagerResponseData<DepositTakeInfo>>(
            "pick.record.rpt", request);
    }

    /// <summary>
    /// 寄存余量
    /// </summary>
    /// <returns></returns>
    public Task<BasePagerResponseData<DepositProductInfo>> DepositProductQty(string storeId, string categoryId, string brandId, string productNo, string productName, string subNo, string startTime, string endTime, int pageNumber, int pageSize)
    {
        // DepositProductQty and DepositProductSum build identical requests and differ only in the
        // service name.
        var request = new
        {
            StoreId = storeId,
            WorkerId = BusinessConsts.Worker.Id,
            StartTime = startTime,
            EndTime = endTime,
            PageNumber = pageNumber,
            PageSize = pageSize,
            CategoryId = categoryId,
            BrandId = brandId,
            ProductNo = productNo,
            ProductName = productName,
            SubNo = subNo
        };

        return Post<BasePagerResponseData<DepositProductInfo>>(
            "product.residue.rpt", request);
    }

    /// <summary>
    /// 寄存余量
    /// </summary>
    /// <returns></returns>
    public Task<BasePagerResponseData<DepositProductInfo>> DepositProductSum(string storeId, string categoryId, string brandId, string productNo, string productName, string subNo, string startTime, string endTime, int pageNumber, int pageSize)
    {
        var request = new
        {
            StoreId = storeId,
            WorkerId = BusinessConsts.Worker.Id,
            StartTime = startTime,
            EndTime = endTime,
            PageNumber = pageNumber,
            PageSize = pageSize,
            CategoryId = categoryId,
            BrandId = brandId,
            ProductNo = productNo,
            ProductName = productName,
            SubNo = subNo
        };

        return Post<BasePagerResponseData<DepositProductInfo>>(
            "item.sum.rpt", request);
    }

    /// <summary>
    /// 跨店取寄存单：跨店取单记录
    /// </summary>
    /// <param name="crossPickParam"></param>
    /// <returns></returns>
    public Task<BasePagerResponseData<CrossPickList>> CrossPickRptQuery(CrossPickParam crossPickParam)
    {
        // Both store fields come from the filter (DStoreId, PStoreId), and StoreId adds the
        // current store. TabSign is passed through unchanged.
        var request = new
        {
            crossPickParam.PageSize,
            WorkerId = BusinessConsts.Worker.Id,
            crossPickParam.PageNumber,
            crossPickParam.DStoreId,
            crossPickParam.PStoreId,
            crossPickParam.EndTime,
            crossPickParam.StartTime,
            crossPickParam.Mobile,
            crossPickParam.TradeNo,
            StoreId = BusinessConsts.StoreId,
            crossPickParam.TabSign
        };
        // 总部端调用总部接口查询门店取单记录
        var recordUrl = BusinessConsts.StoreNo == "0000" ? "headquarters.cross.pick.rpt" : "store.cross.pick.rpt";

        // Example: StoreNo "0000" selects headquarters.cross.pick.rpt, and any other value, such
        // as "0012", selects store.cross.pick.rpt.
        return Post<BasePagerResponseData<CrossPickList>>(recordUrl, request);

    }

    /// <summary>
    /// 寄存单领取
    /// </summary>
    /// <param name="order"></param>
    /// <returns></returns>
    public Task<Dictionary<string, object>> DepositOrderReceive(DepositOrder order)
    {
        // Store fields come from the current store, not from the order, and WithPhoneNo is sent
        // empty. Items keeps only lines with a non-blank SpecId; the filter runs lazily when the
        // items are enumerated, and a null Items list makes Where throw ArgumentNullException
        // here.
        var data = new
        {
            WithPhoneNo = "",
            order.OrderId,
            order.TradeNo,
            order.OrderNo,
            order.PickNo,
            order.SetDate,
            StoreId = BusinessConsts.StoreId,
            StoreNo = BusinessConsts.StoreNo,
            StoreName = BusinessConsts.StoreName,
            order.MemberId,
            order.MemberName,
            order.Mobile,
            order.CardNo,
            order.CardfaceNo,
            order.WorkerId,
            order.WorkerNo,
            order.WorkerName,
            Items = order.Items.Where(x => !string.IsNullOrWhiteSpace(x.SpecId))
        };
        return Post<Dictionary<string, object>>("upload.business.pick", data);
    }

    /// <summary>
    /// 寄存购买单上传
    /// </summary>
    /// <param name="order"></param>
    /// <returns></returns>
    public Task<Dictionary<string, string>> Upload(DepositOrder order)
    {
        // Unlike DepositOrderReceive, the store fields come from the order itself and every item
        // is sent unfiltered. The local record's Id travels as BakId, and the three payment fields
        // go out as empty strings.
        var data = new
        {
            BakId = order.Id,
            order.OrderId,
            order.TradeNo,
            order.StoreId,
            order.StoreNo,
            order.StoreName,
            order.OrderNo,
            order.SetDate,
            order.WorkerId,
            order.WorkerNo,
            order.WorkerName,
            order.MemberId,
            order.MemberName,
            order.Mobile,
            order.CardNo,
            order.CardfaceNo,
            BalancePayAmount = "",
            PayMode = "",
            PayAmount = "",
            Items = order.Items
        };
        return Post<Dictionary<string, string>>("upload.business.deposit", data);
    }
}
