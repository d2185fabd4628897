// Stand-in for the backend that can't be had: the SELVITIA purchase calls (002 SupplierApi, PurchaseOrderApi,
// PurchaseReceiptApi, PurchaseReturnApi). Suppliers are the seed's; orders, receipts and returns are kept as the full
// view models the client reads back. A receipt may be made from an audited order and a return from an audited
// receipt: their lines count against the source's quantities once submitted, and the *.get.detail.extend calls
// report what is still open. An audited receipt puts its quantities into the warehouse stock, an audited return
// takes them out.
using System.Collections.Concurrent;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Common.Utils;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;
using Newtonsoft.Json;

namespace StandIn.Server.Selvitia.Handlers
{
    public static class PurchaseHandlers
    {
        // 审核状态：0 未审核，1 已审核
        private const int NotAudit = 0;
        private const int Audited = 1;

        // 关联状态：订单按收货（1 未收货，2 部分，3 全部，4 已终止），入库单按退货（1 未退货，2 部分，3 全部）
        private const int RefNone = 1;
        private const int RefPart = 2;
        private const int RefAll = 3;
        private const int RefStopped = 4;

        public static void Register(SelvitiaBackend backend)
        {
            backend.Register("query.supplier.list", QuerySupplierList);
            backend.Register("supplier.get", SupplierGet);
            backend.Register("supplier.get.no.general.switch", call => call.Data.productSetting.supplierNoGeneralSwitch);
            backend.Register("supplier.submit", SupplierSubmit);
            backend.Register("purchase.setting", call => call.Data.purchaseSetting);
            backend.Register("purchase.goods.list", GoodsList);
            backend.Register("get.order.tip.spec.ids", OrderTipSpecIds);

            backend.Register("purchase.order.list", call => OrderList(call, false));
            backend.Register("purchase.order.list.reference", call => OrderList(call, true));
            backend.Register("purchase.order.submit", OrderSubmit);
            backend.Register("purchase.order.audit", OrderAudit);
            backend.Register("purchase.order.full.get", call => FullOrder(call.Data, Order(call)));
            backend.Register("purchase.order.get.extend", call => FullOrder(call.Data, Order(call)).ticket);
            backend.Register("purchase.order.get.detail.extend", OrderLinesToReceive);
            backend.Register("purchase.order.delete", call => Delete(call.Data.purchaseOrders, Order(call), o => o.ticket.status));
            backend.Register("purchase.order.stop", OrderStop);

            backend.Register("purchase.receipt.list", call => ReceiptList(call, false));
            backend.Register("purchase.receipt.list.reference", call => ReceiptList(call, true));
            backend.Register("purchase.receipt.submit", ReceiptSubmit);
            backend.Register("purchase.receipt.audit", ReceiptAudit);
            backend.Register("purchase.receipt.full.get", call => FullReceipt(call.Data, Receipt(call)));
            backend.Register("purchase.receipt.get.extend", call => FullReceipt(call.Data, Receipt(call)).ticket);
            backend.Register("purchase.receipt.get.detail.extend", ReceiptLinesToReturn);
            backend.Register("purchase.receipt.delete", ReceiptDelete);

            backend.Register("purchase.return.list", ReturnList);
            backend.Register("purchase.return.submit", ReturnSubmit);
            backend.Register("purchase.return.audit", ReturnAudit);
            backend.Register("purchase.return.full.get", call => FullReturn(call.Data, Return(call)));
            backend.Register("purchase.return.delete", ReturnDelete);
        }

        /// <summary>
        /// The body of the three submit calls: {ticket, details}.
        /// </summary>
        private class SubmitBody<T, D> where T : class
        {
            public T ticket { get; set; }
            public List<D> details { get; set; } = [];
        }

        #region 通用

        private static bool Has(string value, string keyword) =>
            value != null && value.Contains(keyword, StringComparison.OrdinalIgnoreCase);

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
        /// A copy of a kept row, so what a call fills in or counts down for the client leaves the kept one as it is.
        /// </summary>
        private static T Copy<T>(T value) => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));

        private static long Id(ApiCall call) => (long?)call.Body()["id"] ?? 0;

        private static SeedWorker Worker(ApiCall call) => call.Data.Worker(call.NeedSession().WorkerId) ?? throw new ApiException("员工不存在");

        private static (SeedProduct Product, SeedSpec Spec) Spec(SelvitiaData data, long specId, string name)
        {
            foreach (var product in data.products)
            {
                var spec = product.specs.FirstOrDefault(o => o.id == specId);
                if (spec != null)
                {
                    return (product, spec);
                }
            }
            throw new ApiException($"商品[{name}]不存在");
        }

        /// <summary>
        /// The last number given out per prefix and day, so a deleted ticket's number is not given again.
        /// </summary>
        private static readonly ConcurrentDictionary<string, long> LastNos = new();

        /// <summary>
        /// 单号：前缀 + 日期 + 当日流水（4位）
        /// </summary>
        private static string NextNo(string prefix, IEnumerable<BasePurchaseTicketVModel> tickets)
        {
            var head = prefix + DateTime.Now.ToString("yyyyMMdd");
            var last = tickets.Select(o => o.no ?? string.Empty)
                .Where(o => o.StartsWith(head) && long.TryParse(o[head.Length..], out _))
                .Select(o => long.Parse(o[head.Length..])).DefaultIfEmpty(0).Max();
            return head + LastNos.AddOrUpdate(head, last + 1, (_, given) => Math.Max(given, last) + 1).ToString("D4");
        }

        /// <summary>
        /// Fills a submitted head from the data: supplier, warehouse and its store, tenant, number and who made it.
        /// A head already kept keeps its id, number and maker.
        /// </summary>
        private static void FillHead(ApiCall call, BasePurchaseTicketVModel ticket, BasePurchaseTicketVModel old, string prefix, IEnumerable<BasePurchaseTicketVModel> tickets)
        {
            var data = call.Data;
            var worker = Worker(call);
            var supplier = data.suppliers.FirstOrDefault(o => o.id == ticket.supplierId) ?? throw new ApiException("供应商不能为空");
            if (supplier.frozenBusiness == 1)
            {
                throw new ApiException($"供应商[{supplier.name}]已冻结业务");
            }
            var warehouse = data.warehouses.FirstOrDefault(o => o.id == ticket.warehouseId && o.deleteFlag == 0) ?? throw new ApiException("仓库不能为空");
            var now = DateTime.Now;
            ticket.tenantId = call.NeedSession().TenantId;
            ticket.supplierNo = supplier.no;
            ticket.managerType = string.IsNullOrEmpty(ticket.managerType) ? supplier.managerType : ticket.managerType;
            ticket.warehouseNo = warehouse.no;
            ticket.storeId = warehouse.storeId;
            ticket.storeNo = warehouse.storeNo;
            ticket.modifyUser = worker.no;
            ticket.modifyDate = now;
            ticket.id = old?.id ?? data.NewId();
            ticket.no = old?.no ?? NextNo(prefix, tickets);
            ticket.setMan = old?.setMan ?? worker.name;
            ticket.setDate = old?.setDate ?? now;
            ticket.createUser = old?.createUser ?? worker.no;
            ticket.createDate = old?.createDate ?? now;
            ticket.confirmUser = string.Empty;
            ticket.confirmDate = Consts.NullDate;
        }

        /// <summary>
        /// 单据列表过滤：门店、供应商、仓库、单号、制单人、关键字、审核/关联/结算状态与制单日期
        /// </summary>
        private static IEnumerable<T> Filter<T>(ApiCall call, IEnumerable<T> rows, PurchaseTicketQueryRequest req, Func<T, int> status, Func<T, int> refStatus, Func<T, int> settleStatus)
            where T : BasePurchaseTicketVModel
        {
            var session = call.NeedSession();
            rows = rows.Where(o => session.IsHeadStore || o.storeId == session.BelongStoreId);
            if (req.supplierId > 0)
            {
                rows = rows.Where(o => o.supplierId == req.supplierId);
            }
            if (req.warehouseId > 0)
            {
                rows = rows.Where(o => o.warehouseId == req.warehouseId);
            }
            if (!string.IsNullOrWhiteSpace(req.ticketNo))
            {
                rows = rows.Where(o => Has(o.no, req.ticketNo.Trim()));
            }
            if (!string.IsNullOrWhiteSpace(req.keyword))
            {
                rows = rows.Where(o => Has(o.no, req.keyword.Trim()) || Has(o.description, req.keyword.Trim()));
            }
            if (!string.IsNullOrEmpty(req.setMan))
            {
                rows = rows.Where(o => o.setMan == req.setMan);
            }
            if (req.status >= 0)
            {
                rows = rows.Where(o => status(o) == req.status);
            }
            if (req.refStatus >= 0 && refStatus != null)
            {
                rows = rows.Where(o => refStatus(o) == req.refStatus);
            }
            if (req.settleStatus >= 0 && settleStatus != null)
            {
                rows = rows.Where(o => settleStatus(o) == req.settleStatus);
            }
            if (req.startTime > Consts.NullDate)
            {
                rows = rows.Where(o => o.setDate >= req.startTime);
            }
            if (req.endTime > Consts.NullDate)
            {
                rows = rows.Where(o => o.setDate <= req.endTime);
            }
            return rows.OrderByDescending(o => o.setDate).ThenByDescending(o => o.id);
        }

        /// <summary>
        /// 审核后的单据不能删除
        /// </summary>
        private static object Delete<T>(List<T> tickets, T ticket, Func<T, int> status)
        {
            if (status(ticket) != NotAudit)
            {
                throw new ApiException("单据已审核，不能删除");
            }
            tickets.Remove(ticket);
            return null;
        }

        private static void CheckNotAudited(int status)
        {
            if (status != NotAudit)
            {
                throw new ApiException("单据已审核");
            }
        }

        private static int RefStatusOf(bool any, bool all) => all ? RefAll : any ? RefPart : RefNone;

        /// <summary>
        /// 批次号：批次商品按生产日期（yyyyMMdd），其余为空
        /// </summary>
        private static string BatchNo(SeedProduct product, DateTime productionDate) =>
            product.batchStockFlag == 1 ? (productionDate > Consts.NullDate ? productionDate : DateTime.Today).ToString("yyyyMMdd") : string.Empty;

        #endregion

        #region 库存

        private static decimal StockOf(SelvitiaData data, long warehouseId, long specId) =>
            data.stocks.Where(o => o.warehouseId == warehouseId && o.specId == specId).Sum(o => o.quantity);

        /// <summary>
        /// Moves a spec's stock in a warehouse by quantity (in: positive, out: negative), on its batch row.
        /// Products that keep no stock are left alone.
        /// </summary>
        private static void MoveStock(SelvitiaData data, long warehouseId, long specId, string batchNo, DateTime productionDate, decimal quantity)
        {
            var (product, _) = Spec(data, specId, specId.ToString());
            if (product.stockFlag != 1 || quantity == 0)
            {
                return;
            }
            var batch = string.IsNullOrEmpty(batchNo) ? null : batchNo;
            var row = data.stocks.FirstOrDefault(o => o.warehouseId == warehouseId && o.specId == specId && (string.IsNullOrEmpty(o.batchNo) ? null : o.batchNo) == batch);
            if (row == null)
            {
                row = new SeedStock { warehouseId = warehouseId, specId = specId, batchNo = batch, productionDate = productionDate };
                data.stocks.Add(row);
            }
            row.quantity += quantity;
        }

        #endregion

        #region 供应商

        private static object QuerySupplierList(ApiCall call)
        {
            call.NeedSession();
            var req = call.Body<SupplierQueryRequest>();
            IEnumerable<SupplierVModel> rows = call.Data.suppliers;
            if (!string.IsNullOrWhiteSpace(req.keyword))
            {
                var keyword = req.keyword.Trim();
                rows = rows.Where(o => Has(o.no, keyword) || Has(o.name, keyword) || Has(o.rem, keyword));
            }
            if (!string.IsNullOrEmpty(req.managerType))
            {
                rows = rows.Where(o => o.managerType == req.managerType);
            }
            if (req.managerTypes != null && req.managerTypes.Count > 0)
            {
                rows = rows.Where(o => req.managerTypes.Contains(o.managerType));
            }
            if (req.frozenBusiness >= 0)
            {
                rows = rows.Where(o => o.frozenBusiness == req.frozenBusiness);
            }
            if (req.minPrePayAmount.HasValue)
            {
                rows = rows.Where(o => o.prePayAmount >= req.minPrePayAmount.Value);
            }
            if (req.maxPrePayAmount.HasValue)
            {
                rows = rows.Where(o => o.prePayAmount <= req.maxPrePayAmount.Value);
            }
            return Page(rows.OrderBy(o => o.orderNo).ThenBy(o => o.id), req);
        }

        private static object SupplierGet(ApiCall call)
        {
            call.NeedSession();
            var id = Id(call);
            var supplier = call.Data.suppliers.FirstOrDefault(o => o.id == id);
            if (supplier == null)
            {
                return null;
            }
            return new SupplierExtendVModel
            {
                supplier = supplier,
                peoples = call.Data.supplierPeoples.Where(o => o.supplierId == id).ToList(),
            };
        }

        /// <summary>
        /// 供应商新增或更新：编号为空时按编号规则生成（开关打开时），编号不能重复；预付款余额只由结算改变
        /// </summary>
        private static object SupplierSubmit(ApiCall call)
        {
            var session = call.NeedSession();
            var data = call.Data;
            var worker = Worker(call);
            var body = call.Body<SupplierExtendVModel>();
            var supplier = body.supplier ?? throw new ApiException("供应商信息不能为空");
            if (string.IsNullOrWhiteSpace(supplier.name))
            {
                throw new ApiException("供应商名称不能为空");
            }
            var old = supplier.id > 0 ? data.suppliers.FirstOrDefault(o => o.id == supplier.id) ?? throw new ApiException("供应商不存在") : null;
            if (string.IsNullOrWhiteSpace(supplier.no))
            {
                supplier.no = old?.no ?? (data.productSetting.supplierNoGeneralSwitch ? NextSupplierNo(data) : throw new ApiException("供应商编号不能为空"));
            }
            if (data.suppliers.Any(o => o.id != supplier.id && o.no == supplier.no))
            {
                throw new ApiException($"供应商编号[{supplier.no}]已存在");
            }
            var now = DateTime.Now;
            supplier.tenantId = session.TenantId;
            supplier.modifyUser = worker.no;
            supplier.modifyDate = now;
            if (old == null)
            {
                supplier.id = data.NewId();
                supplier.prePayAmount = 0;
                supplier.orderNo = data.suppliers.Select(o => o.orderNo).DefaultIfEmpty(0).Max() + 1;
                supplier.createUser = worker.no;
                supplier.createDate = now;
                data.suppliers.Add(supplier);
            }
            else
            {
                supplier.prePayAmount = old.prePayAmount;
                supplier.createUser = old.createUser;
                supplier.createDate = old.createDate;
                data.suppliers[data.suppliers.IndexOf(old)] = supplier;
            }
            data.supplierPeoples.RemoveAll(o => o.supplierId == supplier.id);
            foreach (var people in body.peoples ?? [])
            {
                people.id = people.id > 0 ? people.id : data.NewId();
                people.tenantId = session.TenantId;
                people.supplierId = supplier.id;
                data.supplierPeoples.Add(people);
            }
            return null;
        }

        /// <summary>
        /// 按供应商编号规则（如 S{000}：前缀S，3位流水）取下一个编号
        /// </summary>
        private static string NextSupplierNo(SelvitiaData data)
        {
            var rule = data.productSetting.supplierNoGeneralRule ?? "{000}";
            var start = rule.IndexOf('{');
            var end = rule.IndexOf('}');
            var prefix = start >= 0 ? rule[..start] : rule;
            var width = start >= 0 && end > start ? end - start - 1 : 3;
            var suffix = start >= 0 && end > start ? rule[(end + 1)..] : string.Empty;
            var last = data.suppliers.Select(o => o.no ?? string.Empty)
                .Where(o => o.StartsWith(prefix) && o.EndsWith(suffix) && o.Length > prefix.Length + suffix.Length)
                .Select(o => long.TryParse(o[prefix.Length..^suffix.Length], out var n) ? n : 0)
                .DefaultIfEmpty(0).Max();
            return prefix + (last + 1).ToString().PadLeft(width, '0') + suffix;
        }

        #endregion

        #region 采购商品

        /// <summary>
        /// 采购商品：每个规格一行，带订货仓库的库存与按供应商默认价格取的进价（档案进价，或最新进价：最近审核的入库价）。
        /// 设置 purchaseProduct 为 1 时只列该供应商的商品。
        /// </summary>
        private static object GoodsList(ApiCall call)
        {
            call.NeedSession();
            var data = call.Data;
            var req = call.Body<PurchaseGoodsListRequest>();
            var supplier = data.suppliers.FirstOrDefault(o => o.id == req.supplierId);
            IEnumerable<SeedProduct> products = data.products.Where(o => o.status == 1);
            if (req.categoryId > 0)
            {
                var categoryIds = data.categories
                    .Where(o => o.id == req.categoryId || (o.path ?? string.Empty).Split(',').Contains(req.categoryId.ToString()))
                    .Select(o => o.id).ToList();
                products = products.Where(o => categoryIds.Contains(o.categoryId));
            }
            if (data.purchaseSetting.purchaseProduct == "1" && req.supplierId > 0)
            {
                products = products.Where(o => o.supplierId == req.supplierId);
            }
            var specs = products.SelectMany(p => p.specs.Select(s => (p, s)));
            if (!string.IsNullOrWhiteSpace(req.keyword))
            {
                var keyword = req.keyword.Trim();
                specs = specs.Where(o => Has(o.p.name, keyword) || Has(o.p.no, keyword) || Has(o.s.subNo, keyword) || Has(o.s.specName, keyword));
            }
            var rows = specs.Select(o => new Dictionary<string, object>
            {
                ["productId"] = o.p.id,
                ["productNo"] = o.p.no,
                ["barCode"] = o.p.no,
                ["productName"] = o.p.name,
                ["name"] = o.p.name,
                ["specId"] = o.s.id,
                ["specName"] = o.s.specName,
                ["subNo"] = o.s.subNo,
                ["categoryId"] = o.p.categoryId,
                ["unitId"] = o.p.unitId,
                ["unitName"] = o.p.unitName,
                ["purchaseSpec"] = o.p.purchaseSpec,
                ["batchStockFlag"] = o.p.batchStockFlag,
                ["validDays"] = o.p.validDays,
                ["storageAddress"] = o.p.storageAddress,
                ["basePurPrice"] = o.s.purPrice,
                ["newPurPrice"] = supplier?.defaultPrice == 2 ? LastPurPrice(data, o.s) : o.s.purPrice,
                ["salePrice"] = o.s.salePrice,
                ["warehouseStock"] = StockOf(data, req.warehouseId, o.s.id),
            });
            var desc = req.sortType == "desc";
            rows = req.sortName switch
            {
                "quantity" => desc ? rows.OrderByDescending(o => (decimal)o["warehouseStock"]) : rows.OrderBy(o => (decimal)o["warehouseStock"]),
                "createDate" => desc ? rows.OrderByDescending(o => (long)o["productId"]) : rows.OrderBy(o => (long)o["productId"]),
                _ => rows,
            };
            return Page(rows, req);
        }

        /// <summary>
        /// 最新进价：最近一张已审核入库单上的价格，没有则为档案进价
        /// </summary>
        private static decimal LastPurPrice(SelvitiaData data, SeedSpec spec) =>
            data.purchaseReceipts.Where(o => o.ticket.status == Audited)
                .OrderByDescending(o => o.ticket.confirmDate)
                .SelectMany(o => o.details).FirstOrDefault(o => o.specId == spec.id)?.price ?? spec.purPrice;

        /// <summary>
        /// 订货提示：其他未过期、未收完也未终止的采购订单里的规格
        /// </summary>
        private static object OrderTipSpecIds(ApiCall call)
        {
            call.NeedSession();
            var except = (long?)call.Body()["exceptTicketId"] ?? 0;
            return call.Data.purchaseOrders
                .Where(o => o.ticket.id != except && o.ticket.refStatus is RefNone or RefPart
                    && (o.ticket.invalidDate <= Consts.NullDate || o.ticket.invalidDate >= DateTime.Today))
                .SelectMany(o => o.details.Select(d => d.specId)).Distinct().ToList();
        }

        /// <summary>
        /// What the detail lines show of the product behind them: its codes, image, purchase spec, prices and the stock now.
        /// </summary>
        private static void FillProduct(SelvitiaData data, long warehouseId, long specId, string name, Action<SeedProduct, SeedSpec, decimal> fill)
        {
            var (product, spec) = Spec(data, specId, name);
            fill(product, spec, StockOf(data, warehouseId, specId));
        }

        private static string SupplierName(SelvitiaData data, long id) => data.suppliers.FirstOrDefault(o => o.id == id)?.name;

        private static string WarehouseName(SelvitiaData data, long id) => data.warehouses.FirstOrDefault(o => o.id == id)?.name;

        #endregion

        #region 采购订单

        private static PurchaseOrderFullVModel Order(ApiCall call) => Order(call.Data, Id(call)) ?? throw new ApiException("采购订单不存在");

        private static PurchaseOrderFullVModel Order(SelvitiaData data, long id) => data.purchaseOrders.FirstOrDefault(o => o.ticket.id == id);

        private static PurchaseOrderFullVModel FullOrder(SelvitiaData data, PurchaseOrderFullVModel order)
        {
            var full = Copy(order);
            full.ticket.supplierName = SupplierName(data, full.ticket.supplierId);
            full.ticket.warehouseName = WarehouseName(data, full.ticket.warehouseId);
            foreach (var d in full.details)
            {
                FillProduct(data, full.ticket.warehouseId, d.specId, d.productName, (p, s, stock) =>
                {
                    d.subNo = s.subNo;
                    d.storageAddress = p.storageAddress;
                    d.purchaseSpec = p.purchaseSpec;
                    d.basePurPrice = s.purPrice;
                    d.salePrice = s.salePrice;
                    d.validDays = p.validDays;
                    d.warehouseStock = stock;
                });
            }
            return full;
        }

        /// <summary>
        /// 生成入库用：只列已审核、未收完也未终止的订单（订单只能引用一次时，还没有入库单的）
        /// </summary>
        private static object OrderList(ApiCall call, bool reference)
        {
            var data = call.Data;
            var req = call.Body<PurchaseTicketQueryRequest>();
            var rows = Filter(call, data.purchaseOrders.Select(o => o.ticket), req, o => o.status, o => o.refStatus, null);
            if (reference)
            {
                rows = rows.Where(o => o.status == Audited && o.refStatus is RefNone or RefPart
                    && (data.purchaseSetting.orderRefeOneTime != "1" || !data.purchaseReceipts.Any(r => r.ticket.purchaseOrderId == o.id)));
            }
            var page = Page(rows, req);
            page.list = page.list.Select(o => FullOrder(data, new PurchaseOrderFullVModel { ticket = o }).ticket).ToList();
            return page;
        }

        /// <summary>
        /// 保存采购订单（新建，或修改未审核的订单）：金额按数量×进价重算，有效期按设置的订单有效天数
        /// </summary>
        private static object OrderSubmit(ApiCall call)
        {
            var data = call.Data;
            var body = call.Body<SubmitBody<PurchaseOrderExtendVModel, PurchaseOrderDetailExtendVModel>>();
            var ticket = body.ticket ?? throw new ApiException("采购订单不能为空");
            if (body.details == null || body.details.Count == 0)
            {
                throw new ApiException("采购订单明细不能为空");
            }
            var old = ticket.id > 0 ? Order(data, ticket.id) ?? throw new ApiException("采购订单不存在") : null;
            if (old != null)
            {
                CheckNotAudited(old.ticket.status);
            }
            FillHead(call, ticket, old?.ticket, "PO", data.purchaseOrders.Select(o => o.ticket));
            ticket.status = NotAudit;
            ticket.refStatus = RefNone;
            ticket.invalidDate = data.purchaseSetting.orderValidDay > 0 ? ticket.setDate.Date.AddDays(data.purchaseSetting.orderValidDay) : Consts.NullDate;
            foreach (var d in body.details)
            {
                var (product, spec) = Spec(data, d.specId, d.productName);
                if (d.quantity + d.giftQuantity <= 0)
                {
                    throw new ApiException($"商品[{product.name}]数量必须大于0");
                }
                d.id = data.NewId();
                d.tenantId = ticket.tenantId;
                d.storeId = ticket.storeId;
                d.storeNo = ticket.storeNo;
                d.ticketId = ticket.id;
                d.ticketNo = ticket.no;
                d.productId = product.id;
                d.productNo = product.no;
                d.productName = product.name;
                d.specName = spec.specName;
                d.receiveQuantity = 0;
                d.giftReceiveQuantity = 0;
                d.refStatus = RefNone;
                d.amount = MathUtil.Multiply2Fix(d.quantity, d.price);
                d.createUser = ticket.modifyUser;
                d.createDate = ticket.modifyDate;
            }
            ticket.amount = body.details.Sum(o => o.amount);
            ticket.totalAmount = ticket.amount + ticket.otherFee;
            var order = new PurchaseOrderFullVModel { ticket = ticket, details = body.details };
            if (old != null)
            {
                data.purchaseOrders[data.purchaseOrders.IndexOf(old)] = order;
            }
            else
            {
                data.purchaseOrders.Add(order);
            }
            return new BaseTicketVModel { ticketId = ticket.id, ticketNo = ticket.no };
        }

        private static object OrderAudit(ApiCall call)
        {
            var order = Order(call);
            CheckNotAudited(order.ticket.status);
            var worker = Worker(call);
            order.ticket.status = Audited;
            order.ticket.confirmUser = worker.no;
            order.ticket.confirmDate = DateTime.Now;
            return null;
        }

        /// <summary>
        /// 终止：已审核、未收完的订单不再收货
        /// </summary>
        private static object OrderStop(ApiCall call)
        {
            var order = Order(call);
            if (order.ticket.status != Audited || order.ticket.refStatus is not (RefNone or RefPart))
            {
                throw new ApiException("只有已审核且未全部收货的订单可以终止");
            }
            var worker = Worker(call);
            order.ticket.refStatus = RefStopped;
            order.ticket.endUser = worker.no;
            order.ticket.endDate = DateTime.Now;
            return null;
        }

        /// <summary>
        /// 订单还要收的：每行的数量减去已收数量，收完的行不列
        /// </summary>
        private static object OrderLinesToReceive(ApiCall call)
        {
            var full = FullOrder(call.Data, Order(call));
            foreach (var d in full.details)
            {
                d.quantity = Math.Max(0, d.quantity - d.receiveQuantity);
                d.giftQuantity = Math.Max(0, d.giftQuantity - d.giftReceiveQuantity);
                d.qty = MathUtil.Divide4Fix(d.quantity, d.purchaseSpec);
                d.amount = MathUtil.Multiply2Fix(d.quantity, d.price);
            }
            return full.details.Where(o => o.quantity > 0 || o.giftQuantity > 0).ToList();
        }

        /// <summary>
        /// Counts the receipts made from an order against its lines, and sets its receive status (a stopped order stays stopped).
        /// </summary>
        private static void CountReceived(SelvitiaData data, long orderId)
        {
            var order = Order(data, orderId);
            if (order == null)
            {
                return;
            }
            var lines = data.purchaseReceipts.Where(o => o.ticket.purchaseOrderId == orderId).SelectMany(o => o.details).ToList();
            foreach (var d in order.details)
            {
                d.receiveQuantity = lines.Where(o => o.specId == d.specId).Sum(o => o.receiveQuantity);
                d.giftReceiveQuantity = lines.Where(o => o.specId == d.specId).Sum(o => o.giftReceiveQuantity);
                d.refStatus = RefStatusOf(d.receiveQuantity + d.giftReceiveQuantity > 0, d.receiveQuantity >= d.quantity && d.giftReceiveQuantity >= d.giftQuantity);
            }
            if (order.ticket.refStatus != RefStopped)
            {
                order.ticket.refStatus = RefStatusOf(order.details.Any(o => o.refStatus != RefNone), order.details.All(o => o.refStatus == RefAll));
            }
        }

        #endregion

        #region 采购入库

        private static PurchaseReceiptFullVModel Receipt(ApiCall call) => Receipt(call.Data, Id(call)) ?? throw new ApiException("采购入库单不存在");

        private static PurchaseReceiptFullVModel Receipt(SelvitiaData data, long id) => data.purchaseReceipts.FirstOrDefault(o => o.ticket.id == id);

        private static PurchaseReceiptFullVModel FullReceipt(SelvitiaData data, PurchaseReceiptFullVModel receipt)
        {
            var full = Copy(receipt);
            full.ticket.supplierName = SupplierName(data, full.ticket.supplierId);
            full.ticket.warehouseName = WarehouseName(data, full.ticket.warehouseId);
            foreach (var d in full.details)
            {
                FillProduct(data, full.ticket.warehouseId, d.specId, d.productName, (p, s, stock) =>
                {
                    d.subNo = s.subNo;
                    d.storageAddress = p.storageAddress;
                    d.purchaseSpec = p.purchaseSpec;
                    d.basePurPrice = s.purPrice;
                    d.salePrice = s.salePrice;
                    d.warehouseStock = stock;
                });
            }
            return full;
        }

        /// <summary>
        /// 生成退货用：只列已审核、未退完的入库单
        /// </summary>
        private static object ReceiptList(ApiCall call, bool reference)
        {
            var data = call.Data;
            var req = call.Body<PurchaseTicketQueryRequest>();
            var rows = Filter(call, data.purchaseReceipts.Select(o => o.ticket), req, o => o.status, o => o.refStatus, o => o.settleStatus);
            if (reference)
            {
                rows = rows.Where(o => o.status == Audited && o.refStatus is RefNone or RefPart);
            }
            var page = Page(rows, req);
            page.list = page.list.Select(o => FullReceipt(data, new PurchaseReceiptFullVModel { ticket = o }).ticket).ToList();
            return page;
        }

        /// <summary>
        /// 保存采购入库单。按单入库时：订单须已审核且未终止，每行须在订单中，收货数量不能超过订单未收数量（不计本单）。
        /// </summary>
        private static object ReceiptSubmit(ApiCall call)
        {
            var data = call.Data;
            var body = call.Body<SubmitBody<PurchaseReceiptExtendVModel, PurchaseReceiptDetailExtendVModel>>();
            var ticket = body.ticket ?? throw new ApiException("采购入库单不能为空");
            if (body.details == null || body.details.Count == 0)
            {
                throw new ApiException("采购入库单明细不能为空");
            }
            var old = ticket.id > 0 ? Receipt(data, ticket.id) ?? throw new ApiException("采购入库单不存在") : null;
            if (old != null)
            {
                CheckNotAudited(old.ticket.status);
            }
            if (ticket.purchaseOrderId == 0 && data.purchaseSetting.receiptRefeOrder == "1")
            {
                throw new ApiException("当前设置要求按采购订单做采购入库");
            }
            var order = ticket.purchaseOrderId > 0 ? Order(data, ticket.purchaseOrderId) ?? throw new ApiException("采购订单不存在") : null;
            var others = data.purchaseReceipts.Where(o => o != old && order != null && o.ticket.purchaseOrderId == order.ticket.id).ToList();
            if (order != null)
            {
                if (order.ticket.status != Audited || order.ticket.refStatus == RefStopped)
                {
                    throw new ApiException($"采购订单[{order.ticket.no}]未审核或已终止");
                }
                if (data.purchaseSetting.orderRefeOneTime == "1" && others.Count > 0)
                {
                    throw new ApiException($"采购订单[{order.ticket.no}]只能入库一次");
                }
                ticket.purchaseOrderNo = order.ticket.no;
                ticket.supplierId = order.ticket.supplierId;
                ticket.warehouseId = order.ticket.warehouseId;
            }
            FillHead(call, ticket, old?.ticket, "PI", data.purchaseReceipts.Select(o => o.ticket));
            ticket.supplierName = SupplierName(data, ticket.supplierId);
            ticket.warehouseName = WarehouseName(data, ticket.warehouseId);
            foreach (var d in body.details)
            {
                var (product, spec) = Spec(data, d.specId, d.productName);
                if (d.receiveQuantity + d.giftReceiveQuantity <= 0)
                {
                    throw new ApiException($"商品[{product.name}]收货数量必须大于0");
                }
                if (order != null)
                {
                    var line = order.details.FirstOrDefault(o => o.specId == d.specId) ?? throw new ApiException($"商品[{product.name}]不在采购订单中");
                    var received = others.SelectMany(o => o.details).Where(o => o.specId == d.specId).ToList();
                    if (d.receiveQuantity > line.quantity - received.Sum(o => o.receiveQuantity)
                        || d.giftReceiveQuantity > line.giftQuantity - received.Sum(o => o.giftReceiveQuantity))
                    {
                        throw new ApiException($"商品[{product.name}]收货数量超过采购订单未收数量");
                    }
                    d.purchaseQuantity = line.quantity;
                    d.giftPurchaseQuantity = line.giftQuantity;
                }
                d.id = data.NewId();
                d.tenantId = ticket.tenantId;
                d.storeId = ticket.storeId;
                d.storeNo = ticket.storeNo;
                d.ticketId = ticket.id;
                d.ticketNo = ticket.no;
                d.productId = product.id;
                d.productNo = product.no;
                d.productName = product.name;
                d.specName = spec.specName;
                d.supplierId = ticket.supplierId;
                d.supplierNo = ticket.supplierNo;
                d.managerType = ticket.managerType;
                d.warehouseId = ticket.warehouseId;
                d.warehouseNo = ticket.warehouseNo;
                d.batchEnabled = product.batchStockFlag;
                d.batchNo = BatchNo(product, d.productionDate);
                d.returnQuantity = 0;
                d.giftReturnQuantity = 0;
                d.refStatus = RefNone;
                d.amount = MathUtil.Multiply2Fix(d.receiveQuantity, d.price);
                d.createUser = ticket.modifyUser;
                d.createDate = ticket.modifyDate;
            }
            ticket.status = NotAudit;
            ticket.auditStatus = NotAudit;
            ticket.refStatus = RefNone;
            ticket.settleStatus = 0;
            ticket.totalAmount = body.details.Sum(o => o.amount);
            ticket.payLimitDate = data.purchaseSetting.orderPayDay > 0 ? ticket.setDate.Date.AddDays(data.purchaseSetting.orderPayDay) : Consts.NullDate;
            var receipt = new PurchaseReceiptFullVModel { ticket = ticket, details = body.details };
            if (old != null)
            {
                data.purchaseReceipts[data.purchaseReceipts.IndexOf(old)] = receipt;
                CountReceived(data, old.ticket.purchaseOrderId);
            }
            else
            {
                data.purchaseReceipts.Add(receipt);
            }
            CountReceived(data, ticket.purchaseOrderId);
            return new BaseTicketVModel { ticketId = ticket.id, ticketNo = ticket.no };
        }

        /// <summary>
        /// 审核入库单：收货与赠品数量入库（批次商品入其批次）；设置自动更新进价时，入库价写回商品档案进价
        /// </summary>
        private static object ReceiptAudit(ApiCall call)
        {
            var data = call.Data;
            var receipt = Receipt(call);
            CheckNotAudited(receipt.ticket.status);
            var worker = Worker(call);
            foreach (var d in receipt.details)
            {
                MoveStock(data, receipt.ticket.warehouseId, d.specId, d.batchNo, d.productionDate, d.receiveQuantity + d.giftReceiveQuantity);
                if (data.purchaseSetting.autoUpdatePurPrice == "1" && d.price > 0)
                {
                    Spec(data, d.specId, d.productName).Spec.purPrice = d.price;
                }
            }
            receipt.ticket.status = Audited;
            receipt.ticket.auditStatus = Audited;
            receipt.ticket.stockMan = worker.name;
            receipt.ticket.confirmUser = worker.no;
            receipt.ticket.confirmDate = DateTime.Now;
            return null;
        }

        private static object ReceiptDelete(ApiCall call)
        {
            var receipt = Receipt(call);
            Delete(call.Data.purchaseReceipts, receipt, o => o.ticket.status);
            CountReceived(call.Data, receipt.ticket.purchaseOrderId);
            return null;
        }

        /// <summary>
        /// 入库单还能退的：每行的收货数量减去已退数量，退完的行不列
        /// </summary>
        private static object ReceiptLinesToReturn(ApiCall call)
        {
            var full = FullReceipt(call.Data, Receipt(call));
            foreach (var d in full.details)
            {
                d.receiveQuantity = Math.Max(0, d.receiveQuantity - d.returnQuantity);
                d.giftReceiveQuantity = Math.Max(0, d.giftReceiveQuantity - d.giftReturnQuantity);
                d.qty = MathUtil.Divide4Fix(d.receiveQuantity, d.purchaseSpec);
                d.amount = MathUtil.Multiply2Fix(d.receiveQuantity, d.price);
            }
            return full.details.Where(o => o.receiveQuantity > 0 || o.giftReceiveQuantity > 0).ToList();
        }

        /// <summary>
        /// Counts the returns made from a receipt against its lines, and sets its return status.
        /// </summary>
        private static void CountReturned(SelvitiaData data, long receiptId)
        {
            var receipt = Receipt(data, receiptId);
            if (receipt == null)
            {
                return;
            }
            var lines = data.purchaseReturns.Where(o => o.ticket.purchaseReceiptId == receiptId).SelectMany(o => o.details).ToList();
            foreach (var d in receipt.details)
            {
                d.returnQuantity = lines.Where(o => o.specId == d.specId).Sum(o => o.returnQuantity);
                d.giftReturnQuantity = lines.Where(o => o.specId == d.specId).Sum(o => o.giftReturnQuantity);
                d.refStatus = RefStatusOf(d.returnQuantity + d.giftReturnQuantity > 0, d.returnQuantity >= d.receiveQuantity && d.giftReturnQuantity >= d.giftReceiveQuantity);
            }
            receipt.ticket.refStatus = RefStatusOf(receipt.details.Any(o => o.refStatus != RefNone), receipt.details.All(o => o.refStatus == RefAll));
        }

        #endregion

        #region 采购退货

        private static PurchaseReturnFullVModel Return(ApiCall call) => call.Data.purchaseReturns.FirstOrDefault(o => o.ticket.id == Id(call)) ?? throw new ApiException("采购退货单不存在");

        private static PurchaseReturnFullVModel FullReturn(SelvitiaData data, PurchaseReturnFullVModel ret)
        {
            var full = Copy(ret);
            full.ticket.supplierName = SupplierName(data, full.ticket.supplierId);
            full.ticket.warehouseName = WarehouseName(data, full.ticket.warehouseId);
            foreach (var d in full.details)
            {
                FillProduct(data, full.ticket.warehouseId, d.specId, d.productName, (p, s, stock) =>
                {
                    d.subNo = s.subNo;
                    d.storageAddress = p.storageAddress;
                    d.purchaseSpec = p.purchaseSpec;
                    d.basePurPrice = s.purPrice;
                    d.warehouseStock = stock;
                });
            }
            return full;
        }

        private static object ReturnList(ApiCall call)
        {
            var data = call.Data;
            var req = call.Body<PurchaseTicketQueryRequest>();
            var rows = Filter(call, data.purchaseReturns.Select(o => o.ticket), req, o => o.status, null, o => o.settleStatus);
            var page = Page(rows, req);
            page.list = page.list.Select(o => FullReturn(data, new PurchaseReturnFullVModel { ticket = o }).ticket).ToList();
            return page;
        }

        /// <summary>
        /// 保存采购退货单。按入库单退货时：入库单须已审核，每行须在入库单中，退货数量不能超过未退数量（不计本单），
        /// 退的是入库的那个批次。
        /// </summary>
        private static object ReturnSubmit(ApiCall call)
        {
            var data = call.Data;
            var body = call.Body<SubmitBody<PurchaseReturnExtendVModel, PurchaseReturnDetailExtendVModel>>();
            var ticket = body.ticket ?? throw new ApiException("采购退货单不能为空");
            if (body.details == null || body.details.Count == 0)
            {
                throw new ApiException("采购退货单明细不能为空");
            }
            var old = ticket.id > 0 ? data.purchaseReturns.FirstOrDefault(o => o.ticket.id == ticket.id) ?? throw new ApiException("采购退货单不存在") : null;
            if (old != null)
            {
                CheckNotAudited(old.ticket.status);
            }
            if (ticket.purchaseReceiptId == 0 && data.purchaseSetting.returnRefeReceipt == "1")
            {
                throw new ApiException("当前设置要求按采购入库单做采购退货单");
            }
            var receipt = ticket.purchaseReceiptId > 0 ? Receipt(data, ticket.purchaseReceiptId) ?? throw new ApiException("采购入库单不存在") : null;
            var others = data.purchaseReturns.Where(o => o != old && receipt != null && o.ticket.purchaseReceiptId == receipt.ticket.id).ToList();
            if (receipt != null)
            {
                if (receipt.ticket.status != Audited)
                {
                    throw new ApiException($"采购入库单[{receipt.ticket.no}]未审核");
                }
                ticket.purchaseReceiptNo = receipt.ticket.no;
                ticket.supplierId = receipt.ticket.supplierId;
                ticket.warehouseId = receipt.ticket.warehouseId;
            }
            FillHead(call, ticket, old?.ticket, "PR", data.purchaseReturns.Select(o => o.ticket));
            ticket.supplierName = SupplierName(data, ticket.supplierId);
            ticket.warehouseName = WarehouseName(data, ticket.warehouseId);
            foreach (var d in body.details)
            {
                var (product, spec) = Spec(data, d.specId, d.productName);
                if (d.returnQuantity + d.giftReturnQuantity <= 0)
                {
                    throw new ApiException($"商品[{product.name}]退货数量必须大于0");
                }
                d.batchNo = BatchNo(product, d.productionDate);
                if (receipt != null)
                {
                    var line = receipt.details.FirstOrDefault(o => o.specId == d.specId) ?? throw new ApiException($"商品[{product.name}]不在采购入库单中");
                    var returned = others.SelectMany(o => o.details).Where(o => o.specId == d.specId).ToList();
                    if (d.returnQuantity > line.receiveQuantity - returned.Sum(o => o.returnQuantity)
                        || d.giftReturnQuantity > line.giftReceiveQuantity - returned.Sum(o => o.giftReturnQuantity))
                    {
                        throw new ApiException($"商品[{product.name}]退货数量超过采购入库单未退数量");
                    }
                    d.purchaseReceiptDetailId = line.id;
                    d.batchNo = line.batchNo;
                    d.productionDate = line.productionDate;
                }
                d.id = data.NewId();
                d.tenantId = ticket.tenantId;
                d.storeId = ticket.storeId;
                d.storeNo = ticket.storeNo;
                d.ticketId = ticket.id;
                d.ticketNo = ticket.no;
                d.productId = product.id;
                d.productNo = product.no;
                d.productName = product.name;
                d.specName = spec.specName;
                d.supplierId = ticket.supplierId;
                d.supplierNo = ticket.supplierNo;
                d.managerType = ticket.managerType;
                d.warehouseId = ticket.warehouseId;
                d.warehouseNo = ticket.warehouseNo;
                d.batchEnabled = product.batchStockFlag;
                d.amount = MathUtil.Multiply2Fix(d.returnQuantity, d.price);
                d.createUser = ticket.modifyUser;
                d.createDate = ticket.modifyDate;
            }
            ticket.status = NotAudit;
            ticket.auditStatus = NotAudit;
            ticket.settleStatus = 0;
            ticket.amount = body.details.Sum(o => o.amount);
            ticket.totalAmount = ticket.amount + ticket.otherFee;
            var ret = new PurchaseReturnFullVModel { ticket = ticket, details = body.details };
            if (old != null)
            {
                data.purchaseReturns[data.purchaseReturns.IndexOf(old)] = ret;
                CountReturned(data, old.ticket.purchaseReceiptId);
            }
            else
            {
                data.purchaseReturns.Add(ret);
            }
            CountReturned(data, ticket.purchaseReceiptId);
            return new BaseTicketVModel { ticketId = ticket.id, ticketNo = ticket.no };
        }

        /// <summary>
        /// 审核退货单：退货与赠品数量出库
        /// </summary>
        private static object ReturnAudit(ApiCall call)
        {
            var data = call.Data;
            var ret = Return(call);
            CheckNotAudited(ret.ticket.status);
            var worker = Worker(call);
            foreach (var d in ret.details)
            {
                MoveStock(data, ret.ticket.warehouseId, d.specId, d.batchNo, d.productionDate, -(d.returnQuantity + d.giftReturnQuantity));
            }
            ret.ticket.status = Audited;
            ret.ticket.auditStatus = Audited;
            ret.ticket.stockMan = worker.name;
            ret.ticket.confirmUser = worker.no;
            ret.ticket.confirmDate = DateTime.Now;
            return null;
        }

        private static object ReturnDelete(ApiCall call)
        {
            var ret = Return(call);
            Delete(call.Data.purchaseReturns, ret, o => o.ticket.status);
            CountReturned(call.Data, ret.ticket.purchaseReceiptId);
            return null;
        }

        #endregion
    }
}
