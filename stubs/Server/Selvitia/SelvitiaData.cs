// Stand-in for the backend that can't be had: the SELVITIA data kept in memory, read at start from the
// "selvitia" section of seed.json. The rows are the client's own 005 view-model classes, plus a few
// server-side shapes (tenant, worker password/price rights, products with specs, stock).
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Member;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.OnlinePay;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Product;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIn.Server.Selvitia
{
    /// <summary>
    /// All SELVITIA data of the stand-in. Handlers work on it under <see cref="SelvitiaBackend"/>'s lock.
    /// </summary>
    public class SelvitiaData
    {
        public SeedTenant tenant { get; set; } = new();
        public SeedAppVersion appVersion { get; set; } = new();
        public List<StoreVModel> stores { get; set; } = [];
        public List<WarehouseVModel> warehouses { get; set; } = [];
        public List<SeedWorker> workers { get; set; } = [];
        public List<ProductCategoryVModel> categories { get; set; } = [];
        public List<ProductBrandVModel> brands { get; set; } = [];
        public List<SupplierVModel> suppliers { get; set; } = [];
        public List<CustomerAreaVModel> customerAreas { get; set; } = [];
        public List<CustomerLevelVModel> customerLevels { get; set; } = [];
        public List<CustomerRouteVModel> customerRoutes { get; set; } = [];
        public List<CustomerVModel> customers { get; set; } = [];
        public List<PayModeVModel> payModes { get; set; } = [];
        public List<BaseParameterVModel> baseParameters { get; set; } = [];
        public List<MemberTypeVModel> memberTypes { get; set; } = [];
        public List<MemberLevelVModel> memberLevels { get; set; } = [];
        public List<MemberCardTypeVModel> memberCardTypes { get; set; } = [];
        public List<MemberTagGroupVModel> memberTagGroups { get; set; } = [];
        public List<MemberTagVModel> memberTags { get; set; } = [];
        public List<MemberVModel> members { get; set; } = [];
        public List<MemberCardVModel> memberCards { get; set; } = [];
        public MemberSettingVModel memberSetting { get; set; } = new();
        public List<SeedMemberTagLink> memberTagLinks { get; set; } = [];
        public List<MemberCardRechargeSchemeResponse> memberRechargeSchemes { get; set; } = [];
        public List<MemberCardRechargeResponse> memberRecharges { get; set; } = [];
        public PayParameterVModel payParameter { get; set; }
        public PayParameterVModel memberPayParameter { get; set; }
        public List<OnlinePayVModel> onlinePays { get; set; } = [];
        public List<SeedProduct> products { get; set; } = [];
        public List<SeedStock> stocks { get; set; } = [];
        public ProductSettingVModel productSetting { get; set; } = new();
        public WholesaleSettingVModel wholesaleSetting { get; set; } = new();
        public List<WholesaleOrderFullVModel> wholesaleOrders { get; set; } = [];
        public List<WholesaleSellFullVModel> wholesaleSells { get; set; } = [];
        public List<WholesaleReturnFullVModel> wholesaleReturns { get; set; } = [];
        public PurchaseSettingVModel purchaseSetting { get; set; } = new();
        public List<SupplierPeopleVModel> supplierPeoples { get; set; } = [];
        public List<PurchaseOrderFullVModel> purchaseOrders { get; set; } = [];
        public List<PurchaseReceiptFullVModel> purchaseReceipts { get; set; } = [];
        public List<PurchaseReturnFullVModel> purchaseReturns { get; set; } = [];

        private long _lastId;

        /// <summary>
        /// A fresh id for a new row, above every id the seed holds.
        /// </summary>
        public long NewId() => Interlocked.Increment(ref _lastId);

        /// <summary>
        /// Reads the "selvitia" section of the seed file.
        /// </summary>
        public static SelvitiaData Load(string seedFile, JsonSerializerSettings settings)
        {
            var root = JObject.Parse(File.ReadAllText(seedFile));
            var data = root["selvitia"]?.ToObject<SelvitiaData>(JsonSerializer.Create(settings)) ?? new SelvitiaData();
            data.FillTenant();
            data._lastId = 10000;
            return data;
        }

        /// <summary>
        /// Rows of the seed leave tenantId out; every row belongs to the one tenant.
        /// </summary>
        private void FillTenant()
        {
            IEnumerable<object> rows = new IEnumerable<object>[]
            {
                stores, warehouses, workers, brands, suppliers, customerRoutes, customers, payModes, memberTypes,
                memberLevels, memberCardTypes, memberTagGroups, memberTags, members, memberCards,
            }.SelectMany(o => o);
            foreach (var row in rows)
            {
                var prop = row.GetType().GetProperty("tenantId");
                if (prop != null && string.IsNullOrEmpty(prop.GetValue(row) as string))
                {
                    prop.SetValue(row, tenant.id);
                }
            }
        }

        public StoreVModel Store(long id) => stores.FirstOrDefault(o => o.id == id);

        public SeedWorker Worker(long id) => workers.FirstOrDefault(o => o.id == id);
    }

    /// <summary>
    /// 商家
    /// </summary>
    public class SeedTenant
    {
        public string id { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// The newest app version the server offers (get.new.version).
    /// </summary>
    public class SeedAppVersion
    {
        public string versionNum { get; set; } = "1.0.0";
        public int forceUpload { get; set; }
        public string uploadLog { get; set; }
        public string downloadUrl { get; set; }
    }

    /// <summary>
    /// A worker as the server keeps it: the client's WorkerVModel (passwd holds the login password) plus the
    /// price rights the login answers with, as comma-joined PriceType signs.
    /// </summary>
    public class SeedWorker : WorkerVModel
    {
        public string viewPriceAuth { get; set; }
        public string editPriceAuth { get; set; }

        /// <summary>
        /// The worker as sent to the client: a plain WorkerVModel without the password.
        /// </summary>
        public WorkerVModel ToVModel()
        {
            var plain = JsonSerializer.Create();
            var result = JObject.FromObject(this, plain).ToObject<WorkerVModel>(plain);
            result.passwd = string.Empty;
            return result;
        }
    }

    /// <summary>
    /// 商品（含规格）
    /// </summary>
    public class SeedProduct
    {
        public long id { get; set; }
        public string no { get; set; }
        public string name { get; set; }
        public int productType { get; set; }
        public long categoryId { get; set; }
        public long brandId { get; set; }
        public long supplierId { get; set; }
        public long unitId { get; set; }
        public string unitName { get; set; }
        public int stockFlag { get; set; } = 1;
        public int batchStockFlag { get; set; }
        public int validDays { get; set; }
        public decimal purchaseSpec { get; set; } = 1;
        public decimal saleTax { get; set; }
        public string storageAddress { get; set; }
        public int status { get; set; } = 1;
        public List<SeedSpec> specs { get; set; } = [];
    }

    /// <summary>
    /// 商品规格：子编码（条码）与各价格
    /// </summary>
    public class SeedSpec
    {
        public long id { get; set; }
        public string subNo { get; set; }
        public string specName { get; set; }
        public decimal purPrice { get; set; }
        public decimal salePrice { get; set; }
        public decimal batchPrice { get; set; }
        public decimal vipPrice { get; set; }
    }

    /// <summary>
    /// 库存：某仓库某规格的数量（批次商品带批次号）
    /// </summary>
    public class SeedStock
    {
        public long warehouseId { get; set; }
        public long specId { get; set; }
        public string batchNo { get; set; }
        public DateTime productionDate { get; set; }
        public decimal quantity { get; set; }
    }
}
