// Stand-in for the backend that can't be had: the POS stock, deposit and gift-card reports. Stock is the seed's
// quantity of each product spec in each warehouse (a spec the seed leaves out has none), summed by product, store,
// warehouse, category or brand; the deposit reports read the deposit orders and the picks the POS uploaded; the
// gift-card trades are the gift-card sale orders and the gift-card pays of the sale orders the POS uploaded.
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Common;
using Newtonsoft.Json.Linq;
using static StandIn.Server.Pos.Handlers.PosTakeoutDepositHandlers;

namespace StandIn.Server.Pos.Handlers
{
    public static class PosReportHandlers
    {
        public static void Register(PosBackend backend)
        {
            backend.Register("stock.summary.product", call => StockSummary(call, o => o.Spec.Id, ProductColumns));
            backend.Register("stock.summary.store", call => StockSummary(call, o => o.Store?.Id, o => new JObject
            {
                ["storeId"] = o.Store?.Id, ["storeNo"] = o.Store?.Code, ["storeName"] = o.Store?.Name,
            }));
            backend.Register("stock.summary.warehouse", call => StockSummary(call, o => $"{o.Warehouse.Id}-{o.Spec.Id}", o => WarehouseColumns(o, ProductColumns(o))));
            backend.Register("stock.summary.category", call => StockSummary(call, o => o.Category?.Id, o => new JObject
            {
                ["categoryId"] = o.Category?.Id, ["categoryCode"] = o.Category?.Code, ["categoryName"] = o.Category?.Name ?? "未分类",
            }));
            backend.Register("stock.summary.brand", call => StockSummary(call, o => o.Product.BrandId, o => new JObject
            {
                ["brandId"] = o.Product.BrandId, ["brandName"] = o.Brand?.Name ?? "无品牌",
            }));
            backend.Register("stock.summary.warehouse.extend", call => StockSummary(call, o => $"{o.Warehouse.Id}-{o.Spec.Id}", o => WarehouseColumns(o, new JObject { ["specId"] = o.Spec.Id, ["productId"] = o.Product.Id })));
            backend.Register("stock.summary.warehouse.extend.signSpec", call => StockSummary(call, o => $"{o.Warehouse.Id}-{o.Spec.Id}", o => WarehouseColumns(o, new JObject { ["specId"] = o.Spec.Id, ["productId"] = o.Product.Id })));

            backend.Register("deposit.record.rpt", DepositRecords);
            backend.Register("pick.record.rpt", call => Page(call, Picks(call).Where(o => Is(call.Str("TakeNo"), o.TakeNo) && Is(call.Str("DepositNo"), o.DepositNo)
                && Is(call.Str("WorkerNo"), o.WorkerNo) && Has(call.Str("Phone"), o.Mobile) && Has(call.Str("ProductNo"), o.ProductNo) && Has(call.Str("Name"), o.ProductName)
                && Is(call.Str("StoreId"), o.DepositStoreId)).Select(o => o.Info)));
            backend.Register("product.residue.rpt", call => Page(call, DepositLines(call).Select(o => o.Info)));
            backend.Register("item.sum.rpt", call => Page(call, DepositLines(call).GroupBy(o => o.SpecId).Select(g =>
            {
                var sum = g.First().Info.CopyFrom<DepositProductInfo, DepositProductInfo>();
                sum.DepositNo = sum.SetDate = null;
                sum.StoreName = string.Join("、", g.Select(o => o.Info.StoreName).Distinct());
                sum.DepositQuantity = g.Sum(o => o.Info.DepositQuantity);
                sum.ReceiveQuantity = g.Sum(o => o.Info.ReceiveQuantity);
                sum.ResidueQuantity = g.Sum(o => o.Info.ResidueQuantity);
                return sum;
            })));
            backend.Register("store.cross.pick.rpt", call => CrossPicks(call, o => o.StoreId == call.Terminal.storeId || o.DepositStoreId == call.Terminal.storeId));
            backend.Register("headquarters.cross.pick.rpt", call => CrossPicks(call, o => true));

            backend.Register("giftcard.trade.query", GiftCardTrades);
        }

        /// <summary>
        /// One page of <paramref name="rows"/> with the count of them all.
        /// </summary>
        private static BasePagerResponseData<T> Page<T>(PosCall call, IEnumerable<T> rows)
        {
            var list = rows.ToList();
            return new BasePagerResponseData<T> { ListData = Paged(call, list), TotalCount = list.Count };
        }

        #region 库存

        /// <summary>
        /// One spec's stock in one warehouse, with what the summaries show of it.
        /// </summary>
        private record StockLine(Warehouse Warehouse, StoreInfo Store, Product Product, ProductSpec Spec, ProductCategory Category, ProductBrand Brand, string Unit, decimal Quantity);

        /// <summary>
        /// Every spec in every warehouse in the call's scope (a store: its warehouse; a warehouse; else all), the product
        /// filters applied: ids, 助记码, name, category (with its sub-categories), brand, code and sub-unit code.
        /// </summary>
        private static IEnumerable<StockLine> StockLines(PosCall call)
        {
            var data = call.Data;
            var storeId = call.Str("storeId");
            var warehouseId = call.Str("warehouseId");
            var storeWarehouse = string.IsNullOrEmpty(storeId) ? null : data.Store(storeId)?.WarehouseId ?? "";
            var productIds = call.Body()["productId"] is JArray ids ? ids.Select(o => o.ToString()).ToList() : null;
            var specIds = (call.Str("specIds") ?? call.Str("specId"))?.Split(',', StringSplitOptions.RemoveEmptyEntries);
            var categoryId = call.Str("categoryId");
            var productNo = call.Str("productNo");
            foreach (var warehouse in data.warehouses.Where(o => Is(warehouseId, o.Id) && Is(storeWarehouse, o.Id)))
            {
                foreach (var spec in data.productSpecs)
                {
                    var product = data.products.FirstOrDefault(o => o.Id == spec.ProductId);
                    if (product == null || (productIds is { Count: > 0 } && !productIds.Contains(product.Id)) || (specIds != null && !specIds.Contains(spec.Id))
                        || !Has(call.Str("rem"), product.Rem) || !Has(call.Str("productName"), product.Name, product.ShortName)
                        || !(string.IsNullOrEmpty(categoryId) || (product.CategoryPath ?? product.CategoryId ?? "").Split(',').Contains(categoryId))
                        || !Is(call.Str("brandId"), product.BrandId) || !Has(productNo, product.No, product.BarCode, spec.SpecCode) || !Has(call.Str("subNo"), product.SubNo))
                    {
                        continue;
                    }
                    yield return new StockLine(warehouse, data.stores.FirstOrDefault(o => o.WarehouseId == warehouse.Id), product, spec,
                        data.categories.FirstOrDefault(o => o.Id == product.CategoryId), data.brands.FirstOrDefault(o => o.Id == product.BrandId),
                        data.units.FirstOrDefault(o => o.Id == product.UnitId)?.Name,
                        data.stocks.Where(o => o.warehouseId == warehouse.Id && o.specId == spec.Id).Sum(o => o.quantity));
                }
            }
        }

        private static JObject ProductColumns(StockLine line) => new()
        {
            ["productId"] = line.Product.Id, ["specId"] = line.Spec.Id, ["productNo"] = line.Spec.SpecCode ?? line.Product.BarCode, ["subNo"] = line.Product.SubNo,
            ["productName"] = line.Product.Name, ["specName"] = line.Spec.Specification, ["categoryName"] = line.Category?.Name, ["brandName"] = line.Brand?.Name,
            ["unitName"] = line.Unit, ["purPrice"] = line.Spec.PurPrice, ["salePrice"] = line.Spec.SalePrice,
        };

        private static JObject WarehouseColumns(StockLine line, JObject columns)
        {
            columns["warehouseId"] = line.Warehouse.Id;
            columns["warehouseNo"] = line.Warehouse.No;
            columns["storeName"] = line.Store?.Name;
            return columns;
        }

        /// <summary>
        /// 库存汇总：按 <paramref name="key"/> 合计数量、成本金额与零售金额；isNonzero=1 不要零库存，startInput/endInput 为数量的上下限；
        /// isAgg 时另给全部行的合计
        /// </summary>
        private static object StockSummary(PosCall call, Func<StockLine, string> key, Func<StockLine, JObject> columns)
        {
            var min = decimal.TryParse(call.Str("startInput"), out var start) ? start : (decimal?)null;
            var max = decimal.TryParse(call.Str("endInput"), out var end) ? end : (decimal?)null;
            var rows = StockLines(call).GroupBy(key).Select(g =>
            {
                var row = columns(g.First());
                row["quantity"] = g.Sum(o => o.Quantity);
                row["costAmount"] = g.Sum(o => o.Quantity * o.Spec.PurPrice);
                row["saleAmount"] = g.Sum(o => o.Quantity * o.Spec.SalePrice);
                return row;
            }).Where(o => (call.Int("isNonzero") != 1 || o.Value<decimal>("quantity") != 0)
                && (min == null || o.Value<decimal>("quantity") >= min) && (max == null || o.Value<decimal>("quantity") <= max)).ToList();
            var page = Page(call, rows);
            if (bool.TryParse(call.Str("isAgg"), out var isAgg) && isAgg)
            {
                page.SumData = new JObject
                {
                    ["quantity"] = rows.Sum(o => o.Value<decimal>("quantity")),
                    ["costAmount"] = rows.Sum(o => o.Value<decimal>("costAmount")),
                    ["saleAmount"] = rows.Sum(o => o.Value<decimal>("saleAmount")),
                };
            }
            return page;
        }

        #endregion

        #region 寄存

        /// <summary>
        /// The uploaded deposit orders, oldest first, read as the POS sent them (taking back raises their lines' ReceiveQuantity).
        /// </summary>
        private static IEnumerable<DepositOrder> DepositOrders(PosCall call) => call.Data.DepositOrders.Values.OrderBy(o => o.Time).Select(o => o.Body.ToObject<DepositOrder>());

        private static Product ProductOf(PosCall call, string specId)
        {
            var spec = call.Data.productSpecs.FirstOrDefault(o => o.Id == specId);
            return call.Data.products.FirstOrDefault(o => o.Id == spec?.ProductId);
        }

        /// <summary>
        /// 寄存记录：按寄存门店、操作人、单号（寄存单号或消费单号）、电话、状态（DepositType：0未取 1部分取货 2已取完）与寄存时间
        /// </summary>
        private static object DepositRecords(PosCall call)
        {
            var no = call.Str("TradeNo");
            var rows = DepositOrders(call).Select(order =>
            {
                var items = DepositItems(order).Select(o => new DepositRecordDetail
                {
                    ProductNo = ProductOf(call, o.SpecId)?.BarCode, ProductName = o.ProductName, SpecName = o.SpecName,
                    DepositQuantity = o.DepositQuantity, ReceiveQuantity = o.ReceiveQuantity, ResidueQuantity = o.Quantity,
                }).ToList();
                var info = order.CopyFrom<DepositOrder, DepositRecordInfo>();
                info.Items = items;
                info.DepositQuantity = items.Sum(o => o.DepositQuantity);
                info.ReceiveQuantity = items.Sum(o => o.ReceiveQuantity);
                info.ResidueQuantity = items.Sum(o => o.ResidueQuantity);
                info.Status = info.ReceiveQuantity == 0 ? 0 : info.ResidueQuantity > 0 ? 1 : 2;
                return info;
            }).Where(o => Is(call.Str("QueryStoreId"), o.StoreId) && Is(call.Str("WorkerNo"), o.WorkerNo) && (string.IsNullOrEmpty(no) || no == o.OrderNo || no == o.TradeNo)
                && Has(call.Str("Mobile"), o.Mobile) && Is(call.Str("DepositType"), o.Status.ToString()) && InRange(call, o.SetDate));
            return Page(call, rows.Reverse());
        }

        /// <summary>
        /// Every line of every deposit order in the store, category, brand, code, name and deposit time asked for.
        /// </summary>
        private static IEnumerable<(string SpecId, DepositProductInfo Info)> DepositLines(PosCall call)
        {
            var categoryId = call.Str("CategoryId");
            foreach (var order in DepositOrders(call).Reverse().Where(o => Is(call.Str("StoreId"), o.StoreId) && InRange(call, o.SetDate)))
            {
                foreach (var item in DepositItems(order))
                {
                    var product = ProductOf(call, item.SpecId);
                    if (!Is(call.Str("BrandId"), product?.BrandId) || !(string.IsNullOrEmpty(categoryId) || (product?.CategoryPath ?? "").Split(',').Contains(categoryId))
                        || !Has(call.Str("ProductNo"), product?.BarCode, product?.No) || !Has(call.Str("ProductName"), item.ProductName) || !Has(call.Str("SubNo"), product?.SubNo))
                    {
                        continue;
                    }
                    yield return (item.SpecId, new DepositProductInfo
                    {
                        DepositNo = order.OrderNo, SetDate = order.SetDate, StoreName = order.StoreName, ProductNo = product?.BarCode,
                        ProductName = item.ProductName, SpecName = item.SpecName,
                        CategoryName = call.Data.categories.FirstOrDefault(o => o.Id == product?.CategoryId)?.Name,
                        BrandName = call.Data.brands.FirstOrDefault(o => o.Id == product?.BrandId)?.Name,
                        DepositQuantity = item.DepositQuantity, ReceiveQuantity = item.ReceiveQuantity, ResidueQuantity = item.Quantity,
                    });
                }
            }
        }

        /// <summary>
        /// One line of a pick as the reports show it, with the store it was taken in and the store of its deposit.
        /// </summary>
        private record PickLine(string StoreId, string DepositStoreId, string TakeNo, string DepositNo, string WorkerNo, string Mobile, string ProductNo, string ProductName, CrossPickList Info);

        /// <summary>
        /// Every line taken back, newest first, in the time asked for.
        /// </summary>
        private static IEnumerable<PickLine> Picks(PosCall call)
        {
            foreach (var upload in Enumerable.Reverse(call.Data.DepositPicks))
            {
                var pick = upload.Body.ToObject<DepositOrder>();
                var deposit = DepositOrders(call).FirstOrDefault(o => o.OrderNo == pick.OrderNo);
                if (!InRange(call, pick.SetDate))
                {
                    continue;
                }
                foreach (var item in pick.Items?.Where(o => !string.IsNullOrEmpty(o.SpecId)) ?? [])
                {
                    var info = new CrossPickList
                    {
                        TakeNo = upload.ServerId, DepositNo = pick.OrderNo, StoreName = pick.StoreName ?? call.Data.Store(upload.StoreId)?.Name, DepositStoreName = deposit?.StoreName,
                        MemberName = pick.MemberName, Mobile = pick.Mobile, ProductNo = ProductOf(call, item.SpecId)?.BarCode, ProductName = item.ProductName, SpecName = item.SpecName,
                        Quantity = item.Quantity, WorkerNo = pick.WorkerNo, WorkerName = pick.WorkerName, TakeTime = pick.SetDate,
                    };
                    yield return new PickLine(upload.StoreId, deposit?.StoreId, info.TakeNo, info.DepositNo, info.WorkerNo, info.Mobile, info.ProductNo, info.ProductName, info);
                }
            }
        }

        /// <summary>
        /// 跨店取货：取货门店不是寄存门店的；按寄存门店（DStoreId）、取货门店（PStoreId）、电话与取货单号
        /// </summary>
        private static object CrossPicks(PosCall call, Func<PickLine, bool> scope)
        {
            return Page(call, Picks(call).Where(o => o.StoreId != o.DepositStoreId && scope(o) && Is(call.Str("DStoreId"), o.DepositStoreId) && Is(call.Str("PStoreId"), o.StoreId)
                && Has(call.Str("Mobile"), o.Mobile) && Is(call.Str("TradeNo"), o.TakeNo)).Select(o => o.Info));
        }

        #endregion

        #region 礼品卡

        /// <summary>
        /// 礼品卡交易查询：本店的售卡单（gift.card.sale.order.upload）与上传的销售单里的礼品卡支付（支付方式 10），
        /// 按交易号、凭证号（不带为全部），最新的在前；应答本身为第一笔
        /// </summary>
        private static object GiftCardTrades(PosCall call)
        {
            var data = call.Data;
            string WorkerName(string no) => data.workers.FirstOrDefault(o => o.No == no)?.Name;
            var sales = data.member.GiftCardSales.Where(o => o.StoreId == call.Terminal.storeId).Select(o =>
            {
                var items = (o.Body["items"] as JArray ?? []).ToObject<List<GiftCard>>();
                return new GiftCardPayResponse
                {
                    TradeType = "售卡", TradeNo = o.Body.Value<string>("tradeNo"), VoucherNo = o.ServerId,
                    CardNo = string.Join("、", items.Select(x => x.CardNo)), TotalAmount = o.Body.Value<decimal>("paidAmount"), AftAmount = items.Sum(x => x.FaceAmount),
                    WorkerNo = o.Body.Value<string>("workerNo"), WorkerName = WorkerName(o.Body.Value<string>("workerNo")), StoreName = o.Body.Value<string>("shopName"),
                    PosNo = o.PosNo, TradeTime = o.Body.Value<string>("finishDate"),
                };
            });
            var pays = data.Orders.Values.Where(o => o.StoreId == call.Terminal.storeId).SelectMany(o => (o.Body["pays"] as JArray ?? []).OfType<JObject>()
                .Where(p => p.Value<string>("no") == "10").Select(p => new GiftCardPayResponse
                {
                    TradeType = "支付", TradeNo = o.Body.Value<string>("tradeNo"), PayNo = p.Value<string>("payNo"), VoucherNo = p.Value<string>("voucherNo"),
                    CardNo = p.Value<string>("cardNo"), TotalAmount = p.Value<decimal>("paidAmount"), AftAmount = p.Value<decimal>("cardAftAmount"),
                    WorkerNo = o.Body.Value<string>("workerNo"), WorkerName = o.Body.Value<string>("workerName"), StoreName = o.Body.Value<string>("storeName"),
                    PosNo = o.PosNo, TradeTime = p.Value<string>("payTime") ?? o.Body.Value<string>("finishDate"),
                }));
            var trades = sales.Concat(pays).Where(o => Is(call.Str("tradeNo"), o.TradeNo) && Is(call.Str("voucherNo"), o.VoucherNo)).OrderByDescending(o => o.TradeTime).ToList();
            var first = trades.FirstOrDefault()?.CopyFrom<GiftCardPayResponse, GiftCardPayResponse>() ?? new GiftCardPayResponse();
            first.Trades = trades;
            return first;
        }

        #endregion
    }
}

namespace StandIn.Server.Pos
{
    /// <summary>
    /// 库存：一个仓库里一个商品规格的数量（种子数据）
    /// </summary>
    public class PosStock
    {
        public string warehouseId { get; set; }
        public string specId { get; set; }
        public decimal quantity { get; set; }
    }
}
