// Stand-in for the backend that can't be had: the SELVITIA wholesale calls (002 CustomerApi, WholesaleOrderApi,
// WholesaleSellApi, WholesaleReturnApi). Customers, salesmen and deliverers come from the seed; orders, sales and
// returns are kept as the full view models the client reads back. A sale may refer to an audited order and a return
// to an audited sale: auditing counts their lines against the source. An audited sale takes its quantities out of
// the warehouse stock, an audited return puts them back.
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Common.Utils;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIn.Server.Selvitia.Handlers
{
    /// <summary>
    /// Maps the wholesale call names to handlers that read and change the shared lists in
    /// call.Data, so customers, tickets and stock persist only in that data from call to call. Each
    /// ticket type moves from submit to audit: submit fills the header through Header, gives every
    /// line a fresh id and replaces the whole stored view model, and only an unaudited ticket can
    /// be saved again or deleted. The sale and return audits check their lines against the order or
    /// sale (and, when the setting is on, check sale stock) before Confirm runs, so a failed check
    /// throws with nothing changed. After those checks pass, the audit moves stock line by line
    /// through MoveStock and updates the source's delivered or returned quantities and reference
    /// status. The get handlers fill the detail lines with current product fields and stock before
    /// returning them.
    /// </summary>
    public static class WholesaleHandlers
    {
        // 审核状态：0 未审核，1 已审核
        private const int Created = 0;
        private const int Checked = 1;

        // 关联状态：订单按发货（1 未发货，2 部分，3 全部，4 已终止），销售单按退货（1 未退货，2 部分，3 全部）
        private const int RefNone = 1;
        private const int RefPart = 2;
        private const int RefAll = 3;
        private const int RefStopped = 4;

        public static void Register(SelvitiaBackend backend)
        {
            backend.Register("wholesale.setting", call => call.Data.wholesaleSetting);
            backend.Register("wholesale.product.list", ProductList);
            backend.Register("wholesale.customer.list", CustomerList);
            backend.Register("wholesale.customer.detail", CustomerDetail);
            backend.Register("wholesale.customer.submit", CustomerSubmit);
            backend.Register("salesman.for.wholesale", call => Workers(call, WorkerType.YWY));
            backend.Register("deliver.for.wholesale", call => Workers(call, WorkerType.PSY));

            backend.Register("wholesale.order.list", OrderList);
            backend.Register("wholesale.order.list.reference", OrderListReference);
            backend.Register("wholesale.order.full.get", call => FullOrder(call.Data, Order(call)));
            backend.Register("wholesale.order.submit", OrderSubmit);
            backend.Register("wholesale.order.audit", OrderAudit);
            backend.Register("wholesale.order.delete", call => Delete(call.Data.wholesaleOrders, Order(call), o => o.ticket));
            backend.Register("wholesale.order.stop", OrderStop);

            backend.Register("wholesale.sell.list", SellList);
            backend.Register("wholesale.sell.list.reference", SellListReference);
            backend.Register("wholesale.sell.full.get", call => FullSell(call.Data, Sell(call)));
            backend.Register("wholesale.sell.submit", SellSubmit);
            backend.Register("wholesale.sell.audit", SellAudit);
            backend.Register("wholesale.sell.delete", call => Delete(call.Data.wholesaleSells, Sell(call), o => o.ticket));

            backend.Register("wholesale.return.list", ReturnList);
            backend.Register("wholesale.return.full.get", call => FullReturn(call.Data, Return(call)));
            backend.Register("wholesale.return.submit", ReturnSubmit);
            backend.Register("wholesale.return.audit", ReturnAudit);
            backend.Register("wholesale.return.delete", call => Delete(call.Data.wholesaleReturns, Return(call), o => o.ticket));
        }

        /// <summary>
        /// {ticket, details} of the submit calls
        /// </summary>
        private class TicketSubmit<T, D>
        {
            public T ticket { get; set; }
            public List<D> details { get; set; }
        }

        #region 通用

        private static readonly JsonSerializer Plain = JsonSerializer.Create();

        /// <summary>
        /// A copy of a row as another view model of the same fields (e.g. a customer as CustomerExtendVModel).
        /// </summary>
        private static T Copy<T>(object row) => JObject.FromObject(row, Plain).ToObject<T>(Plain);

        private static PageData<T> Page<T>(IEnumerable<T> rows, BasePageRequest req)
        {
            var all = rows.ToList();
            var size = req.pageSize > 0 ? req.pageSize : 15;
            var number = Math.Max(req.pageNumber, 1);
            return new PageData<T>
            {
                pageNumber = number,
                pageSize = size,
                totalCount = all.Count,
                pageCount = (all.Count + size - 1) / size,
                list = all.Skip((number - 1) * size).Take(size).ToList(),
            };
        }

        private static bool Contains(string value, string keyword) =>
            value != null && value.Contains(keyword, StringComparison.OrdinalIgnoreCase);

        private static SeedWorker Me(ApiCall call) => call.Data.Worker(call.NeedSession().WorkerId) ?? throw new ApiException("员工不存在");

        private static string WorkerName(SelvitiaData data, string no) => data.workers.FirstOrDefault(o => o.no == no)?.name ?? string.Empty;

        private static CustomerVModel Customer(SelvitiaData data, long id) => data.customers.FirstOrDefault(o => o.id == id);

        private static long Id(ApiCall call) => call.Body()["id"]?.Value<long>() ?? 0;

        /// <summary>
        /// 单号：前缀 + 日期 + 当日流水
        /// </summary>
        private static string NewNo(string prefix, IEnumerable<string> nos)
        {
            var head = prefix + DateTime.Now.ToString("yyyyMMdd");
            var last = nos.Where(o => o != null && o.StartsWith(head)).Select(o => int.Parse(o[head.Length..])).DefaultIfEmpty().Max();
            return head + (last + 1).ToString("D4");
        }

        /// <summary>
        /// The list filters every ticket list carries: keyword (ticket no), customerKeyword (customer code, name or
        /// mobile), status (-1 for all) and the date window on setDate; newest first.
        /// </summary>
        private static IEnumerable<T> Filter<T>(SelvitiaData data, IEnumerable<T> rows, Func<T, BaseWholesaleTicketVModel> ticket, BasePageRequest req, string customerKeyword, int status)
        {
            if (!string.IsNullOrWhiteSpace(req.keyword))
            {
                rows = rows.Where(o => Contains(ticket(o).no, req.keyword.Trim()));
            }
            if (!string.IsNullOrWhiteSpace(customerKeyword))
            {
                var keyword = customerKeyword.Trim();
                rows = rows.Where(o => Customer(data, ticket(o).customerId) is { } c && (Contains(c.code, keyword) || Contains(c.name, keyword) || Contains(c.mobile, keyword)));
            }
            if (status >= 0)
            {
                rows = rows.Where(o => ticket(o).status == status);
            }
            if (req.startTime > Consts.NullDate)
            {
                rows = rows.Where(o => ticket(o).setDate >= req.startTime);
            }
            if (req.endTime > Consts.NullDate)
            {
                rows = rows.Where(o => ticket(o).setDate <= req.endTime);
            }
            return rows.OrderByDescending(o => ticket(o).setDate).ThenByDescending(o => ticket(o).id);
        }

        /// <summary>
        /// A list row: the fields of the ticket header the list pages show.
        /// </summary>
        private static Dictionary<string, object> Row(SelvitiaData data, BaseWholesaleTicketVModel t, string customerName, string warehouseName, decimal amount)
        {
            return new Dictionary<string, object>
            {
                ["id"] = t.id,
                ["no"] = t.no,
                ["status"] = t.status,
                ["customerId"] = t.customerId,
                ["name"] = customerName,
                ["customerName"] = customerName,
                ["warehouseId"] = t.warehouseId,
                ["warehouseName"] = warehouseName,
                ["salesman"] = t.salesman,
                ["salesmanName"] = WorkerName(data, t.salesman),
                ["setMan"] = t.setMan,
                ["setDate"] = t.setDate,
                ["amount"] = amount,
                ["description"] = t.description,
            };
        }

        /// <summary>
        /// Fills the header of a new or saved ticket from its customer, warehouse and the signed-in worker; refuses a
        /// ticket without customer, warehouse or lines.
        /// </summary>
        private static (CustomerVModel, WarehouseVModel) Header<D>(ApiCall call, BaseWholesaleTicketVModel t, BaseWholesaleTicketVModel saved, List<D> details, string prefix, IEnumerable<string> nos)
        {
            var data = call.Data;
            var customer = Customer(data, t.customerId) ?? throw new ApiException("请选择客户");
            var warehouse = data.warehouses.FirstOrDefault(o => o.id == t.warehouseId && o.deleteFlag == 0) ?? throw new ApiException("请选择仓库");
            if (details == null || details.Count == 0)
            {
                throw new ApiException("请选择商品");
            }
            if (saved != null && saved.status != Created)
            {
                throw new ApiException("单据已审核，不能修改");
            }
            var me = Me(call);
            t.id = saved?.id ?? data.NewId();
            t.no = saved?.no ?? NewNo(prefix, nos);
            t.tenantId = data.tenant.id;
            t.status = Created;
            t.customerNo = customer.code;
            t.routeId = customer.routeId;
            t.routeName = data.customerRoutes.FirstOrDefault(o => o.id == customer.routeId)?.name;
            t.warehouseNo = warehouse.no;
            t.storeId = warehouse.storeId;
            t.storeNo = data.Store(warehouse.storeId)?.code;
            t.setMan = saved?.setMan ?? me.name;
            t.setDate = saved?.setDate ?? DateTime.Now;
            t.createUser = saved?.createUser ?? me.no;
            t.createDate = saved?.createDate ?? DateTime.Now;
            t.modifyUser = me.no;
            t.modifyDate = DateTime.Now;
            return (customer, warehouse);
        }

        /// <summary>
        /// Marks a ticket audited by the signed-in worker; refuses one that is already.
        /// </summary>
        private static void Confirm(ApiCall call, BaseWholesaleTicketVModel t)
        {
            if (t.status != Created)
            {
                throw new ApiException("单据已审核");
            }
            t.status = Checked;
            t.confirmUser = Me(call).no;
            t.confirmDate = DateTime.Now;
        }

        /// <summary>
        /// 删除草稿单据
        /// </summary>
        private static object Delete<T>(List<T> book, T full, Func<T, BaseWholesaleTicketVModel> ticket)
        {
            if (ticket(full).status != Created)
            {
                throw new ApiException("已审核的单据不能删除");
            }
            book.Remove(full);
            return null;
        }

        #endregion

        #region 库存

        private static (SeedProduct, SeedSpec) Spec(SelvitiaData data, long specId)
        {
            foreach (var product in data.products)
            {
                var spec = product.specs.FirstOrDefault(o => o.id == specId);
                if (spec != null)
                {
                    return (product, spec);
                }
            }
            return (null, null);
        }

        /// <summary>
        /// 仓库里某规格的库存（批次商品为各批次之和）
        /// </summary>
        private static decimal StockOf(SelvitiaData data, long warehouseId, long specId) =>
            data.stocks.Where(o => o.warehouseId == warehouseId && o.specId == specId).Sum(o => o.quantity);

        /// <summary>
        /// 库存增减：记在仓库、规格与批次号的那一行上，没有时新建一行
        /// </summary>
        private static void MoveStock(SelvitiaData data, long warehouseId, long specId, string batchNo, DateTime productionDate, decimal quantity)
        {
            var (product, _) = Spec(data, specId);
            if (product == null || product.stockFlag != 1 || quantity == 0)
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

        /// <summary>
        /// What the detail lines show of the product behind them: stock flag, sale price, image and the stock now.
        /// </summary>
        private static void FillProduct(SelvitiaData data, long warehouseId, long specId, Action<SeedProduct, SeedSpec, decimal> fill)
        {
            var (product, spec) = Spec(data, specId);
            if (product != null)
            {
                fill(product, spec, StockOf(data, warehouseId, specId));
            }
        }

        #endregion

        #region 商品/客户/人员

        /// <summary>
        /// 可批发商品：启用商品的每个规格一行，价格取批发价，库存取单据仓库的库存
        /// </summary>
        private static object ProductList(ApiCall call)
        {
            call.NeedSession();
            var req = call.Body<WholesaleProductListRequest>();
            var data = call.Data;
            var products = data.products.Where(o => o.status == 1);
            if (req.categoryId > 0)
            {
                var categoryIds = data.categories
                    .Where(o => o.id == req.categoryId || (o.path ?? string.Empty).Split(',').Contains(req.categoryId.ToString()))
                    .Select(o => o.id).ToList();
                products = products.Where(o => categoryIds.Contains(o.categoryId));
            }
            var rows = products.SelectMany(p => p.specs.Select(s => new WholesaleTicketProductVModel
            {
                storeId = req.storeId,
                warehouseId = req.warehouseId,
                productId = p.id,
                productNo = p.no,
                subNo = s.subNo,
                productName = p.name,
                productType = p.productType,
                specId = s.id,
                specName = s.specName,
                unitId = p.unitId,
                unitName = p.unitName,
                stockFlag = p.stockFlag,
                batchStockFlag = p.batchStockFlag,
                validDays = p.validDays,
                salePrice = s.salePrice,
                basePrice = s.batchPrice,
                price = s.batchPrice,
                discount = 100,
                purchaseSpec = p.purchaseSpec,
                saleTax = p.saleTax,
                warehouseStock = StockOf(data, req.warehouseId, s.id),
                storageAddress = p.storageAddress,
            }));
            if (!string.IsNullOrWhiteSpace(req.keyword))
            {
                var keyword = req.keyword.Trim();
                rows = rows.Where(o => Contains(o.productNo, keyword) || Contains(o.subNo, keyword) || Contains(o.productName, keyword));
            }
            if (req.sortName == "quantity")
            {
                rows = req.sortType == "desc" ? rows.OrderByDescending(o => o.warehouseStock) : rows.OrderBy(o => o.warehouseStock);
            }
            else if (req.sortType == "desc")
            {
                rows = rows.OrderByDescending(o => o.productId).ThenByDescending(o => o.specId);
            }
            return Page(rows, req);
        }

        private static CustomerExtendVModel ToExtend(SelvitiaData data, CustomerVModel customer)
        {
            var row = Copy<CustomerExtendVModel>(customer);
            row.levelName = data.customerLevels.FirstOrDefault(o => o.id == customer.levelId)?.name;
            row.routeName = data.customerRoutes.FirstOrDefault(o => o.id == customer.routeId)?.name;
            return row;
        }

        /// <summary>
        /// 批发客户：按客户、等级、线路与关键字（编号、名称、联系人、手机号）过滤，分页
        /// </summary>
        private static object CustomerList(ApiCall call)
        {
            call.NeedSession();
            var req = call.Body<CustomerQueryRequest>();
            var data = call.Data;
            IEnumerable<CustomerVModel> rows = data.customers;
            if (req.customerId > 0)
            {
                rows = rows.Where(o => o.id == req.customerId);
            }
            if (req.levelId > 0)
            {
                rows = rows.Where(o => o.levelId == req.levelId);
            }
            if (req.routeId > 0)
            {
                rows = rows.Where(o => o.routeId == req.routeId);
            }
            if (!string.IsNullOrWhiteSpace(req.keyword))
            {
                var keyword = req.keyword.Trim();
                rows = rows.Where(o => Contains(o.code, keyword) || Contains(o.name, keyword) || Contains(o.contact, keyword) || Contains(o.mobile, keyword));
            }
            return Page(rows.OrderBy(o => o.code).Select(o => ToExtend(data, o)), req);
        }

        private static object CustomerDetail(ApiCall call)
        {
            call.NeedSession();
            var customer = Customer(call.Data, Id(call)) ?? throw new ApiException("客户不存在");
            var account = Copy<CustomerWithAccountVModel>(customer);
            account.accountCreditline = customer.creditline;
            account.accountUsedCreditline = customer.usedCreditline;
            account.accountFreezeCreditline = customer.freezeCreditline;
            account.accountValidCreditline = customer.validCreditline;
            account.accountPrepayAmount = customer.prePayAmount;
            account.accountValidPrepayAmount = customer.prePayAmount - customer.freezePreAmount;
            account.accountUnSettleAmount = customer.unpaidAmount;
            return new CustomerFullVModel { Customer = account, PeopleList = [], ImageList = [] };
        }

        /// <summary>
        /// 保存批发客户：id 为 0 时新建（编号不能重复），否则改已有客户；返回客户id
        /// </summary>
        private static object CustomerSubmit(ApiCall call)
        {
            var me = Me(call);
            var data = call.Data;
            var customer = call.Body<CustomerFullVModel>().Customer ?? throw new ApiException("客户信息不能为空");
            if (string.IsNullOrWhiteSpace(customer.name))
            {
                throw new ApiException("客户名称不能为空");
            }
            var saved = customer.id > 0 ? Customer(data, customer.id) ?? throw new ApiException("客户不存在") : null;
            if (string.IsNullOrWhiteSpace(customer.code) || data.customers.Any(o => o.code == customer.code && o.id != customer.id))
            {
                throw new ApiException("客户编号为空或已存在");
            }
            var row = Copy<CustomerVModel>(customer);
            row.id = saved?.id ?? data.NewId();
            row.tenantId = data.tenant.id;
            row.createUser = saved?.createUser ?? me.no;
            row.createDate = saved?.createDate ?? DateTime.Now;
            row.modifyUser = me.no;
            row.modifyDate = DateTime.Now;
            if (saved != null)
            {
                data.customers[data.customers.IndexOf(saved)] = row;
            }
            else
            {
                data.customers.Add(row);
            }
            return row.id;
        }

        /// <summary>
        /// 业务员/配送员：启用且员工类型含该类型的员工，按编号、名称、手机号过滤
        /// </summary>
        private static object Workers(ApiCall call, WorkerType type)
        {
            call.NeedSession();
            var keyword = ((string)call.Body()["keyword"])?.Trim();
            var sign = ((int)type).ToString();
            return call.Data.workers
                .Where(o => o.deleteFlag == 0 && o.status == 1 && (o.type ?? string.Empty).Split(',', StringSplitOptions.TrimEntries).Contains(sign))
                .Where(o => string.IsNullOrEmpty(keyword) || Contains(o.no, keyword) || Contains(o.name, keyword) || Contains(o.mobile, keyword))
                .Select(o => o.ToVModel())
                .ToList();
        }

        #endregion

        #region 批发订单

        private static WholesaleOrderFullVModel Order(ApiCall call) => Order(call.Data, Id(call));

        private static WholesaleOrderFullVModel Order(SelvitiaData data, long id) =>
            data.wholesaleOrders.FirstOrDefault(o => o.ticket.id == id) ?? throw new ApiException("批发订单不存在");

        private static WholesaleOrderFullVModel FullOrder(SelvitiaData data, WholesaleOrderFullVModel full)
        {
            foreach (var d in full.details)
            {
                FillProduct(data, full.ticket.warehouseId, d.specId, (p, s, stock) =>
                {
                    d.stockFlag = p.stockFlag;
                    d.salePrice = s.salePrice;
                    d.validDays = p.validDays;
                    d.storageAddress = p.storageAddress;
                    d.warehouseStock = stock;
                });
            }
            return full;
        }

        private static Dictionary<string, object> OrderRow(SelvitiaData data, WholesaleOrderExtendVModel t)
        {
            var row = Row(data, t, t.customerName, t.warehouseName, t.amount);
            row["newStatus"] = t.status;
            row["refStatus"] = t.refStatus;
            row["deposit"] = t.outAmount;
            return row;
        }

        private static object OrderList(ApiCall call)
        {
            call.NeedSession();
            var req = call.Body<WholesaleOrderQueryRequest>();
            var rows = Filter(call.Data, call.Data.wholesaleOrders, o => o.ticket, req, req.customerKeyword, req.status);
            if (req.refStatus > 0)
            {
                rows = rows.Where(o => o.ticket.refStatus == req.refStatus);
            }
            return Page(rows.Select(o => OrderRow(call.Data, o.ticket)), req);
        }

        /// <summary>
        /// 可做销售的订单：已审核、未发完也未终止；按客户、仓库过滤。按id取时（回显所选订单）不论状态
        /// </summary>
        private static object OrderListReference(ApiCall call)
        {
            call.NeedSession();
            var req = call.Body<WholesaleOrderRefQueryRequest>();
            var data = call.Data;
            IEnumerable<WholesaleOrderFullVModel> rows = data.wholesaleOrders;
            if (req.ticketId > 0)
            {
                rows = rows.Where(o => o.ticket.id == req.ticketId);
            }
            else
            {
                rows = Filter(data, rows, o => o.ticket, req, null, Checked)
                    .Where(o => o.ticket.refStatus == RefNone || o.ticket.refStatus == RefPart)
                    .Where(o => (req.customerId == 0 || o.ticket.customerId == req.customerId) && (req.warehouseId == 0 || o.ticket.warehouseId == req.warehouseId));
            }
            return Page(rows.Select(o => OrderRow(data, o.ticket)), req);
        }

        /// <summary>
        /// 保存批发订单（草稿）：新建或改未审核的订单
        /// </summary>
        private static object OrderSubmit(ApiCall call)
        {
            var data = call.Data;
            var body = call.Body<TicketSubmit<WholesaleOrderExtendVModel, WholesaleOrderDetailExtendVModel>>();
            var t = body.ticket ?? throw new ApiException("单据不能为空");
            var saved = t.id > 0 ? Order(data, t.id) : null;
            var (customer, warehouse) = Header(call, t, saved?.ticket, body.details, "WO", data.wholesaleOrders.Select(o => o.ticket.no));
            t.customerName = customer.name;
            t.contact = customer.contact;
            t.mobile = customer.mobile;
            t.warehouseName = warehouse.name;
            t.refStatus = RefNone;
            t.outAmount = 0;
            t.outQuantity = 0;
            t.validDate = t.setDate.Date.AddDays(data.wholesaleSetting.orderValidDay);
            foreach (var d in body.details)
            {
                d.id = data.NewId();
                d.tenantId = t.tenantId;
                d.ticketId = t.id;
                d.ticketNo = t.no;
                d.storeId = t.storeId;
                d.storeNo = t.storeNo;
                d.outQuantity = 0;
                d.giftOutQuantity = 0;
                d.refStatus = RefNone;
            }
            t.amount = body.details.Sum(o => o.amount);
            t.totalAmount = body.details.Sum(o => o.baseAmount);
            t.discountAmount = t.totalAmount - t.amount;
            var full = new WholesaleOrderFullVModel { ticket = t, details = body.details };
            if (saved != null)
            {
                data.wholesaleOrders[data.wholesaleOrders.IndexOf(saved)] = full;
            }
            else
            {
                data.wholesaleOrders.Add(full);
            }
            return new BaseTicketVModel { ticketId = t.id, ticketNo = t.no };
        }

        private static object OrderAudit(ApiCall call)
        {
            Confirm(call, Order(call).ticket);
            return null;
        }

        /// <summary>
        /// 终止：已审核、未发完的订单不再发货
        /// </summary>
        private static object OrderStop(ApiCall call)
        {
            var t = Order(call).ticket;
            if (t.status != Checked || (t.refStatus != RefNone && t.refStatus != RefPart))
            {
                throw new ApiException("只有已审核且未发完的订单才能终止");
            }
            t.refStatus = RefStopped;
            t.endUser = Me(call).no;
            t.endDate = DateTime.Now;
            return null;
        }

        #endregion

        #region 批发销售

        private static WholesaleSellFullVModel Sell(ApiCall call) => Sell(call.Data, Id(call));

        private static WholesaleSellFullVModel Sell(SelvitiaData data, long id) =>
            data.wholesaleSells.FirstOrDefault(o => o.ticket.id == id) ?? throw new ApiException("批发销售单不存在");

        private static WholesaleSellFullVModel FullSell(SelvitiaData data, WholesaleSellFullVModel full)
        {
            foreach (var d in full.details)
            {
                FillProduct(data, full.ticket.warehouseId, d.specId, (p, s, stock) =>
                {
                    d.stockFlag = p.stockFlag;
                    d.salePrice = s.salePrice;
                    d.storageAddress = p.storageAddress;
                    d.warehouseStock = stock;
                });
            }
            return full;
        }

        private static Dictionary<string, object> SellRow(SelvitiaData data, WholesaleSellExtendVModel t)
        {
            var row = Row(data, t, t.customerName, t.warehouseName, t.amount);
            var orderAmount = data.wholesaleOrders.FirstOrDefault(o => o.ticket.id == t.orderId)?.ticket.amount ?? 0;
            row["refStatus"] = t.refStatus;
            row["balanceStatus"] = t.balanceStatus;
            row["orderNo"] = t.orderNo;
            row["orderAmount"] = orderAmount;
            row["refamount"] = orderAmount;
            return row;
        }

        private static object SellList(ApiCall call)
        {
            call.NeedSession();
            var req = call.Body<WholesaleSellQueryRequest>();
            var rows = Filter(call.Data, call.Data.wholesaleSells, o => o.ticket, req, req.customerKeyword, req.status);
            if (req.balanceStatus >= 0)
            {
                rows = rows.Where(o => o.ticket.balanceStatus == req.balanceStatus);
            }
            return Page(rows.Select(o => SellRow(call.Data, o.ticket)), req);
        }

        /// <summary>
        /// 可做退货的销售单：已审核、未全部退货；按客户、仓库过滤。按id取时不论状态
        /// </summary>
        private static object SellListReference(ApiCall call)
        {
            call.NeedSession();
            var req = call.Body<WholesaleSellRefQueryRequest>();
            var data = call.Data;
            IEnumerable<WholesaleSellFullVModel> rows = data.wholesaleSells;
            if (req.ticketId > 0)
            {
                rows = rows.Where(o => o.ticket.id == req.ticketId);
            }
            else
            {
                rows = Filter(data, rows, o => o.ticket, req, null, Checked)
                    .Where(o => o.ticket.refStatus == RefNone || o.ticket.refStatus == RefPart)
                    .Where(o => (req.customerId == 0 || o.ticket.customerId == req.customerId) && (req.warehouseId == 0 || o.ticket.warehouseId == req.warehouseId));
            }
            return Page(rows.Select(o => SellRow(data, o.ticket)), req);
        }

        /// <summary>
        /// 保存批发销售单（草稿）。按订单销售时，订单须已审核、未发完，客户相同，明细须是该订单的明细
        /// </summary>
        private static object SellSubmit(ApiCall call)
        {
            var data = call.Data;
            var body = call.Body<TicketSubmit<WholesaleSellExtendVModel, WholesaleSellDetailExtendVModel>>();
            var t = body.ticket ?? throw new ApiException("单据不能为空");
            var saved = t.id > 0 ? Sell(data, t.id) : null;
            var (customer, warehouse) = Header(call, t, saved?.ticket, body.details, "WS", data.wholesaleSells.Select(o => o.ticket.no));
            if (t.orderId > 0)
            {
                var order = Order(data, t.orderId);
                SellableLines(order, t, body.details);
                t.orderNo = order.ticket.no;
            }
            else
            {
                t.orderNo = string.Empty;
            }
            t.customerName = customer.name;
            t.contact = customer.contact;
            t.mobile = customer.mobile;
            t.customerAddress = customer.address;
            t.warehouseName = warehouse.name;
            t.refStatus = RefNone;
            t.balanceStatus = 0;
            foreach (var d in body.details)
            {
                d.id = data.NewId();
                d.tenantId = t.tenantId;
                d.ticketId = t.id;
                d.ticketNo = t.no;
                d.storeId = t.storeId;
                d.storeNo = t.storeNo;
                d.warehouseId = t.warehouseId;
                d.warehouseNo = t.warehouseNo;
                d.returnQuantity = 0;
                d.returnGiftQuantity = 0;
            }
            t.amount = body.details.Sum(o => o.amount);
            t.saleAmount = body.details.Sum(o => o.baseAmount);
            t.discountAmount = t.saleAmount - t.amount;
            t.actualAmount = t.amount;
            t.noPayedAmount = t.amount;
            var full = new WholesaleSellFullVModel { ticket = t, details = body.details };
            if (saved != null)
            {
                data.wholesaleSells[data.wholesaleSells.IndexOf(saved)] = full;
            }
            else
            {
                data.wholesaleSells.Add(full);
            }
            return new BaseTicketVModel { ticketId = t.id, ticketNo = t.no };
        }

        /// <summary>
        /// The order lines a sale's lines draw on (null for a line not taken from the order); refuses a sale past what
        /// the order has left to deliver.
        /// </summary>
        private static List<WholesaleOrderDetailExtendVModel> SellableLines(WholesaleOrderFullVModel order, WholesaleSellVModel t, List<WholesaleSellDetailExtendVModel> details)
        {
            if (order.ticket.status != Checked || (order.ticket.refStatus != RefNone && order.ticket.refStatus != RefPart))
            {
                throw new ApiException($"批发订单[{order.ticket.no}]未审核、已发完或已终止");
            }
            if (order.ticket.customerId != t.customerId)
            {
                throw new ApiException("销售单的客户与订单不一致");
            }
            return details.Select(d =>
            {
                if (string.IsNullOrEmpty(d.orderDetailId))
                {
                    return null;
                }
                var line = order.details.FirstOrDefault(o => o.id.ToString() == d.orderDetailId) ?? throw new ApiException($"商品[{d.productName}]不在订单中");
                if (d.outQuantity > line.quantity - line.outQuantity || d.giftOutQuantity > line.giftQuantity - line.giftOutQuantity)
                {
                    throw new ApiException($"商品[{d.productName}]超出订单未发货数量");
                }
                return line;
            }).ToList();
        }

        /// <summary>
        /// 审核销售单：按订单时计入订单的已发货数量；出库（减仓库库存），设置了库存不足禁止销售时先查库存
        /// </summary>
        private static object SellAudit(ApiCall call)
        {
            var data = call.Data;
            var full = Sell(call);
            var t = full.ticket;
            var order = t.orderId > 0 ? Order(data, t.orderId) : null;
            var lines = order != null ? SellableLines(order, t, full.details) : null;
            if (data.wholesaleSetting.notAllowSellWhenStockShort == "1")
            {
                foreach (var g in full.details.GroupBy(o => o.specId))
                {
                    var (product, _) = Spec(data, g.Key);
                    if (product?.stockFlag == 1 && StockOf(data, t.warehouseId, g.Key) < g.Sum(o => o.outQuantity + o.giftOutQuantity))
                    {
                        throw new ApiException($"商品[{g.First().productName}]库存不足");
                    }
                }
            }
            Confirm(call, t);
            for (var i = 0; i < full.details.Count; i++)
            {
                var d = full.details[i];
                MoveStock(data, t.warehouseId, d.specId, d.batchNo, d.productionDate, -(d.outQuantity + d.giftOutQuantity));
                if (lines?[i] is { } line)
                {
                    line.outQuantity += d.outQuantity;
                    line.giftOutQuantity += d.giftOutQuantity;
                    line.refStatus = line.outQuantity >= line.quantity && line.giftOutQuantity >= line.giftQuantity ? RefAll : RefPart;
                }
            }
            if (order != null)
            {
                order.ticket.outQuantity = order.details.Sum(o => o.outQuantity);
                order.ticket.outAmount = order.details.Sum(o => MathUtil.Multiply2Fix(o.outQuantity, o.price));
                order.ticket.refStatus = order.details.All(o => o.refStatus == RefAll) ? RefAll : RefPart;
            }
            return null;
        }

        #endregion

        #region 批发退货

        private static WholesaleReturnFullVModel Return(ApiCall call) =>
            call.Data.wholesaleReturns.FirstOrDefault(o => o.ticket.id == Id(call)) ?? throw new ApiException("批发退货单不存在");

        private static WholesaleReturnFullVModel FullReturn(SelvitiaData data, WholesaleReturnFullVModel full)
        {
            foreach (var d in full.details)
            {
                FillProduct(data, full.ticket.warehouseId, d.specId, (p, s, stock) =>
                {
                    d.stockFlag = p.stockFlag;
                    d.salePrice = s.salePrice;
                    d.storageAddress = p.storageAddress;
                    d.warehouseStock = stock;
                });
            }
            return full;
        }

        private static object ReturnList(ApiCall call)
        {
            call.NeedSession();
            var req = call.Body<WholesaleReturnQueryRequest>();
            var rows = Filter(call.Data, call.Data.wholesaleReturns, o => o.ticket, req, req.customerKeyword, req.status);
            if (req.balanceStatus >= 0)
            {
                rows = rows.Where(o => o.ticket.balanceStatus == req.balanceStatus);
            }
            return Page(rows.Select(o =>
            {
                var row = Row(call.Data, o.ticket, o.ticket.customerName, o.ticket.warehouseName, o.ticket.amount);
                row["orderNo"] = o.ticket.orderNo;
                row["balanceStatus"] = o.ticket.balanceStatus;
                return row;
            }), req);
        }

        /// <summary>
        /// 保存批发退货单（草稿）。按销售单退货（orderId 为销售单id）时，销售单须已审核，客户相同，明细须是该单的明细
        /// </summary>
        private static object ReturnSubmit(ApiCall call)
        {
            var data = call.Data;
            var body = call.Body<TicketSubmit<WholesaleReturnExtendVModel, WholesaleReturnDetailExtendVModel>>();
            var t = body.ticket ?? throw new ApiException("单据不能为空");
            var saved = t.id > 0 ? data.wholesaleReturns.FirstOrDefault(o => o.ticket.id == t.id) ?? throw new ApiException("批发退货单不存在") : null;
            var (customer, warehouse) = Header(call, t, saved?.ticket, body.details, "WR", data.wholesaleReturns.Select(o => o.ticket.no));
            t.orderNo = t.orderId > 0 ? Sell(data, t.orderId).ticket.no : string.Empty;
            if (t.orderId > 0)
            {
                ReturnableLines(Sell(data, t.orderId), t, body.details);
            }
            t.customerName = customer.name;
            t.contact = customer.contact;
            t.mobile = customer.mobile;
            t.customerAddress = customer.address;
            t.warehouseName = warehouse.name;
            t.balanceStatus = 0;
            foreach (var d in body.details)
            {
                d.id = data.NewId();
                d.tenantId = t.tenantId;
                d.ticketId = t.id;
                d.ticketNo = t.no;
                d.storeId = t.storeId;
                d.storeNo = t.storeNo;
                d.warehouseId = t.warehouseId;
                d.warehouseNo = t.warehouseNo;
            }
            t.amount = body.details.Sum(o => o.amount);
            var full = new WholesaleReturnFullVModel { ticket = t, details = body.details };
            if (saved != null)
            {
                data.wholesaleReturns[data.wholesaleReturns.IndexOf(saved)] = full;
            }
            else
            {
                data.wholesaleReturns.Add(full);
            }
            return new BaseTicketVModel { ticketId = t.id, ticketNo = t.no };
        }

        /// <summary>
        /// The sale lines a return's lines give back (null for a line not taken from the sale); refuses a return past
        /// what the sale has left to return.
        /// </summary>
        private static List<WholesaleSellDetailExtendVModel> ReturnableLines(WholesaleSellFullVModel sell, WholesaleReturnVModel t, List<WholesaleReturnDetailExtendVModel> details)
        {
            if (sell.ticket.status != Checked)
            {
                throw new ApiException($"批发销售单[{sell.ticket.no}]未审核");
            }
            if (sell.ticket.customerId != t.customerId)
            {
                throw new ApiException("退货单的客户与销售单不一致");
            }
            return details.Select(d =>
            {
                if (d.sellDetailId == 0)
                {
                    return null;
                }
                var line = sell.details.FirstOrDefault(o => o.id == d.sellDetailId) ?? throw new ApiException($"商品[{d.productName}]不在销售单中");
                if (d.returnQuantity > line.outQuantity - line.returnQuantity || d.returnGiftQuantity > line.giftOutQuantity - line.returnGiftQuantity)
                {
                    throw new ApiException($"商品[{d.productName}]超出销售单可退数量");
                }
                return line;
            }).ToList();
        }

        /// <summary>
        /// 审核退货单：按销售单时计入销售单的已退数量；入库（加回仓库库存）
        /// </summary>
        private static object ReturnAudit(ApiCall call)
        {
            var data = call.Data;
            var full = Return(call);
            var t = full.ticket;
            var sell = t.orderId > 0 ? Sell(data, t.orderId) : null;
            var lines = sell != null ? ReturnableLines(sell, t, full.details) : null;
            Confirm(call, t);
            for (var i = 0; i < full.details.Count; i++)
            {
                var d = full.details[i];
                MoveStock(data, t.warehouseId, d.specId, d.batchNo, d.productionDate, d.returnQuantity + d.returnGiftQuantity);
                if (lines?[i] is { } line)
                {
                    line.returnQuantity += d.returnQuantity;
                    line.returnGiftQuantity += d.returnGiftQuantity;
                }
            }
            if (sell != null)
            {
                sell.ticket.refStatus = sell.details.All(o => o.returnQuantity >= o.outQuantity && o.returnGiftQuantity >= o.giftOutQuantity) ? RefAll : RefPart;
            }
            return null;
        }

        #endregion
    }
}
