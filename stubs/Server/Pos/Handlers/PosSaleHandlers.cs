// Stand-in for the backend that can't be had: the cashier sale's quick product creation (CommonApi.SearchNewProduct,
// CreateNewProduct): product.quick.create.check answers whether a barcode is free and the defaults for a new product,
// product.quick.create creates the product and its default spec (the store's product follows from the spec).
using DALLALIN.RENRIRA.AndroidModel;

namespace StandIn.Server.Pos.Handlers
{
    public static class PosSaleHandlers
    {
        public static void Register(PosBackend backend)
        {
            backend.Register("product.quick.create.check", QuickCreateCheck);
            backend.Register("product.quick.create", QuickCreate);
        }

        /// <summary>
        /// 条码检查：条码已被商品或规格用了时 exists；新商品的默认类别、单位、供应商
        /// </summary>
        private static object QuickCreateCheck(PosCall call)
        {
            var data = call.Data;
            var barcode = call.Str("Barcode");
            if (string.IsNullOrWhiteSpace(barcode))
            {
                throw new PosApiException("条码为空");
            }
            return new Dictionary<string, object>
            {
                ["exists"] = BarcodeUsed(data, barcode),
                ["productInfo"] = new Dictionary<string, string> { ["barCode"] = barcode },
                ["productDefault"] = new Dictionary<string, string>
                {
                    ["categoryId"] = data.categories.FirstOrDefault()?.Id,
                    ["unitId"] = data.units.FirstOrDefault()?.Id,
                    ["supplierId"] = data.suppliers.FirstOrDefault()?.Id,
                },
            };
        }

        /// <summary>
        /// 新建商品：商品与默认规格（条码为规格条码），商品数据的版本加一；答复商品、规格与门店商品
        /// </summary>
        private static object QuickCreate(PosCall call)
        {
            var data = call.Data;
            var barcode = call.Str("barCode")?.Trim();
            var name = call.Str("name")?.Trim();
            if (string.IsNullOrEmpty(barcode) || string.IsNullOrEmpty(name))
            {
                throw new PosApiException("条码与商品名称不能为空");
            }
            if (!decimal.TryParse(call.Str("salePrice"), out var salePrice) || salePrice < 0m)
            {
                throw new PosApiException("售价不正确");
            }
            decimal.TryParse(call.Str("purPrice"), out var purPrice);
            decimal.TryParse(call.Str("vipPrice"), out var vipPrice);
            lock (data)
            {
                if (BarcodeUsed(data, barcode))
                {
                    throw new PosApiException($"条码[{barcode}]的商品已存在");
                }
                var category = data.categories.FirstOrDefault(o => o.Id == call.Str("categoryId")) ?? data.categories.FirstOrDefault();
                var product = new Product
                {
                    Id = data.NewId(),
                    TenantId = data.tenant.id,
                    CategoryId = category?.Id,
                    CategoryPath = category?.Path,
                    Type = 1,
                    No = (data.products.Select(o => long.TryParse(o.No, out var no) ? no : 0).DefaultIfEmpty(0).Max() + 1).ToString(),
                    BarCode = barcode,
                    SubNo = barcode,
                    AllCode = barcode,
                    Name = name,
                    ShortName = name,
                    UnitId = call.Str("unitId"),
                    ProductArea = call.Str("productArea"),
                    ValidDays = call.Int("validDays"),
                    Status = 1,
                    PosSellFlag = 1,
                    PromotionFlag = 1,
                    WeightFlag = call.Int("weightFlag"),
                    WeightWay = call.Int("weightWay"),
                    CreateUser = call.Str("workerNo"),
                    CreateDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                };
                var spec = new ProductSpec
                {
                    Id = data.NewId(),
                    TenantId = data.tenant.id,
                    ProductId = product.Id,
                    Specification = data.units.FirstOrDefault(o => o.Id == product.UnitId)?.Name ?? "默认",
                    SpecCode = barcode,
                    IsDefault = 1,
                    PurchaseSpec = "1",
                    SalePrice = salePrice,
                    PurPrice = purPrice,
                    VipPrice = vipPrice > 0m ? vipPrice : salePrice,
                };
                data.products.Add(product);
                data.productSpecs.Add(spec);
                data.dataVersions["PRODUCT"] = data.DataVersion("PRODUCT") + 1;
                return new Dictionary<string, object>
                {
                    ["product"] = product,
                    ["specList"] = new List<ProductSpec> { spec },
                    ["storeProductList"] = data.StoreProducts(call.StoreId).Where(o => o.SpecId == spec.Id).ToList(),
                };
            }
        }

        private static bool BarcodeUsed(PosData data, string barcode)
        {
            return data.products.Any(o => o.DeleteFlag == 0 && o.BarCode == barcode) || data.productSpecs.Any(o => o.DeleteFlag == 0 && o.SpecCode == barcode);
        }
    }
}
