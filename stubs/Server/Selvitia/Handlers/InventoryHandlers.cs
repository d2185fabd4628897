// Stand-in for the backend that can't be had: the SELVITIA inventory calls (002 InventoryApplyApi,
// InventoryCheckApi, InventoryVarianceApi, QuickInventoryApi). A count batch (apply) scopes a warehouse's
// products by category, brand or supplier; stock counts are submitted against it and give one variance row
// per counted spec (and batch), taken against the stock when the count was submitted; the variance audit
// moves the selected rows' stock by their difference and finishes the batch. A quick count's audit sets the
// counted quantities as the warehouse's stock.
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIn.Server.Selvitia.Handlers
{
    public class InventoryHandlers
    {
        private readonly List<ApplyTicket> _applies = [];
        private readonly List<CheckTicket> _checks = [];
        private readonly List<VarianceRow> _variances = [];
        private readonly List<QuickTicket> _quicks = [];
        private int _seq;

        public static void Register(SelvitiaBackend backend)
        {
            var h = new InventoryHandlers();
            backend.Register("inventory.apply.lists", h.ApplyLists);
            backend.Register("inventory.apply.add", h.ApplyAdd);
            backend.Register("inventory.apply", call => h.Apply(call));
            backend.Register("inventory.apply.extend", call => h.Apply(call));
            backend.Register("inventory.apply.type", h.ApplyType);
            backend.Register("inventory.apply.delete", h.ApplyDelete);
            backend.Register("inventory.check.lists", h.CheckLists);
            backend.Register("inventory.goods.lists", h.GoodsLists);
            backend.Register("get.batch.product.list", BatchProductList);
            backend.Register("inventory.check.submit", h.CheckSubmit);
            backend.Register("inventory.check.detail", h.CheckDetail);
            backend.Register("inventory.check.delete", h.CheckDelete);
            backend.Register("inventory.variance.detail", h.VarianceDetail);
            backend.Register("inventory.variance.total", h.VarianceTotal);
            backend.Register("inventory.variance.selectornot", h.VarianceSelect);
            backend.Register("inventory.variance.selectallornot", h.VarianceSelectAll);
            backend.Register("inventory.variance.audit", h.VarianceAudit);
            backend.Register("quick.inventory.lists", h.QuickLists);
            backend.Register("quick.inventory.product.query", QuickProductQuery);
            backend.Register("quick.inventory.submit", h.QuickSubmit);
            backend.Register("quick.inventory.get", h.QuickGet);
            backend.Register("quick.inventory.audit", h.QuickAudit);
            backend.Register("quick.inventory.delete", h.QuickDelete);
        }

        #region 通用

        private static PageData<T> Page<T>(IEnumerable<T> rows, BasePageRequest req)
        {
            var all = rows.ToList();
            var size = req.pageSize > 0 ? req.pageSize : 15;
            var number = Math.Max(1, req.pageNumber);
            return new PageData<T>
            {
                pageNumber = number,
                pageSize = size,
                totalCount = all.Count,
                pageCount = (all.Count + size - 1) / size,
                list = all.Skip((number - 1) * size).Take(size).ToList(),
            };
        }

        /// <summary>
        /// The request's date window; a bound left empty (1900-01-01 or unset) does not filter.
        /// </summary>
        private static bool InWindow(DateTime date, BasePageRequest req) =>
            (req.startTime.Year <= 1900 || date >= req.startTime) && (req.endTime.Year <= 1900 || date <= req.endTime);

        /// <summary>
        /// The ticket filters of a count list: status (or statuses), scope, store, warehouse and date window.
        /// </summary>
        private static bool Matches(InventoryListRequest req, int status, int type, long storeId, long warehouseId, DateTime setDate) =>
            (req.status < 0 || status == req.status)
            && (req.statuses == null || req.statuses.Count == 0 || req.statuses.Contains(status))
            && (req.type <= 0 || type == req.type)
            && (req.storeId == 0 || storeId == req.storeId)
            && (req.warehouseId == 0 || warehouseId == req.warehouseId)
            && InWindow(setDate, req);

        private static bool Has(string value, string keyword) =>
            value != null && value.Contains(keyword.Trim(), StringComparison.OrdinalIgnoreCase);

        private string NewNo(string prefix) => $"{prefix}{DateTime.Now:yyyyMMdd}{++_seq:D4}";

        private static string WorkerName(ApiCall call)
        {
            var worker = call.Data.Worker(call.NeedSession().WorkerId);
            return worker?.name ?? worker?.no;
        }

        private static JObject Row(ApiCall call, object model) => JObject.FromObject(model, JsonSerializer.Create(call.Backend.JsonSettings));

        private static WarehouseVModel Warehouse(ApiCall call, long id) =>
            call.Data.warehouses.FirstOrDefault(o => o.id == id && o.deleteFlag == 0) ?? throw new ApiException("请选择仓库");

        #endregion

        #region 商品与库存

        private static IEnumerable<(SeedProduct product, SeedSpec spec)> Specs(SelvitiaData data) =>
            data.products.Where(o => o.status == 1 && o.stockFlag == 1).SelectMany(p => p.specs.Select(s => (p, s)));

        private static (SeedProduct product, SeedSpec spec) Spec(SelvitiaData data, long specId)
        {
            var found = data.products.SelectMany(p => p.specs.Select(s => (p, s))).FirstOrDefault(o => o.s.id == specId);
            return found.p == null ? throw new ApiException("商品不存在") : found;
        }

        /// <summary>
        /// Whether the product's category is <paramref name="categoryId"/> or lies under it.
        /// </summary>
        private static bool InCategory(SelvitiaData data, SeedProduct product, long categoryId)
        {
            var path = data.categories.FirstOrDefault(o => o.id == product.categoryId)?.path ?? product.categoryId.ToString();
            return path.Split(',', StringSplitOptions.RemoveEmptyEntries).Contains(categoryId.ToString());
        }

        private static bool Matches((SeedProduct product, SeedSpec spec) o, string keyword) =>
            string.IsNullOrWhiteSpace(keyword) || Has(o.product.no, keyword) || Has(o.product.name, keyword) || Has(o.spec.subNo, keyword) || Has(o.spec.specName, keyword);

        /// <summary>
        /// The stock of a spec in a warehouse: of one batch when <paramref name="batchNo"/> is given, else of all.
        /// </summary>
        private static decimal Stock(SelvitiaData data, long warehouseId, long specId, string batchNo = null) =>
            data.stocks.Where(o => o.warehouseId == warehouseId && o.specId == specId && (batchNo == null || (o.batchNo ?? string.Empty) == batchNo)).Sum(o => o.quantity);

        private static void AddStock(SelvitiaData data, long warehouseId, long specId, string batchNo, decimal quantity)
        {
            batchNo ??= string.Empty;
            var row = data.stocks.FirstOrDefault(o => o.warehouseId == warehouseId && o.specId == specId && (o.batchNo ?? string.Empty) == batchNo);
            if (row == null)
            {
                row = new SeedStock { warehouseId = warehouseId, specId = specId, batchNo = batchNo, productionDate = DateTime.Today };
                data.stocks.Add(row);
            }
            row.quantity += quantity;
        }

        /// <summary>
        /// The batch a counted line moves: its own for a product kept in batches, none for the others.
        /// </summary>
        private static string BatchOf(SeedProduct product, string batchNo)
        {
            if (product.batchStockFlag != 1)
            {
                return string.Empty;
            }
            return string.IsNullOrEmpty(batchNo) ? throw new ApiException($"请选择批次号：{product.name}") : batchNo;
        }

        private static JObject ProductRow((SeedProduct product, SeedSpec spec) o, long warehouseId, SelvitiaData data) => new()
        {
            ["productId"] = o.product.id,
            ["productNo"] = o.product.no,
            ["productName"] = o.product.name,
            ["subNo"] = o.spec.subNo,
            ["specId"] = o.spec.id,
            ["specName"] = o.spec.specName,
            ["unitId"] = o.product.unitId,
            ["unitName"] = o.product.unitName,
            ["batchStockFlag"] = o.product.batchStockFlag,
            ["salePrice"] = o.spec.salePrice,
            ["purPrice"] = o.spec.purPrice,
            ["storageAddress"] = o.product.storageAddress,
            ["warehouseId"] = warehouseId,
            ["stockQuantity"] = Stock(data, warehouseId, o.spec.id),
        };

        /// <summary>
        /// 批次库存：isZero 为 1 时去掉数量为零的批次
        /// </summary>
        private static object BatchProductList(ApiCall call)
        {
            var req = call.Body<BatchProductQueryRequest>();
            var rows = call.Data.stocks.Where(o => !string.IsNullOrEmpty(o.batchNo)
                && (req.warehouseId == 0 || o.warehouseId == req.warehouseId)
                && (req.specId == 0 || o.specId == req.specId)
                && (string.IsNullOrEmpty(req.batchNo) || o.batchNo == req.batchNo)
                && (string.IsNullOrWhiteSpace(req.keyword) || Has(o.batchNo, req.keyword))
                && (req.isZero != 1 || o.quantity != 0))
                .OrderBy(o => o.productionDate)
                .Select(o =>
                {
                    var (product, spec) = Spec(call.Data, o.specId);
                    var warehouse = call.Data.warehouses.FirstOrDefault(w => w.id == o.warehouseId);
                    return new ProductBatchStockVModel
                    {
                        tenantId = call.Data.tenant.id,
                        storeId = warehouse?.storeId ?? 0,
                        storeNo = warehouse?.storeNo,
                        batchNo = o.batchNo,
                        warehouseId = o.warehouseId,
                        warehouseNo = warehouse?.no,
                        productId = product.id,
                        productNo = product.no,
                        productName = product.name,
                        specId = spec.id,
                        specName = spec.specName,
                        batchEnabled = product.batchStockFlag,
                        unitId = product.unitId,
                        unitName = product.unitName,
                        status = 1,
                        productionDate = o.productionDate,
                        validDays = product.validDays,
                        expiryTime = o.productionDate.AddDays(product.validDays),
                        price = spec.purPrice,
                        quantity = o.quantity,
                        amount = o.quantity * spec.purPrice,
                        remainQuantity = o.quantity,
                    };
                });
            return Page(rows, req);
        }

        #endregion

        #region 盘点申请（盘点批号）

        private ApplyTicket FindApply(long id) => _applies.FirstOrDefault(o => o.id == id) ?? throw new ApiException("盘点批号不存在");

        /// <summary>
        /// 盘点申请列表：按批号、状态（或多个状态）、范围、门店、仓库与申请日期过滤，新的在前
        /// </summary>
        private object ApplyLists(ApiCall call)
        {
            call.NeedSession();
            var req = call.Body<InventoryListRequest>();
            var rows = _applies.Where(o => (string.IsNullOrWhiteSpace(req.checkNo) || Has(o.no, req.checkNo))
                && (string.IsNullOrWhiteSpace(req.keyword) || Has(o.no, req.keyword) || Has(o.description, req.keyword))
                && Matches(req, o.status, o.type, o.storeId, o.warehouseId, o.setDate))
                .OrderByDescending(o => o.setDate).ThenByDescending(o => o.id)
                .Select(o => Row(call, o));
            return Page(rows, req);
        }

        /// <summary>
        /// 申请盘点批号：类别（含下级）、品牌、供应商范围须选明细
        /// </summary>
        private object ApplyAdd(ApiCall call)
        {
            var req = call.Body<InventoryApplyAddRequest>();
            var data = call.Data;
            var warehouse = Warehouse(call, req.warehouseId);
            if (req.type < 1 || req.type > 5)
            {
                throw new ApiException("请选择盘点范围");
            }
            var ids = req.type >= 3 ? req.detailList ?? [] : [];
            var categorys = req.type == 3 ? data.categories.Where(o => ids.Contains(o.id)).ToList() : null;
            var brands = req.type == 4 ? data.brands.Where(o => ids.Contains(o.id)).ToList() : null;
            var suppliers = req.type == 5 ? data.suppliers.Where(o => ids.Contains(o.id)).ToList() : null;
            if ((categorys?.Count ?? brands?.Count ?? suppliers?.Count) == 0)
            {
                throw new ApiException(req.type == 3 ? "请选择盘点类别" : req.type == 4 ? "请选择盘点品牌" : "请选择盘点供应商");
            }
            var store = data.Store(warehouse.storeId);
            var now = DateTime.Now;
            var apply = new ApplyTicket
            {
                id = data.NewId(),
                tenantId = data.tenant.id,
                sourceSign = "selvitia_android",
                storeId = warehouse.storeId,
                storeNo = store?.code,
                storeName = store?.name,
                no = NewNo("PD"),
                warehouseId = warehouse.id,
                warehouseNo = warehouse.no,
                warehouseName = warehouse.name,
                startDate = now,
                type = req.type,
                status = 0,
                setMan = WorkerName(call),
                setDate = now,
                description = req.description,
                createUser = WorkerName(call),
                createDate = now,
                detailList = ids,
                categorys = categorys,
                brands = brands,
                suppliers = suppliers,
            };
            _applies.Add(apply);
            return new BaseTicketVModel { ticketId = apply.id, ticketNo = apply.no };
        }

        private object Apply(ApiCall call)
        {
            call.NeedSession();
            return FindApply((long)call.Body()["id"]);
        }

        /// <summary>
        /// 盘点批号的范围：type 与所选明细的编号
        /// </summary>
        private object ApplyType(ApiCall call)
        {
            call.NeedSession();
            var apply = FindApply((long)call.Body()["id"]);
            return new Dictionary<string, object> { ["type"] = apply.type, ["detailList"] = apply.detailList };
        }

        private object ApplyDelete(ApiCall call)
        {
            call.NeedSession();
            var apply = FindApply((long)call.Body()["id"]);
            if (apply.status == 2)
            {
                throw new ApiException("已完成的盘点批号不能删除");
            }
            if (_checks.Any(o => o.checkId == apply.id))
            {
                throw new ApiException("该盘点批号已有盘点单，请先删除盘点单");
            }
            _applies.Remove(apply);
            return null;
        }

        /// <summary>
        /// Whether a product lies in the batch's scope: every product for a whole-store or single-product count,
        /// else its category (or one above it), brand or supplier is among the chosen ones.
        /// </summary>
        private static bool InScope(SelvitiaData data, ApplyTicket apply, SeedProduct product) => apply.type switch
        {
            3 => apply.detailList.Any(id => InCategory(data, product, id)),
            4 => apply.detailList.Contains(product.brandId),
            5 => apply.detailList.Contains(product.supplierId),
            _ => true,
        };

        #endregion

        #region 库存盘点单

        private CheckTicket FindCheck(long id) => _checks.FirstOrDefault(o => o.id == id) ?? throw new ApiException("盘点单不存在");

        private JObject CheckRow(ApiCall call, CheckTicket check)
        {
            var row = Row(call, check);
            row.Remove(nameof(CheckTicket.details));
            row["warehouseName"] = call.Data.warehouses.FirstOrDefault(o => o.id == check.warehouseId)?.name;
            return row;
        }

        /// <summary>
        /// 盘点单列表：checkNo 可为盘点批号、盘点单号或单中商品的编码/条码
        /// </summary>
        private object CheckLists(ApiCall call)
        {
            call.NeedSession();
            var req = call.Body<InventoryListRequest>();
            var keyword = string.IsNullOrWhiteSpace(req.checkNo) ? req.keyword : req.checkNo;
            var rows = _checks.Where(o => (string.IsNullOrWhiteSpace(keyword) || Has(o.checkNo, keyword) || Has(o.no, keyword)
                    || o.details.Any(d => Has(d.productNo, keyword) || Has(d.subNo, keyword)))
                && Matches(req, o.status, o.type, o.storeId, o.warehouseId, o.setDate))
                .OrderByDescending(o => o.setDate).ThenByDescending(o => o.id)
                .Select(o => CheckRow(call, o));
            return Page(rows, req);
        }

        /// <summary>
        /// 盘点商品：盘点批号范围内的商品，可按 property（categoryId 含下级、brandId、supplierId）= value 与关键字过滤
        /// </summary>
        private object GoodsLists(ApiCall call)
        {
            call.NeedSession();
            var req = call.Body<InventoryProductRequest>();
            var data = call.Data;
            var apply = req.checkId > 0 ? FindApply(req.checkId) : throw new ApiException("请选择盘点批号");
            var rows = Specs(data).Where(o => InScope(data, apply, o.product)
                && (req.value == 0 || req.property switch
                {
                    "brandId" => o.product.brandId == req.value,
                    "supplierId" => o.product.supplierId == req.value,
                    _ => InCategory(data, o.product, req.value),
                })
                && Matches(o, req.keyword))
                .Select(o =>
                {
                    var row = ProductRow(o, apply.warehouseId, data);
                    row["warehouseNo"] = apply.warehouseNo;
                    return row;
                });
            return Page(rows, req);
        }

        /// <summary>
        /// 提交盘点单：ticketId 为 0 时新建，否则改写未审核的单；每行取当时的库存，之后重算该批号的差异
        /// </summary>
        private object CheckSubmit(ApiCall call)
        {
            var req = call.Body<InventoryCheckSubmitRequest>();
            var data = call.Data;
            var apply = FindApply(req.checkId);
            if (apply.status == 2)
            {
                throw new ApiException("该盘点批号已完成盘点");
            }
            if (req.detailList == null || req.detailList.Count == 0)
            {
                throw new ApiException("请添加盘点商品");
            }
            CheckTicket check;
            if (req.ticketId > 0)
            {
                check = FindCheck(req.ticketId);
                if (check.status != 0)
                {
                    throw new ApiException("已审核的盘点单不能修改");
                }
            }
            else
            {
                check = new CheckTicket
                {
                    id = data.NewId(),
                    sourceSign = req.sourceSign,
                    storeId = apply.storeId,
                    storeNo = apply.storeNo,
                    no = NewNo("PK"),
                    checkId = apply.id,
                    checkNo = apply.no,
                    warehouseId = apply.warehouseId,
                    warehouseNo = apply.warehouseNo,
                    startDate = DateTime.Now,
                    type = apply.type,
                    setMan = string.IsNullOrEmpty(req.setMan) ? WorkerName(call) : req.setMan,
                    setDate = DateTime.Now,
                    createUser = WorkerName(call),
                    createDate = DateTime.Now,
                };
                _checks.Add(check);
            }
            check.description = req.description;
            check.modifyUser = WorkerName(call);
            check.modifyDate = DateTime.Now;
            check.details = req.detailList.Select(d =>
            {
                var (product, spec) = Spec(data, d.specId);
                var batchNo = BatchOf(product, d.batchNo);
                return new InventoryCheckDetailVModel
                {
                    id = data.NewId(),
                    sourceSign = check.sourceSign,
                    storeId = check.storeId,
                    storeNo = check.storeNo,
                    warehouseId = check.warehouseId,
                    warehouseNo = check.warehouseNo,
                    checkId = apply.id,
                    checkNo = apply.no,
                    ticketId = check.id,
                    ticketNo = check.no,
                    productId = product.id,
                    productNo = product.no,
                    subNo = spec.subNo,
                    productName = product.name,
                    specId = spec.id,
                    specName = spec.specName,
                    unitId = product.unitId,
                    unitName = product.unitName,
                    qty = d.qty,
                    checkQuantity = d.checkQuantity,
                    stockQuantity = Stock(data, check.warehouseId, spec.id, product.batchStockFlag == 1 ? batchNo : null),
                    description = d.description,
                    batchNo = batchNo,
                    batchEnabled = product.batchStockFlag,
                    createUser = check.modifyUser,
                    createDate = DateTime.Now,
                };
            }).ToList();
            SyncVariance(data, apply);
            return new BaseTicketVModel { ticketId = check.id, ticketNo = check.no };
        }

        private object CheckDetail(ApiCall call)
        {
            call.NeedSession();
            var data = call.Data;
            var check = FindCheck((long)call.Body()["id"]);
            return new InventoryCheckFullTicketVModel
            {
                applyTicket = FindApply(check.checkId),
                checkTicket = check,
                checkDetails = check.details.Select(d =>
                {
                    var row = ProductRow(Spec(data, d.specId), check.warehouseId, data);
                    row.Merge(Row(call, d));
                    return row.ToObject<Dictionary<string, object>>();
                }).ToList(),
            };
        }

        private object CheckDelete(ApiCall call)
        {
            call.NeedSession();
            var check = FindCheck((long)call.Body()["id"]);
            if (check.status == 1)
            {
                throw new ApiException("已审核的单不能删除");
            }
            _checks.Remove(check);
            SyncVariance(call.Data, FindApply(check.checkId));
            return null;
        }

        #endregion

        #region 差异处理

        /// <summary>
        /// Rebuilds a batch's variance rows from its counts: one row per counted spec and batch, the counted
        /// quantities summed over every count of the batch, the stock read now. A row that stays keeps its id,
        /// its selection (new rows are selected) and its reason. The batch is 盘点中 while it has counts.
        /// </summary>
        private void SyncVariance(SelvitiaData data, ApplyTicket apply)
        {
            var old = _variances.Where(o => o.checkId == apply.id).ToList();
            _variances.RemoveAll(o => o.checkId == apply.id);
            var counted = _checks.Where(o => o.checkId == apply.id).SelectMany(o => o.details).GroupBy(o => (o.specId, batchNo: o.batchNo ?? string.Empty));
            foreach (var g in counted)
            {
                var row = old.FirstOrDefault(o => o.specId == g.Key.specId && o.batchNo == g.Key.batchNo)
                    ?? new VarianceRow { id = data.NewId(), checkId = apply.id, specId = g.Key.specId, batchNo = g.Key.batchNo, selectFlag = 1, reason = string.Empty };
                row.checkQuantity = g.Sum(o => o.checkQuantity);
                row.stockQuantity = Stock(data, apply.warehouseId, g.Key.specId, g.First().batchEnabled == 1 ? g.Key.batchNo : null);
                _variances.Add(row);
            }
            apply.status = _checks.Any(o => o.checkId == apply.id) ? 1 : 0;
        }

        private List<VarianceRow> Variances(long checkId) => _variances.Where(o => o.checkId == checkId).ToList();

        private object VarianceDetail(ApiCall call)
        {
            call.NeedSession();
            var req = call.Body<InventoryVarianceDetailRequest>();
            var data = call.Data;
            var apply = FindApply(req.checkId);
            var rows = Variances(apply.id).Select(v => (v, item: Spec(data, v.specId)))
                .Where(o => Matches(o.item, req.keyword))
                .Select(o =>
                {
                    var row = ProductRow(o.item, apply.warehouseId, data);
                    row.Merge(Row(call, o.v));
                    row["varianceQuantity"] = o.v.checkQuantity - o.v.stockQuantity;
                    row["varianceCostAmount"] = Math.Round((o.v.checkQuantity - o.v.stockQuantity) * o.item.spec.purPrice, 2);
                    return row;
                });
            return Page(rows, req);
        }

        private object VarianceTotal(ApiCall call)
        {
            call.NeedSession();
            var apply = FindApply((long)call.Body()["checkId"]);
            var total = new InventoryVarianceTotalVModel();
            foreach (var v in Variances(apply.id))
            {
                var price = Spec(call.Data, v.specId).spec.purPrice;
                total.stockQuantity += v.stockQuantity;
                total.checkQuantity += v.checkQuantity;
                total.stockMoney += v.stockQuantity * price;
                total.checkMoney += v.checkQuantity * price;
            }
            return total;
        }

        /// <summary>
        /// 选择或取消差异：productData 为 [{id, reason}] 的 JSON
        /// </summary>
        private object VarianceSelect(ApiCall call)
        {
            call.NeedSession();
            var req = call.Body<InventoryVarianceSelectRequest>();
            var items = JsonConvert.DeserializeObject<List<IdAndReasonVModel>>(req.productData ?? "[]") ?? [];
            if (items.Count == 0)
            {
                throw new ApiException("请选择差异的商品");
            }
            foreach (var item in items)
            {
                var row = _variances.FirstOrDefault(o => o.id == item.id) ?? throw new ApiException("差异商品不存在");
                row.selectFlag = req.selectFlag;
                row.reason = item.reason ?? string.Empty;
            }
            return null;
        }

        private object VarianceSelectAll(ApiCall call)
        {
            call.NeedSession();
            var body = call.Body();
            var apply = FindApply((long)body["checkId"]);
            Variances(apply.id).ForEach(o => o.selectFlag = (int)body["selectFlag"]);
            return null;
        }

        /// <summary>
        /// 审核差异：所选各行的库存加上其盈亏数量，批号完成，其盘点单都审核
        /// </summary>
        private object VarianceAudit(ApiCall call)
        {
            call.NeedSession();
            var apply = FindApply((long)call.Body()["checkId"]);
            if (apply.status == 2)
            {
                throw new ApiException("该盘点批号已完成盘点");
            }
            if (!_checks.Any(o => o.checkId == apply.id))
            {
                throw new ApiException("该盘点批号还没有盘点单");
            }
            foreach (var v in Variances(apply.id).Where(o => o.selectFlag == 1))
            {
                AddStock(call.Data, apply.warehouseId, v.specId, v.batchNo, v.checkQuantity - v.stockQuantity);
            }
            var man = WorkerName(call);
            var now = DateTime.Now;
            apply.status = 2;
            apply.auditStatus = 1;
            apply.checkMan = man;
            apply.checkDate = now;
            apply.endDate = now;
            foreach (var check in _checks.Where(o => o.checkId == apply.id))
            {
                check.status = 1;
                check.checkMan = man;
                check.checkDate = now;
                check.endDate = now;
            }
            return new BaseTicketVModel { ticketId = apply.id, ticketNo = apply.no };
        }

        #endregion

        #region 快速盘点

        private QuickTicket FindQuick(long id) => _quicks.FirstOrDefault(o => o.id == id) ?? throw new ApiException("快速盘点单不存在");

        private object QuickLists(ApiCall call)
        {
            call.NeedSession();
            var req = call.Body<QuickInventoryListRequest>();
            var rows = _quicks.Where(o => (string.IsNullOrWhiteSpace(req.ticketNo) || Has(o.no, req.ticketNo))
                && (string.IsNullOrWhiteSpace(req.keyword) || Has(o.no, req.keyword) || Has(o.description, req.keyword))
                && (req.status < 0 || o.status == req.status)
                && (req.warehouseId == 0 || o.warehouseId == req.warehouseId)
                && InWindow(o.setDate, req))
                .OrderByDescending(o => o.setDate).ThenByDescending(o => o.id)
                .Select(o =>
                {
                    var row = Row(call, o);
                    row.Remove(nameof(QuickTicket.details));
                    row["warehouseName"] = call.Data.warehouses.FirstOrDefault(w => w.id == o.warehouseId)?.name;
                    row["checkQuantity"] = o.details.Sum(d => d.checkQuantity);
                    return row;
                });
            return Page(rows, req);
        }

        /// <summary>
        /// 快速盘点商品：仓库中可盘点的商品（各批次数量合并），可按类别（含下级）与关键字过滤
        /// </summary>
        private static object QuickProductQuery(ApiCall call)
        {
            call.NeedSession();
            var req = call.Body<QuickInventoryProductRequest>();
            var data = call.Data;
            var warehouse = Warehouse(call, req.warehouseId);
            var rows = Specs(data).Where(o => (req.categoryId == 0 || InCategory(data, o.product, req.categoryId)) && Matches(o, req.keyword))
                .Select(o => ProductRow(o, warehouse.id, data));
            return Page(rows, req);
        }

        private object QuickSubmit(ApiCall call)
        {
            var req = call.Body<QuickInventorySubmitRequest>();
            var data = call.Data;
            var warehouse = Warehouse(call, req.warehouseId);
            if (req.details == null || req.details.Count == 0)
            {
                throw new ApiException("请选择盘点商品");
            }
            QuickTicket ticket;
            if (req.ticketId > 0)
            {
                ticket = FindQuick(req.ticketId);
                if (ticket.status != 0)
                {
                    throw new ApiException("已审核的快速盘点单不能修改");
                }
            }
            else
            {
                ticket = new QuickTicket { id = data.NewId(), no = NewNo("KP"), setMan = WorkerName(call), setDate = DateTime.Now };
                _quicks.Add(ticket);
            }
            ticket.warehouseId = warehouse.id;
            ticket.description = req.description;
            ticket.details = req.details.Select(d =>
            {
                var (product, _) = Spec(data, d.specId);
                return new QuickDetail { specId = d.specId, checkQuantity = d.checkQuantity, batchNo = BatchOf(product, d.batchNo) };
            }).ToList();
            return new BaseTicketVModel { ticketId = ticket.id, ticketNo = ticket.no };
        }

        /// <summary>
        /// 快速盘点详情：未审核的单显示当前库存，已审核的显示审核时的库存
        /// </summary>
        private object QuickGet(ApiCall call)
        {
            call.NeedSession();
            var data = call.Data;
            var ticket = FindQuick((long)call.Body()["id"]);
            return new QucikInventoryDetailVModel
            {
                ticketId = ticket.id,
                ticketNo = ticket.no,
                status = ticket.status,
                checkNo = string.Empty,
                warehouseId = ticket.warehouseId,
                warehouseName = data.warehouses.FirstOrDefault(o => o.id == ticket.warehouseId)?.name,
                description = ticket.description,
                details = ticket.details.Select(d =>
                {
                    var item = Spec(data, d.specId);
                    var row = ProductRow(item, ticket.warehouseId, data);
                    row["checkQuantity"] = d.checkQuantity;
                    row["batchNo"] = d.batchNo;
                    row["stockQuantity"] = ticket.status == 1 ? d.stockQuantity : Stock(data, ticket.warehouseId, d.specId, item.product.batchStockFlag == 1 ? d.batchNo : null);
                    return row.ToObject<Dictionary<string, object>>();
                }).ToList(),
            };
        }

        /// <summary>
        /// 审核快速盘点：各行盘点数量成为该仓库（批次）的库存
        /// </summary>
        private object QuickAudit(ApiCall call)
        {
            call.NeedSession();
            var data = call.Data;
            var ticket = FindQuick((long)call.Body()["id"]);
            if (ticket.status != 0)
            {
                throw new ApiException("该快速盘点单已审核");
            }
            foreach (var d in ticket.details)
            {
                var batched = Spec(data, d.specId).product.batchStockFlag == 1;
                d.stockQuantity = Stock(data, ticket.warehouseId, d.specId, batched ? d.batchNo : null);
                AddStock(data, ticket.warehouseId, d.specId, d.batchNo, d.checkQuantity - d.stockQuantity);
            }
            ticket.status = 1;
            ticket.checkMan = WorkerName(call);
            ticket.checkDate = DateTime.Now;
            return null;
        }

        private object QuickDelete(ApiCall call)
        {
            call.NeedSession();
            var ticket = FindQuick((long)call.Body()["id"]);
            if (ticket.status != 0)
            {
                throw new ApiException("已审核的单不能删除");
            }
            _quicks.Remove(ticket);
            return null;
        }

        #endregion

        /// <summary>
        /// 盘点批号：带所选范围明细的编号
        /// </summary>
        private class ApplyTicket : InventoryCheckApplyExtendVModel
        {
            public List<long> detailList { get; set; } = [];
        }

        private class CheckTicket : InventoryCheckVModel
        {
            public List<InventoryCheckDetailVModel> details { get; set; } = [];
        }

        /// <summary>
        /// 盘点差异：某批号某规格（批次）的盘点合计与库存
        /// </summary>
        private class VarianceRow
        {
            public long id { get; set; }
            public long checkId { get; set; }
            public long specId { get; set; }
            public string batchNo { get; set; }
            public decimal stockQuantity { get; set; }
            public decimal checkQuantity { get; set; }
            public int selectFlag { get; set; }
            public string reason { get; set; }
        }

        private class QuickTicket
        {
            public long id { get; set; }
            public string no { get; set; }
            public int status { get; set; }
            public long warehouseId { get; set; }
            public string description { get; set; }
            public string setMan { get; set; }
            public DateTime setDate { get; set; }
            public string checkMan { get; set; }
            public DateTime checkDate { get; set; }
            public List<QuickDetail> details { get; set; } = [];
        }

        private class QuickDetail : QucikInventorySubmitDetailRequest
        {
            public decimal stockQuantity { get; set; }
        }
    }
}
