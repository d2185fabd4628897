// Stand-in for the backend that can't be had: the calls of the POS settings: the settings backups of the POS
// (local.setting.upload, local.setting.query, local.setting.query.insingle, local.setting.delete, kept in memory),
// the log files a POS uploads (android.logData.upload, kept under <data>/pos/files/logs/<store>/<posNo>/), the products
// ranked by sale amount from the uploaded sales orders (assistant.product.saleamount.sort) and the password change
// (worker.newpwd).
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using Newtonsoft.Json.Linq;

namespace StandIn.Server.Pos.Handlers
{
    public static class PosSettingHandlers
    {
        public static void Register(PosBackend backend)
        {
            var baks = new List<BakPosLocalSettingResponse>();
            backend.Register("local.setting.upload", call => UploadSetting(call, baks));
            backend.Register("local.setting.query", call => QuerySettings(call, baks));
            backend.Register("local.setting.query.insingle", call => Bak(call, baks));
            backend.Register("local.setting.delete", call => baks.Remove(Bak(call, baks)));
            backend.Register("android.logData.upload", UploadLog);
            backend.Register("assistant.product.saleamount.sort", SaleAmountSort);
            backend.Register("worker.newpwd", NewPassword);
        }

        /// <summary>
        /// 上传设置备份 {Data, Tag, StoreId, PosNo}
        /// </summary>
        private static object UploadSetting(PosCall call, List<BakPosLocalSettingResponse> baks)
        {
            if (string.IsNullOrEmpty(call.Str("Data")) || string.IsNullOrWhiteSpace(call.Str("Tag")))
            {
                throw new PosApiException("备份名称或内容为空");
            }
            var storeId = call.StoreId;
            baks.Add(new BakPosLocalSettingResponse
            {
                Id = long.Parse(call.Data.NewId()),
                StoreId = storeId,
                StoreName = call.Data.Store(storeId)?.Name,
                PosNo = call.Str("PosNo") ?? call.Terminal.posNo,
                Tag = call.Str("Tag"),
                Data = call.Str("Data"),
                CreateDate = DateTime.Now,
            });
            return null;
        }

        /// <summary>
        /// 备份列表 {StoreId, PosNo}：空的条件不筛选，新的在前，不带内容
        /// </summary>
        private static object QuerySettings(PosCall call, List<BakPosLocalSettingResponse> baks)
        {
            var storeId = call.Str("StoreId");
            var posNo = call.Str("PosNo");
            return baks.Where(o => (string.IsNullOrEmpty(storeId) || o.StoreId == storeId) && (string.IsNullOrEmpty(posNo) || o.PosNo == posNo))
                .OrderByDescending(o => o.Id)
                .Select(o => new BakPosLocalSettingResponse { Id = o.Id, StoreId = o.StoreId, StoreName = o.StoreName, PosNo = o.PosNo, Tag = o.Tag, CreateDate = o.CreateDate })
                .ToList();
        }

        /// <summary>
        /// 一条备份（含内容）{PosLocalSettingBakId}
        /// </summary>
        private static BakPosLocalSettingResponse Bak(PosCall call, List<BakPosLocalSettingResponse> baks)
        {
            var id = call.Str("PosLocalSettingBakId");
            return baks.FirstOrDefault(o => o.Id.ToString() == id) ?? throw new PosApiException("备份不存在");
        }

        /// <summary>
        /// 上传日志文件 {PosNo, StoreNo, FileName, LogData}：按门店与收银机存到数据目录下（同名覆盖），答复保存的位置
        /// </summary>
        private static object UploadLog(PosCall call)
        {
            var fileName = Path.GetFileName(call.Str("FileName") ?? string.Empty);
            if (string.IsNullOrEmpty(fileName))
            {
                throw new PosApiException("日志文件名为空");
            }
            var dir = Path.Combine(call.Backend.FilesDir, "logs", call.Data.Store(call.Terminal.storeId)?.Code ?? call.Terminal.storeId, call.Terminal.posNo);
            Directory.CreateDirectory(dir);
            var path = Path.Combine(dir, fileName);
            File.WriteAllText(path, call.Str("LogData") ?? string.Empty);
            return Path.GetRelativePath(call.Backend.DataDir, path);
        }

        /// <summary>
        /// 商品销售额排行 {StoreId, StartDate, EndDate, PageNumber, PageSize}：本门店完成时间在时间段内的已上传订单，按商品汇总明细的应收与数量
        /// </summary>
        private static object SaleAmountSort(PosCall call)
        {
            var start = DateTime.TryParse(call.Str("StartDate"), out var s) ? s : DateTime.MinValue;
            var end = DateTime.TryParse(call.Str("EndDate"), out var e) ? e : DateTime.MaxValue;
            var storeId = call.StoreId;
            var pageSize = Math.Max(call.Int("PageSize", 30), 1);
            var items = call.Data.Orders.Values
                .Where(o => o.StoreId == storeId && o.Body is JObject order
                    && DateTime.TryParse(order.Value<string>("finishDate"), out var finish) && finish >= start && finish <= end)
                .SelectMany(o => o.Body["items"] as JArray ?? [])
                .OfType<JObject>();
            return new AutoHotSellingResponse
            {
                ListData = items.GroupBy(o => o.Value<string>("productId"))
                    .Select(g => new AutoHotSellingProduct
                    {
                        ProductId = g.Key,
                        ProductName = g.First().Value<string>("productName"),
                        SaleQuantity = g.Sum(o => o.Value<decimal?>("quantity") ?? 0),
                        SaleAmount = g.Sum(o => o.Value<decimal?>("receivableAmount") ?? 0),
                    })
                    .OrderByDescending(o => o.SaleAmount)
                    .Skip((Math.Max(call.Int("PageNumber", 1), 1) - 1) * pageSize)
                    .Take(pageSize)
                    .ToList(),
            };
        }

        /// <summary>
        /// 修改密码 {StoreId, Worker(工号), OldPwd, NewPwd}：原密码对时改为新密码，答复员工
        /// </summary>
        private static object NewPassword(PosCall call)
        {
            var worker = call.Data.workers.FirstOrDefault(o => o.DeleteFlag == 0 && o.No == call.Str("Worker")) ?? throw new PosApiException("员工不存在");
            if (worker.Password != call.Str("OldPwd"))
            {
                throw new PosApiException("原密码错误");
            }
            if (string.IsNullOrEmpty(call.Str("NewPwd")))
            {
                throw new PosApiException("新密码不能为空");
            }
            worker.Password = call.Str("NewPwd");
            return worker.ToWorker();
        }
    }
}
