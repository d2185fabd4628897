// Stand-in for the backend that can't be had: the POS data kept in memory, read at start from the "pos"
// section of seed.json. The rows are the POS client's own 007 classes (what the downloads hand out), plus a
// few server-side shapes (tenant, registered terminals, workers with passwords) and what the POS uploaded.
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using StandIn.Server.Pos.Handlers;

namespace StandIn.Server.Pos
{
    /// <summary>
    /// All POS data of the stand-in. Handlers work on it under <see cref="PosBackend"/>'s lock.
    /// </summary>
    public class PosData
    {
        public PosTenant tenant { get; set; } = new();
        public List<StoreInfo> stores { get; set; } = [];
        public List<PosTerminal> terminals { get; set; } = [];
        public List<PosWorker> workers { get; set; } = [];
        public List<PayMode> payModes { get; set; } = [];
        public List<ProductCategory> categories { get; set; } = [];
        public List<ProductBrand> brands { get; set; } = [];
        public List<ProductUnit> units { get; set; } = [];
        public List<Supplier> suppliers { get; set; } = [];
        public List<Warehouse> warehouses { get; set; } = [];
        public List<Product> products { get; set; } = [];
        public List<ProductSpec> productSpecs { get; set; } = [];
        public List<ProductCode> productCodes { get; set; } = [];
        public List<ProductContact> productContacts { get; set; } = [];
        /// <summary>
        /// 商品的供应商（商品编号 → 供应商编号），门店商品带出
        /// </summary>
        public Dictionary<string, string> productSuppliers { get; set; } = [];
        public List<ProductPlus> productPlus { get; set; } = [];
        public List<Member> members { get; set; } = [];
        public List<MemberLevel> memberLevels { get; set; } = [];
        public List<MemberLevelCategoryDiscount> memberLevelCategoryDiscounts { get; set; } = [];
        public List<MemberType> memberTypes { get; set; } = [];
        public List<MemberTagGroup> memberTagGroups { get; set; } = [];
        public List<MemberTag> memberTags { get; set; } = [];
        public List<MemberPointRule> memberPointRules { get; set; } = [];
        public List<MemberPointRuleCategory> memberPointRuleCategories { get; set; } = [];
        public List<MemberPointRuleBrand> memberPointRuleBrands { get; set; } = [];
        public List<MemberCardType> memberCardTypes { get; set; } = [];
        public List<MemberCardTypeConsumeRange> memberCardTypeConsumeRanges { get; set; } = [];
        public List<LineSystemSet> memberSettings { get; set; } = [];
        public List<PromotionTicket> promotionTickets { get; set; } = [];
        public List<PromotionProductBlack> promotionProductBlacks { get; set; } = [];
        public List<PromotionBrand> promotionBrands { get; set; } = [];
        public List<PromotionCategory> promotionCategories { get; set; } = [];
        public List<PromotionProduct> promotionProducts { get; set; } = [];
        public List<PromotionMixRule> promotionMixRules { get; set; } = [];
        public List<PromotionGiftProduct> promotionGiftProducts { get; set; } = [];
        public List<TimesCountProject> timesCountProjects { get; set; } = [];
        public List<TimesCountProjectDetail> timesCountProjectDetails { get; set; } = [];
        public List<PaymentParameter> paymentParameters { get; set; } = [];
        public List<PaymentGroupParameter> paymentGroupParameters { get; set; } = [];
        public List<LineSalesSetting> salesSettings { get; set; } = [];
        public List<AdvertPicture> advertPictures { get; set; } = [];
        public List<AdvertCaption> advertCaptions { get; set; } = [];
        public List<Plateform> plateforms { get; set; } = [];
        public List<BaseParameter> baseParameters { get; set; } = [];
        public List<PrintImg> printImgs { get; set; } = [];
        public List<MakeCategory> makeCategories { get; set; } = [];
        public List<MakeInfo> makeInfos { get; set; } = [];
        public List<WorkerData> workerDatas { get; set; } = [];
        public List<WorkerModule> workerModules { get; set; } = [];
        public List<WorkerRole> workerRoles { get; set; } = [];

        /// <summary>
        /// 库存：各仓库各商品规格的数量（没有的为 0）
        /// </summary>
        public List<PosStock> stocks { get; set; } = [];

        /// <summary>
        /// 微店（外卖）订单；OrderStatus: 2待处理 3待发货 4已发货 5已完成 6已退单 11待自提 12退单申请 -1已取消
        /// </summary>
        public List<PosMallOrder> takeoutOrders { get; set; } = [];

        /// <summary>
        /// 拼团订单；Status: 1待处理 2已发货 3已收货
        /// </summary>
        public List<PosGroupbyOrder> groupbyOrders { get; set; } = [];

        /// <summary>
        /// The member side beside members: schemes, gift cards, gifts, passwords and what the member calls record.
        /// </summary>
        public PosMemberData member { get; set; } = new();

        /// <summary>
        /// store.config per store id: the store's settings as the client reads them after decrypting.
        /// </summary>
        public Dictionary<string, StoreConfigResponse> storeConfigs { get; set; } = [];

        /// <summary>
        /// The server's version of each data type (server.data.version); a type the seed leaves out is at 1.
        /// </summary>
        public Dictionary<string, long> dataVersions { get; set; } = [];

        /// <summary>
        /// store.notice.lists: the notices sent to the stores.
        /// </summary>
        public List<PosNotice> notices { get; set; } = [];

        /// <summary>
        /// server.version.get.new: the newest client version of each terminal type.
        /// </summary>
        public List<VersionObject> versions { get; set; } = [];

        /// <summary>
        /// 价签单、调价单、进货单（价签打印导入）
        /// </summary>
        public List<Handlers.PosPriceLabelTicket> priceLabelTickets { get; set; } = [];
        public List<Handlers.PosAdjustPriceTicket> adjustPriceTickets { get; set; } = [];
        public List<Handlers.PosPurchaseReceipt> purchaseReceipts { get; set; } = [];

        #region 上传的数据

        /// <summary>
        /// upload.business.order, by the client's order id.
        /// </summary>
        [JsonIgnore]
        public Dictionary<string, PosUpload> Orders { get; } = [];

        /// <summary>
        /// upload.business.deposit, by the client's deposit order id (BakId).
        /// </summary>
        [JsonIgnore]
        public Dictionary<string, PosUpload> DepositOrders { get; } = [];

        /// <summary>
        /// upload.business.pick: the deposits taken back, in the order they came.
        /// </summary>
        [JsonIgnore]
        public List<PosUpload> DepositPicks { get; } = [];

        /// <summary>
        /// upload.shift.ticket, by the client's ticket id.
        /// </summary>
        [JsonIgnore]
        public Dictionary<string, PosUpload> ShiftTickets { get; } = [];

        /// <summary>
        /// posoperate.log.upload, by the client's log id.
        /// </summary>
        [JsonIgnore]
        public Dictionary<string, PosUpload> OperateLogs { get; } = [];

        /// <summary>
        /// pos.err.upload, in the order they came.
        /// </summary>
        [JsonIgnore]
        public List<PosUpload> ErrorReports { get; } = [];

        /// <summary>
        /// upload.zip.file: the files kept under the data folder.
        /// </summary>
        [JsonIgnore]
        public List<PosUpload> Files { get; } = [];

        /// <summary>
        /// worker.login: one row per login, its id is the Worker.LoginLogId the client keeps.
        /// </summary>
        [JsonIgnore]
        public List<PosUpload> LoginLogs { get; } = [];

        /// <summary>
        /// worker.logout, in the order they came.
        /// </summary>
        [JsonIgnore]
        public List<PosUpload> LogoutLogs { get; } = [];

        /// <summary>
        /// Merchant sign-ups by QR code (getCreateTenantQr): by device id, the tenant and store once the code was opened, else null.
        /// </summary>
        [JsonIgnore]
        public System.Collections.Concurrent.ConcurrentDictionary<string, RegisterTenantVModel> TenantSignUps { get; } = [];

        #endregion

        private long _lastId;

        /// <summary>
        /// A fresh id for a new row, above every id the seed holds.
        /// </summary>
        public string NewId() => Interlocked.Increment(ref _lastId).ToString();

        /// <summary>
        /// Reads the "pos" section of the seed file.
        /// </summary>
        public static PosData Load(string seedFile, JsonSerializerSettings settings)
        {
            var root = JObject.Parse(File.ReadAllText(seedFile));
            var data = root["pos"]?.ToObject<PosData>(JsonSerializer.Create(settings)) ?? new PosData();
            data.FillTenant();
            data._lastId = 10000;
            return data;
        }

        /// <summary>
        /// Rows of the seed leave TenantId out; every row belongs to the one tenant.
        /// </summary>
        private void FillTenant()
        {
            IEnumerable<object> rows = new IEnumerable<object>[]
            {
                stores, products, productSpecs, paymentParameters, paymentGroupParameters,
            }.SelectMany(o => o);
            foreach (var row in rows)
            {
                var prop = row.GetType().GetProperty("TenantId");
                if (prop != null && string.IsNullOrEmpty(prop.GetValue(row) as string))
                {
                    prop.SetValue(row, tenant.id);
                }
            }
        }

        public StoreInfo Store(string id) => stores.FirstOrDefault(o => o.Id == id);

        /// <summary>
        /// The version of one data type (server.data.version).
        /// </summary>
        public long DataVersion(string dataType) => dataVersions.TryGetValue(dataType, out var version) ? version : 1;

        /// <summary>
        /// The store's rows of every product spec: the sale data the cashier's product list joins (pos_store_product),
        /// priced as the spec is.
        /// </summary>
        public IEnumerable<StoreProduct> StoreProducts(string storeId)
        {
            foreach (var spec in productSpecs)
            {
                var product = products.FirstOrDefault(o => o.Id == spec.ProductId);
                yield return new StoreProduct
                {
                    Id = $"{storeId}-{spec.Id}",
                    TenantId = tenant.id,
                    ProductId = spec.ProductId,
                    SpecId = spec.Id,
                    SupplierId = productSuppliers.GetValueOrDefault(spec.ProductId),
                    Status = product?.Status ?? 1,
                    StockFlag = 1,
                    ForeDiscount = 1,
                    PointFlag = 1,
                    SalePrice = spec.SalePrice,
                    VipPrice = spec.VipPrice,
                    VipPrice2 = spec.VipPrice2,
                    VipPrice3 = spec.VipPrice3,
                    VipPrice4 = spec.VipPrice4,
                    VipPrice5 = spec.VipPrice5,
                    PurPrice = spec.PurPrice,
                    BatchPrice = spec.BatchPrice,
                    MinPrice = spec.MinPrice,
                    OtherPrice = spec.OtherPrice,
                    PostPrice = spec.PostPrice,
                };
            }
        }
    }

    /// <summary>
    /// 商家
    /// </summary>
    public class PosTenant
    {
        public string id { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// A POS terminal of a store. registextend binds a device to it and hands out its AppKey/AppSecret, with which
    /// every later request of that device is signed.
    /// </summary>
    public class PosTerminal
    {
        public string id { get; set; }
        public string storeId { get; set; }
        public string posNo { get; set; }
        /// <summary>
        /// 1 in use; anything else: stopped (pos.status.check answers false).
        /// </summary>
        public int status { get; set; } = 1;
        /// <summary>
        /// The device bound to it; empty until a device registers.
        /// </summary>
        public string deviceSn { get; set; }
        public string deviceName { get; set; }
        public string terminalType { get; set; }
        public string version { get; set; }
        public string appKey { get; set; }
        public string appSecret { get; set; }
        public DateTime? registerTime { get; set; }
    }

    /// <summary>
    /// A worker as the server keeps it: the client's Worker plus the login password and the store it works in
    /// (empty: every store).
    /// </summary>
    public class PosWorker : Worker
    {
        public string Password { get; set; }
        public string StoreId { get; set; }

        /// <summary>
        /// The worker as sent to the client: a plain Worker without the password.
        /// </summary>
        public Worker ToWorker()
        {
            var plain = JsonSerializer.Create();
            var result = JObject.FromObject(this, plain).ToObject<Worker>(plain);
            return result;
        }
    }

    /// <summary>
    /// A notice as the server keeps it: the client's NoticeDetailInfo plus the store it was sent to and whether the store deleted it.
    /// </summary>
    public class PosNotice : NoticeDetailInfo
    {
        public string StoreId { get; set; }
        public int DeleteFlag { get; set; }
    }

    /// <summary>
    /// One thing the POS uploaded: the server's id for it, who sent it and the body as sent.
    /// </summary>
    public class PosUpload
    {
        public string ServerId { get; set; }
        public string ClientId { get; set; }
        public string StoreId { get; set; }
        public string PosNo { get; set; }
        public DateTime Time { get; set; }
        public JToken Body { get; set; }
    }
}
