/*
 * Holds one shared in-memory copy of the local database tables that a point-of-sale client reads
 * most, and answers lookups against it. LoadCache fills every list once through InitData on a
 * thread-pool task. Afterwards, UpdateCache<T> reloads a single table chosen by the entity type's
 * name, so code that writes a table must call it to keep these lists current. Config rows are also
 * folded into the private _globalConfig dictionary, which the GlobalConfig* helpers read and which
 * SaveConfig refreshes after writing. The remaining methods filter the cached lists for workers,
 * pay modes, stores, permissions and reason codes, and a few of them fall back to remote API
 * calls.
 */
using System.Diagnostics;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;

namespace DALLALIN.RENRIRA.AndroidBusiness;

/// <summary>
/// Instances come only from the private constructor, so every caller shares the object held in
/// _cache through Cache. Most list properties stay null until LoadCache has run.
/// </summary>
public class BusinessDataCache : BaseBusiness
{
    /// <summary>
    /// Created eagerly when the type is first used, so Cache does not return null. LoadCache fills
    /// this same object rather than replacing it.
    /// </summary>
    private static BusinessDataCache _cache = new BusinessDataCache();

    /// <summary>
    /// 标记是否已经加载缓存
    /// </summary>
    private static Boolean isLoadedCache = false;

    private BusinessDataCache()
    {
    }

    /// <summary>
    /// Returns the shared instance whether or not LoadCache has finished, so code that runs early
    /// can see null lists and an empty _globalConfig.
    /// </summary>
    public static BusinessDataCache Cache
    {
        get { return _cache; }
    }

    /// <summary>
    /// 加载数据缓存
    /// </summary>
    public static async Task<BusinessDataCache> LoadCache(Action<String> loadingMsg)
    {
        // InitData runs on a thread-pool task, so the database reads and the loadingMsg callbacks
        // happen off the caller's thread. loadingMsg may be null, because every stage report uses
        // ?.Invoke.
        return await Task.Run(async () =>
        {
            // Only the first successful call loads; later calls return the same instance at once.
            // The flag is set after InitData returns. If InitData throws, the exception reaches
            // the caller and the flag stays false, so the next call retries the full load.
            if (!isLoadedCache)
            {
                long startTime = Stopwatch.GetTimestamp();
                if (_cache == null)
                {
                    _cache = new BusinessDataCache();
                }
                
                await _cache.InitData(loadingMsg);
                
                // The elapsed time covers only InitData and is written to the console.
                TimeSpan loadTimeRange = Stopwatch.GetElapsedTime(startTime);
                Console.WriteLine($"加载缓存数据总用时：{loadTimeRange.TotalMilliseconds}毫秒");

                isLoadedCache = true;
            }

            return _cache;
        });
    }

    public async Task GetTemplates()
    {
        // Loads OEM templates on demand only while the property is still null. Any read error is
        // caught and leaves the property null, so callers still need a null check. InitData
        // reloads this table regardless.
        if (OemTemplates == null)
        {
            try
            {
                OemTemplates = await GetDb().Table<OemTemplate>().ToListAsync();
            }
            catch (Exception)
            {
            }
        }

        await Task.CompletedTask;
    }

    private async Task InitData(Action<String> loadingMsg)
    {
        // Fills each cached list in a fixed order and reports a stage label through loadingMsg
        // before each group. Configs, Stores, Authc and SystemSetting are read only while still
        // empty or null, so values assigned before loading survive; every other list is replaced.
        // MemberLevelCategoryDiscounts must load before CacheMemberLevel, and print tickets are
        // linked after the other tables. Any exception is logged and rethrown, which makes
        // LoadCache fail without marking the cache loaded.
        try
        {
            loadingMsg?.Invoke("配置");
            if (Configs.IsNullOrEmpty())
            {
                var data = await GetDb().Table<Config>().Where(x => x.Keys != null).ToListAsync();
                Configs = data;
            }

            // The lookup is rebuilt on every load, even when Configs was kept. Rows are grouped by
            // Keys and the first row's Values wins, so duplicate keys cannot make ToDictionary
            // throw. For example, rows (a,'1') then (a,'0') give a → '1'.
            _globalConfig = Configs.GroupBy(g => g.Keys).ToDictionary(x => x.Key, x => x.FirstOrDefault()?.Values);

            loadingMsg?.Invoke("商品");
            // Here and in the other DeleteFlag filters, only rows whose DeleteFlag is 0 reach the
            // cache, so lookups against these lists cannot return soft-deleted rows.
            var product = await GetDb().Table<Product>().Where(t => t.DeleteFlag == 0).ToListAsync();
            Products = product;

            loadingMsg?.Invoke("门店商品");
            ProductCodes = await GetDb().Table<ProductCode>().ToListAsync();
            // Only store products with Status 1 are kept; UpdateCache<StoreProduct> applies the
            // same filter.
            var storeProduct = await GetDb().Table<StoreProduct>().Where(t => t.Status == 1).ToListAsync();
            StoreProducts = storeProduct;

            loadingMsg?.Invoke("OEM");
            OemTemplates = await GetDb().Table<OemTemplate>().ToListAsync();

            loadingMsg?.Invoke("门店");
            if (Stores.IsNullOrEmpty())
            {
                // Stores is read only when empty and is kept in Code order. LoadAreaStoreList
                // builds its local store list from it.
                var storeInfo = await GetDb().Table<StoreInfo>().Where(t => t.DeleteFlag == 0).OrderBy((t) => t.Code).ToListAsync();
                Stores = storeInfo;
            }

            loadingMsg?.Invoke("员工");
            var worker = await GetDb().Table<Worker>().Where(t => t.DeleteFlag == 0).ToListAsync();
            Workers = worker;

            loadingMsg?.Invoke("品牌");
            var brand = await GetDb().Table<ProductBrand>().Where(t => t.DeleteFlag == 0).ToListAsync();
            Brands = brand;

            loadingMsg?.Invoke("类别");
            // Categories come sorted by OrderNo. Unlike the ProductCategory branch of UpdateCache,
            // this load applies no worker data filter.
            var categorys = await GetDb().Table<ProductCategory>().Where(t => t.DeleteFlag == 0).OrderBy((t) => t.OrderNo).ToListAsync();
            Catgories = categorys;

            loadingMsg?.Invoke("图片");
            var productImags = await GetDb().Table<ProductContact>().Where(t => t.DeleteFlag == 0).ToListAsync();
            ProductContacts = productImags;
            var productImg = await GetDb().Table<ProductImage>().ToListAsync();
            ProductImages = productImg;

            loadingMsg?.Invoke("规格");
            var productPlus = await GetDb().Table<ProductPlus>().ToListAsync();
            ProductPlus = productPlus;
            var productSpecs = await GetDb().Table<ProductSpec>().Where(t => t.DeleteFlag == 0).ToListAsync();
            ProductSpecs = productSpecs;

            loadingMsg?.Invoke("单位");
            var units = await GetDb().Table<ProductUnit>().Where(t => t.DeleteFlag == 0).ToListAsync();
            Units = units;

            loadingMsg?.Invoke("支付方式和参数");
            List<PayMode> payTypes = await GetDb().Table<PayMode>().Where(t => t.DeleteFlag == 0).OrderBy((t) => t.OrderNo).ToListAsync();
            PayTypes = payTypes;
            // Payment parameters are held largest Id first, so a FirstOrDefault over this list
            // picks the matching row with the largest Id.
            var paymentParams = await GetDb().Table<PaymentParameter>().OrderByDescending(o => o.Id).ToListAsync();
            PaymentParameters = paymentParams;
            PaymentGroupParameters = await GetDb().Table<PaymentGroupParameter>().ToListAsync();

            loadingMsg?.Invoke("权限");
            // Authc is kept when already set, for example through its public setter. Otherwise the
            // first row of the table is used, or null when the table is empty.
            if (Authc == null)
                Authc = await GetDb().Table<Authc>().FirstOrDefaultAsync();
            var workerModules = await GetDb().Table<WorkerModule>().ToListAsync();
            WorkerModules = workerModules;
            var workerRoles = await GetDb().Table<WorkerRole>().ToListAsync();
            WorkerRoles = workerRoles;
            var workerDatas = await GetDb().Table<WorkerData>().ToListAsync();
            WorkerDatas = workerDatas;

            var warehouses = await GetDb().Table<Warehouse>().Where(t => t.Status == 1).OrderBy((t) => t.No).ToListAsync();
            Warehouses = warehouses;

            // Count projects must be both enabled and not deleted. Their detail rows load without
            // any filter, so details of excluded projects remain in TimesCountProjectDetails.
            var timesCountProjects = await GetDb().Table<TimesCountProject>().Where(o => o.DeleteFlag == 0 && o.Enable == 1).OrderBy(o => o.No).ToListAsync();
            TimesCountProjects = timesCountProjects;
            TimesCountProjectDetails = await GetDb().Table<TimesCountProjectDetail>().ToListAsync();

            loadingMsg?.Invoke("供应商");
            Suppliers = await GetDb().Table<Supplier>().ToListAsync();

            loadingMsg?.Invoke("促销");
            this.PromotionTickets = await GetDb().Table<PromotionTicket>().ToListAsync();
            this.PromotionProductBlacks = await GetDb().Table<PromotionProductBlack>().ToListAsync();
            this.PromotionBrands = await GetDb().Table<PromotionBrand>().ToListAsync();
            this.PromotionCategorys = await GetDb().Table<PromotionCategory>().ToListAsync();
            this.PromotionProducts = await GetDb().Table<PromotionProduct>().ToListAsync();
            this.PromotionMixRules = await GetDb().Table<PromotionMixRule>().ToListAsync();
            this.PromotionGiftProducts = await GetDb().Table<PromotionGiftProduct>().ToListAsync();

            var consumeRanges = await GetDb().Table<MemberCardTypeConsumeRange>().ToListAsync();
            MemberCardTypeConsumeRanges = consumeRanges;
            // BaseParameters holds only enabled rows in OrderNo order. GetDetailReason reads its
            // reason trees from this list.
            var parameters = await GetDb().Table<BaseParameter>().Where(t => t.Enabled == 1).OrderBy(t => t.OrderNo).ToListAsync();
            BaseParameters = parameters;
            // MemberLevelCategoryDiscounts has to be filled before CacheMemberLevel below, which
            // copies the matching rows into each member level.
            MemberLevelCategoryDiscounts = await GetDb().Table<MemberLevelCategoryDiscount>().ToListAsync();
            MemberTypes = await GetDb().Table<MemberType>().ToListAsync();

            var tagGroups = await GetDb().Table<MemberTagGroup>().Where(o => o.Enable == 1 && o.DeleteFlag == 0).ToListAsync();
            MemberTagGroups = tagGroups;
            var tags = await GetDb().Table<MemberTag>().Where(o => o.Enable == 1 && o.DeleteFlag == 0).ToListAsync();
            MemberTags = tags;

            var pointRules = await GetDb().Table<MemberPointRule>().ToListAsync();
            MemberPointRules = pointRules;
            var pointRuleCategories = await GetDb().Table<MemberPointRuleCategory>().ToListAsync();
            MemberPointRuleCategories = pointRuleCategories;
            MemberPointRuleBrands = await GetDb().Table<MemberPointRuleBrand>().ToListAsync();

            var memberCardTypes = await GetDb().Table<MemberCardType>().Where(o => o.Enable == 1 && o.DeleteFlag == 0).ToListAsync();
            MemberCardTypes = memberCardTypes;

            var salesSetting = await GetDb().Table<LineSalesSetting>().ToListAsync();
            this.SalesSetting = salesSetting;
            // Like Configs and Stores, SystemSetting is read only when empty, so an earlier
            // assignment survives LoadCache. UpdateCache<LineSystemSet> always replaces it.
            if (SystemSetting.IsNullOrEmpty())
            {
                var systemSetting = await GetDb().Table<LineSystemSet>().ToListAsync();
                this.SystemSetting = systemSetting;
            }

            //读取会员等级
            this.MemberLevels = await CacheMemberLevel();

            //缓存小票打印的图片
            this.PrintImags = await GetDb().Table<PrintImg>().ToListAsync();

            loadingMsg?.Invoke("模块");
            var modules = await GetDb().Table<Module>().ToListAsync();
            Modules = modules;

            var hookKeyTemps = await GetDb().Table<HookKeyItem>().ToListAsync();
            HookKeyItems = hookKeyTemps;

            PrinterBrands = await GetDb().Table<PrinterBrand>().ToListAsync();
            // Tenant is the first TenantInfo row, or null when the table is empty.
            Tenant = await GetDb().Table<TenantInfo>().FirstOrDefaultAsync();

            GuestShowDevices = await GetDb().Table<GuestShowDevice>().ToListAsync();
            TerminaDevices = await GetDb().Table<TerminalDevice>().ToListAsync();

            loadingMsg?.Invoke("做法");
            var makeCategorys = await GetDb().Table<MakeCategory>().Where(t => t.DeleteFlag == 0).OrderBy((t) => t.OrderNo).ToListAsync();
            this.MakeCategories = makeCategorys;
            // The left join adds the category's type, isRadio and color (as categoryColor) to each
            // make info. Infos whose category row is missing still appear, with those fields null.
            // Only deleted infos are excluded; the category's own DeleteFlag is not checked. Rows
            // sort by category order, then item order.
            this.MakeInfos = await Query<MakeInfo>("select m.*, c.type, c.isRadio, c.color as categoryColor from pos_make_info m left join pos_make_category c on m.categoryId = c.id where m.deleteFlag = 0 order by c.orderNo, m.orderNo");
            
            // Runs after the other tables so that each cached print ticket gets its printer item
            // attached.
            await CachePrintTicket();

            loadingMsg?.Invoke("销售商品");
            // These two calls come last. CachePromotionTicket is called without await, while the
            // product extension cache is awaited before InitData returns.
            PromotionBusiness.CachePromotionTicket();
            await ProductBusiness.Instance.CacheProductExtSilent();
        }
        catch (Exception e)
        {
            LogUtil.Error("初始化缓存错误", e);
            throw;
        }
    }

    /// <summary>
    /// 读取订单信息(获取是否开启OEM)
    /// </summary>
    /// <returns></returns>
    public async Task CacheOemSetimgs()
    {
        // Replaces PlateformSettings and sets BusinessConsts.AllowOEM from the first row's
        // OemFlag, true only when it equals 1. With no rows, AllowOEM keeps its previous value.
        // InitData does not call this, and the Plateform branch of UpdateCache reloads the list
        // without touching AllowOEM, so in this class only this method sets that flag.
        var result = await GetDb().Table<Plateform>().ToListAsync();
        PlateformSettings = result;
        if (this.PlateformSettings != null && this.PlateformSettings.Count > 0)
        {
            BusinessConsts.AllowOEM = this.PlateformSettings.FirstOrDefault().OemFlag == 1;
        }
    }

    /// <summary>
    /// 缓存会员等级
    /// </summary>
    /// <returns></returns>
    private async Task<List<MemberLevel>> CacheMemberLevel()
    {
        List<MemberLevel> data = null;
        try
        {
            // Reads enabled, non-deleted levels and gives each one the
            // MemberLevelCategoryDiscounts rows whose LevelId equals its Id. For example, level
            // "L1" receives every discount row with LevelId "L1", and a level with no rows gets an
            // empty list. If the discount list is null, the lists are left unset.
            var list = await GetDb().Table<MemberLevel>().Where(o => o.Enable == 1 && o.DeleteFlag == 0).ToListAsync();
            if (list != null && list.Count > 0 && this.MemberLevelCategoryDiscounts != null && list.Count > 0)
            {
                list.ForEach(x =>
                {
                    x.CategoryDiscountList = this.MemberLevelCategoryDiscounts.FindAll(y => y.LevelId == x.Id);
                });
            }

            data = list;
        }
        catch (Exception exp)
        {
            // On any error this logs and returns null, so MemberLevels becomes null instead of
            // InitData stopping.
            await LogUtil.Error(exp, "缓存会员等级异常");
        }

        return data;
    }

    public Boolean GlobalConfigBoolValue(String key, Boolean defaultValue = false)
    {
        // Only the exact string "1" counts as true, so "true", "01" or " 1" give false. A key that
        // exists with a null or blank value yields false, not defaultValue; defaultValue applies
        // only to missing keys.
        if (_globalConfig.TryGetValue(key, out var value))
        {
            return !String.IsNullOrWhiteSpace(value) && "1" == value;
        }

        return defaultValue;
    }

    public Int32 GlobalConfigIntValue(String key, Int32 defaultValue = 0)
    {
        if (_globalConfig.TryGetValue(key, out var value))
        {
            // A present key always goes through TryConvertUtil.ToInt, so defaultValue is ignored
            // once the key exists, whatever the stored value is.
            return TryConvertUtil.ToInt(value);
        }

        return defaultValue;
    }

    public String GlobalConfigStringValue(String key)
    {
        _globalConfig.TryGetValue(key, out var value);

        // Missing keys and keys stored with a null value both give an empty string, never null.
        return value ?? "";
    }

    public String GlobalConfigStringValue(String keys, String defaultValue)
    {
        // Unlike the one-argument overload, a key that exists with a null value returns null here.
        // defaultValue is used only when the key is absent.
        if (_globalConfig.ContainsKey(keys))
        {
            return _globalConfig[keys];
        }

        return defaultValue;
    }

    /// <summary>
    /// 更新缓存
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public async Task UpdateCache<T>()
    {
        //更新记录的缓存
        var currentType = typeof(T).Name;
        Console.WriteLine($"开始更新{currentType}缓存");
        // Dispatches on the simple type name of T, so T must carry exactly one of the names below.
        // Any other type only logs the start and end messages and changes nothing. Each branch
        // repeats the filters and ordering that InitData uses for that table and replaces the
        // whole list.
        switch (currentType)
        {
            case "MemberLevel":
                // Levels reloaded here do not get their CategoryDiscountList filled, unlike those
                // built by CacheMemberLevel during InitData.
                var levels = await GetDb().Table<MemberLevel>().Where(o => o.Enable == 1 && o.DeleteFlag == 0).ToListAsync();
                this.MemberLevels = levels;
                break;
            case "Module":
                var modules = await GetDb().Table<Module>().ToListAsync();
                this.Modules = modules;
                break;
            case "LineSystemSet":
                var systemSetting = await GetDb().Table<LineSystemSet>().ToListAsync();
                this.SystemSetting = systemSetting;
                break;
            case "LineSalesSetting":
                var salesSetting = await GetDb().Table<LineSalesSetting>().ToListAsync();
                this.SalesSetting = salesSetting;
                break;
            case "MemberCardType":
                var memberCardTypes = await GetDb().Table<MemberCardType>().Where(o => o.Enable == 1 && o.DeleteFlag == 0).ToListAsync();
                this.MemberCardTypes = memberCardTypes;
                break;
            case "MemberPointRuleBrand":
                MemberPointRuleBrands = await GetDb().Table<MemberPointRuleBrand>().ToListAsync();
                break;
            case "MemberPointRuleCategory":
                var pointRuleCategories = await GetDb().Table<MemberPointRuleCategory>().ToListAsync();
                MemberPointRuleCategories = pointRuleCategories;
                break;
            case "MemberPointRule":
                var pointRules = await GetDb().Table<MemberPointRule>().ToListAsync();
                MemberPointRules = pointRules;
                break;
            case "MemberTag":
                var tags = await GetDb().Table<MemberTag>().Where(o => o.Enable == 1 && o.DeleteFlag == 0).ToListAsync();
                MemberTags = tags;
                break;
            case "MemberTagGroup":
                var tagGroups = await GetDb().Table<MemberTagGroup>().Where(o => o.Enable == 1 && o.DeleteFlag == 0).ToListAsync();
                MemberTagGroups = tagGroups;
                break;
            case "MemberType":
                var memberTypes = await GetDb().Table<MemberType>().ToListAsync();
                MemberTypes = memberTypes;
                break;
            case "MemberLevelCategoryDiscount":
                var levelCategoryDiscounts = await GetDb().Table<MemberLevelCategoryDiscount>().ToListAsync();
                MemberLevelCategoryDiscounts = levelCategoryDiscounts;
                break;
            case "BaseParameter":
                var parameters = await GetDb().Table<BaseParameter>().Where(t => t.Enabled == 1).OrderBy(t => t.OrderNo).ToListAsync();
                BaseParameters = parameters;
                break;
            case "MemberCardTypeConsumeRange":
                var consumeRanges = await GetDb().Table<MemberCardTypeConsumeRange>().ToListAsync();
                MemberCardTypeConsumeRanges = consumeRanges;
                break;
            case "Plateform":
                var plateformSettings = await GetDb().Table<Plateform>().ToListAsync();
                // Only the list is replaced; BusinessConsts.AllowOEM is changed by
                // CacheOemSetimgs, not here.
                PlateformSettings = plateformSettings;
                break;
            case "PromotionTicket":
                var promotionTickets = await GetDb().Table<PromotionTicket>().ToListAsync();
                PromotionTickets = promotionTickets;
                break;
            case "PromotionProductBlack":
                var promotionProductBlacks = await GetDb().Table<PromotionProductBlack>().ToListAsync();
                PromotionProductBlacks = promotionProductBlacks;
                break;
            case "PromotionBrand":
                var promotionBrands = await GetDb().Table<PromotionBrand>().ToListAsync();
                PromotionBrands = promotionBrands;
                break;
            case "PromotionCategory":
                var promotionCategorys = await GetDb().Table<PromotionCategory>().ToListAsync();
                PromotionCategorys = promotionCategorys;
                break;
            case "PromotionProduct":
                var promotionProducts = await GetDb().Table<PromotionProduct>().ToListAsync();
                PromotionProducts = promotionProducts;
                break;
            case "PromotionMixRule":
                var promotionMixRules = await GetDb().Table<PromotionMixRule>().ToListAsync();
                PromotionMixRules = promotionMixRules;
                break;
            case "PromotionGiftProduct":
                var promotionGiftProducts = await GetDb().Table<PromotionGiftProduct>().ToListAsync();
                PromotionGiftProducts = promotionGiftProducts;
                break;
            case "Supplier":
                var suppliers = await GetDb().Table<Supplier>().ToListAsync();
                Suppliers = suppliers;
                break;
            case "TimesCountProjectDetail":
                var timesCountProjectDetails = await GetDb().Table<TimesCountProjectDetail>().ToListAsync();
                TimesCountProjectDetails = timesCountProjectDetails;
                break;
            case "TimesCountProject":
                var timesCountProjects = await GetDb().Table<TimesCountProject>().Where(o => o.DeleteFlag == 0 && o.Enable == 1).OrderBy(o => o.No).ToListAsync();
                TimesCountProjects = timesCountProjects;
                break;
            case "Warehouse":
                var warehouses = await GetDb().Table<Warehouse>().Where(t => t.Status == 1).OrderBy((t) => t.No).ToListAsync();
                Warehouses = warehouses;
                break;
            case "WorkerData":
                var workerDatas = await GetDb().Table<WorkerData>().ToListAsync();
                WorkerDatas = workerDatas;
                break;
            case "WorkerRole":
                var workerRoles = await GetDb().Table<WorkerRole>().ToListAsync();
                WorkerRoles = workerRoles;
                break;
            case "WorkerModule":
                var workerModules = await GetDb().Table<WorkerModule>().ToListAsync();
                WorkerModules = workerModules;
                break;
            case "Product":
                var product = await GetDb().Table<Product>().Where(t => t.DeleteFlag == 0).ToListAsync();
                Products = product;
                break;
            case "ProductCode":
                var productCodes = await GetDb().Table<ProductCode>().ToListAsync();
                ProductCodes = productCodes;
                break;
            case "StoreProduct":
                var storeProduct = await GetDb().Table<StoreProduct>().Where(t => t.Status == 1).ToListAsync();
                StoreProducts = storeProduct;
                break;
            case "StoreInfo":
                var storeInfos = await GetDb().Table<StoreInfo>().Where(t => t.DeleteFlag == 0).OrderBy((t) => t.Code).ToListAsync();
                Stores = storeInfos;
                break;
            case "Worker":
                var worker = await GetDb().Table<Worker>().Where(t => t.DeleteFlag == 0).ToListAsync();
                Workers = worker;
                break;
            case "ProductBrand":
                var brand = await GetDb().Table<ProductBrand>().Where(t => t.DeleteFlag == 0).ToListAsync();
                Brands = brand;
                break;
            case "ProductCategory":
                var productCategory = await GetDb().Table<ProductCategory>().Where(t => t.DeleteFlag == 0).OrderBy((t) => t.OrderNo).ToListAsync();
                Catgories = productCategory;
                var id = "2"; //2为商品
                // Restricts top-level categories to those the current worker may see.
                // WorkerDataAuth("2") returns the Auth values of the worker's "data" rows of type
                // "2". A null result, meaning no such rows, no signed-in worker or no worker data,
                // leaves every category in place.
                List<String> workData = Cache.WorkerDataAuth(id);
                if (workData != null && workData.Any())
                {
                    // Only categories whose ParentId is the empty string count as top level, and
                    // children are not removed even when their parent is. Example: allowed Ids
                    // ["A"], top-level categories A and B, and a child C of B. B is removed; A and
                    // C stay.
                    List<ProductCategory> deleteCategorys = this.Catgories.FindAll(x => !workData.Contains(x.Id) && x.ParentId == "");
                    if (deleteCategorys != null && deleteCategorys.Any())
                    {
                        this.Catgories.RemoveAll(x => deleteCategorys.Select(c => c.Id).ToList().Contains(x.Id));
                    }
                }

                break;
            case "ProductContact":
                var productImags = await GetDb().Table<ProductContact>().Where(t => t.DeleteFlag == 0).ToListAsync();
                ProductContacts = productImags;
                break;
            case "ProductImage":
                var productImg = await GetDb().Table<ProductImage>().ToListAsync();
                ProductImages = productImg;
                break;
            case "ProductPlus":
                var productPlus = await GetDb().Table<ProductPlus>().ToListAsync();
                ProductPlus = productPlus;
                break;
            case "ProductSpec":
                var productSpecs = await GetDb().Table<ProductSpec>().Where(t => t.DeleteFlag == 0).ToListAsync();
                ProductSpecs = productSpecs;
                break;
            case "ProductUnit":
                var units = await GetDb().Table<ProductUnit>().Where(t => t.DeleteFlag == 0).ToListAsync();
                Units = units;
                break;
            case "PayMode":
                var payMode = await GetDb().Table<PayMode>().Where(t => t.DeleteFlag == 0).OrderBy((t) => t.OrderNo).ToListAsync();
                PayTypes = payMode;
                break;
            case "PaymentParameter":
                var paymentParams = await GetDb().Table<PaymentParameter>().OrderByDescending(o => o.Id).ToListAsync();
                PaymentParameters = paymentParams;
                break;
            case "PaymentGroupParameter":
                var paymentGroupParams = await GetDb().Table<PaymentGroupParameter>().ToListAsync();
                PaymentGroupParameters = paymentGroupParams;
                break;
            case "Authc":
                var authc = await GetDb().Table<Authc>().FirstOrDefaultAsync();
                Authc = authc;
                break;
            case "Config":
                var confgis = await GetDb().Table<Config>().Where(x => x.Keys != null).ToListAsync();
                Configs = confgis;
                // The dictionary is rebuilt together with Configs, so GlobalConfig* reads see the
                // change. SaveConfig relies on this branch.
                _globalConfig = this.Configs.GroupBy(g => g.Keys).ToDictionary(x => x.Key, x => x.FirstOrDefault()?.Values);
                break;
            case "ProductExt":
                await ProductBusiness.Instance.CacheProductExtSilent();
                break;
            case "PrinterItem":
            case "PrinterTicket":
                // Both type names reload tickets and printer items together, because each ticket
                // holds a reference to its printer item.
                await CachePrintTicket();
                break;
            case "PrintImg":
                this.PrintImags = await GetDb().Table<PrintImg>().ToListAsync();
                break;
            case "HookKeyItem":
                var hookKeyTemps = await GetDb().Table<HookKeyItem>().ToListAsync();
                HookKeyItems = hookKeyTemps;
                break;
            case "PrinterBrand":
                PrinterBrands = await GetDb().Table<PrinterBrand>().ToListAsync();
                break;
            case "TenantInfo":
                Tenant = await GetDb().Table<TenantInfo>().FirstOrDefaultAsync();
                break;
            case "MakeCategory":
                var makeCategorys = await GetDb().Table<MakeCategory>().Where(t => t.DeleteFlag == 0).OrderBy((t) => t.OrderNo).ToListAsync();
                this.MakeCategories = makeCategorys;
                break;
            case "MakeInfo":
                this.MakeInfos = await Query<MakeInfo>("select m.*, c.type, c.isRadio, c.color as categoryColor from pos_make_info m left join pos_make_category c on m.categoryId = c.id where m.deleteFlag = 0 order by c.orderNo, m.orderNo");
                break;
        }

        Console.WriteLine($"更新{currentType}缓存结束");
    }

    /// <summary>
    /// 获取全局付缓存数据
    /// </summary>
    /// <param name="_rule"></param>
    /// <returns></returns>
    public String GetConfigStringValue(String _rule)
    {
        // Reads the Configs list directly rather than _globalConfig and takes the first row whose
        // Keys matches. It returns null when no row matches or when the matching value is null.
        var config = Cache.Configs.Find(x => x.Keys == _rule);
        return config?.Values;
    }


    /// <summary>
    /// 获取整型的设置
    /// </summary>
    /// <param name="_rule"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    public int GetConfigIntValue(String _rule, Int32 defaultValue = 0)
    {
        // defaultValue is returned only when no row has this key. Otherwise the first matching
        // row's value is converted with TryConvertUtil.ToInt, whatever it contains.
        if (Cache.Configs.Find(x => x.Keys == _rule) != null)
        {
            defaultValue = TryConvertUtil.ToInt(Cache.Configs.Find(x => x.Keys == _rule)?.Values);
        }

        return defaultValue;
    }

    public async Task<Boolean> SaveConfig(String group, String keys, String values)
    {
        Boolean isSuccess = true;
        try
        {
            // The existing row is found by key alone. Saving with a different group moves that row
            // to the new group instead of adding a second row with the same key.
            var config = (await Query<Config>(c => c.Keys == keys)).FirstOrDefault();
            
            if (config == null)
            {
                config = new Config();
                // New rows get a SnowFlakeUtil id and the tenant of the cached Authc. If Authc is
                // null, that access throws, the catch returns false and nothing is inserted.
                config.Id = SnowFlakeUtil.GetId().ToString();
                config.Group = group;
                config.TenantId = BusinessDataCache.Cache.Authc.TenantId;
                config.Keys = keys;
                config.Values = values;
                await Insert(config);
            }
            else
            {
                config.Group = group;
                config.Values = values;
                await Update(config);
            }

            // Reloading through UpdateCache<Config> is what makes the new value visible to
            // GlobalConfigBoolValue and the other dictionary readers. If this reload fails after
            // the database write succeeded, the method still returns false.
            await BusinessDataCache.Cache.UpdateCache<Config>();
        }
        catch (Exception exp)
        {
            LogUtil.Error(exp, "保存设置异常");
            isSuccess = false;
        }

        return isSuccess;
    }

    public Config BuildConfigValue(String group, String keys, String values)
    {
        // Only builds the entity; nothing is written to the database or the cache. With no cached
        // Authc, the tenant id is an empty string.
        Config config = new Config();
        try
        {
            config.Id = SnowFlakeUtil.GetId().ToString();
            config.Group = group;
            config.TenantId = BusinessDataCache.Cache.Authc?.TenantId ?? "";
            config.Keys = keys;
            config.Values = values;
        }
        catch (Exception exp)
        {
            LogUtil.Error(exp, "保存配置中的键和值异常");
        }

        return config;
    }

    /// <summary>
    /// 麻凌收银是否x开启实收(除现金支付方式外)
    /// </summary>
    /// <returns></returns>
    public Boolean PayRealAmount()
    {
        Boolean result = false;
        // The result is true only when both keys are stored as exactly "1" in the global config; a
        // missing key counts as false.
        Boolean malingEnable = GlobalConfigBoolValue("malingEnable");
        Boolean payRealAmountExceptCash = GlobalConfigBoolValue("pay_real_amount_except_cash");
        if (malingEnable && payRealAmountExceptCash)
        {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// 获取销售设置项
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public String GetLineSalesSetting(String key)
    {
        // Returns null when no sales setting has this key. SalesSetting must already be loaded.
        var result = Cache.SalesSetting.Find(x => x.SetKey == key)?.SetValue;
        return result;
    }

    /// <summary>
    /// 获取销售系统设置
    /// </summary>
    /// <param name="group"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public string GetLineSystemSet(string group, string key)
    {
        string result = string.Empty;
        var systemSetting = Cache.SystemSetting;
        if (systemSetting != null)
        {
            // Both group and key must match, and the first match wins. A missing setting or an
            // unloaded list gives an empty string, while a matching row with a null value gives
            // null.
            LineSystemSet resultModel = systemSetting.FirstOrDefault(x => (x.GroupName == group) && x.SetKey == key);
            if (resultModel != null)
            {
                result = resultModel.SetValue;
            }
        }

        return result;
    }

    /// <summary>
    /// Publicly settable so that a value can be placed before LoadCache, which then keeps it.
    /// SaveConfig and BuildConfigValue read its TenantId.
    /// </summary>
    public Authc Authc
    {
        get;
        set;
    }

    /// <summary>
    /// Like the other lists with a private setter, only this class can replace the list, though
    /// callers can still change its contents.
    /// </summary>
    public List<WorkerModule> WorkerModules
    {
        get;
        private set;
    }

    public List<Module> Modules
    {
        get;
        private set;
    }

    /// <summary>
    /// 角色
    /// </summary>
    public List<WorkerRole> WorkerRoles
    {
        get;
        private set;
    }

    public List<WorkerData> WorkerDatas
    {
        get;
        private set;
    }

    public List<Warehouse> Warehouses
    {
        get;
        private set;
    }

    public List<TimesCountProject> TimesCountProjects
    {
        get;
        private set;
    }

    public List<TimesCountProjectDetail> TimesCountProjectDetails
    {
        get;
        private set;
    }


    public List<Supplier> Suppliers
    {
        get;
        private set;
    }

    public List<PromotionTicket> PromotionTickets
    {
        get;
        private set;
    }

    public List<Plateform> PlateformSettings
    {
        get;
        private set;
    }

    public List<MemberCardTypeConsumeRange> MemberCardTypeConsumeRanges
    {
        get;
        private set;
    }

    public List<BaseParameter> BaseParameters
    {
        get;
        private set;
    }

    public List<MemberLevelCategoryDiscount> MemberLevelCategoryDiscounts
    {
        get;
        private set;
    }

    public List<MemberType> MemberTypes
    {
        get;
        private set;
    }

    public List<MemberTagGroup> MemberTagGroups
    {
        get;
        private set;
    }

    public List<MemberTag> MemberTags
    {
        get;
        private set;
    }

    public List<MemberPointRule> MemberPointRules
    {
        get;
        private set;
    }

    public List<MemberPointRuleCategory> MemberPointRuleCategories
    {
        get;
        private set;
    }

    public List<PromotionEntity> PromotionEntitys { get; set; }

    public List<Product> Products { get; set; }

    public List<ProductCode> ProductCodes { get; set; }

    /// <summary>
    /// Assigning a new list through this public setter does not rebuild _globalConfig; only
    /// InitData and the Config branch of UpdateCache do that.
    /// </summary>
    public List<Config> Configs { get; set; }

    /// <summary>
    /// Maps each config key to its value and is built from Configs. It starts empty, so
    /// GlobalConfig* calls made before loading return their defaults or an empty string.
    /// </summary>
    private Dictionary<String, String> _globalConfig = new Dictionary<String, String>();

    public List<StoreProduct> StoreProducts { get; set; }

    public List<StoreInfo> Stores { get; set; }

    public List<Worker> Workers { get; set; }

    public List<ProductBrand> Brands { get; set; }

    public List<OemTemplate> OemTemplates { get; set; }

    /// <summary>
    /// UpdateCache&lt;ProductCategory&gt; may narrow this list to the worker's permitted top-level
    /// categories.
    /// </summary>
    public List<ProductCategory> Catgories { get; set; }

    public List<ProductContact> ProductContacts { get; set; }

    public List<ProductImage> ProductImages { get; set; }

    public List<ProductPlus> ProductPlus { get; set; }

    public List<ProductSpec> ProductSpecs { get; set; }

    public List<ProductUnit> Units { get; set; }

    public List<PayMode> PayTypes { get; set; }

    public List<PaymentParameter> PaymentParameters { get; set; }

    /// <summary>
    /// 客显
    /// </summary>
    /// <value></value>
    public List<GuestShowDevice> GuestShowDevices { get; set; }

    /// <summary>
    /// 终端设备
    /// </summary>
    /// <value></value>
    public List<TerminalDevice> TerminaDevices { get; set; }

    public List<PaymentGroupParameter> PaymentGroupParameters { get; set; }


    public List<MemberPointRuleBrand> MemberPointRuleBrands
    {
        get;
        private set;
    }

    public List<MemberCardType> MemberCardTypes
    {
        get;
        private set;
    }


    public List<LineSalesSetting> SalesSetting
    {
        get;
        private set;
    }

    public List<LineSystemSet> SystemSetting
    {
        get;
        private set;
    }

    /// <summary>
    /// Null when CacheMemberLevel hit an error during loading.
    /// </summary>
    public List<MemberLevel> MemberLevels
    {
        get;
        private set;
    }

    public List<ProductExt> ProductExts
    {
        get;
        set;
    }

    /// <summary>
    /// Holds only tickets whose printer item exists, each with PrinterItem attached by
    /// CachePrintTicket.
    /// </summary>
    public List<PrinterTicket> PrinterTickets
    {
        get;
        private set;
    }

    public List<PrinterItem> PrinterItems
    {
        get;
        private set;
    }

    public List<PrintImg> PrintImags
    {
        get;
        private set;
    }

    public TenantInfo Tenant
    {
        get;
        private set;
    }

    public List<PromotionProductBlack> PromotionProductBlacks
    {
        get;
        private set;
    }

    public List<PromotionBrand> PromotionBrands
    {
        get;
        private set;
    }

    public List<PromotionCategory> PromotionCategorys
    {
        get;
        private set;
    }

    public List<PromotionProduct> PromotionProducts
    {
        get;
        private set;
    }

    public List<PromotionMixRule> PromotionMixRules
    {
        get;
        private set;
    }

    public List<PromotionGiftProduct> PromotionGiftProducts
    {
        get;
        private set;
    }

    /// <summary>
    /// 打印机钩子项
    /// </summary>
    public List<HookKeyItem> HookKeyItems
    {
        get;
        private set;
    }

    public List<PrinterBrand> PrinterBrands
    {
        get;
        private set;
    }

    public List<MakeCategory> MakeCategories
    {
        get;
        private set;
    }

    public List<MakeInfo> MakeInfos
    {
        get;
        private set;
    }

    /// <summary>
    /// Backing field for PrinterBrand; no other member of this class assigns it.
    /// </summary>
    private PrinterBrand printerBrand;

    public PrinterBrand PrinterBrand
    {
        get
        {
            // The default brand is built on first access and then reused. The getter never
            // consults PrinterBrands, so it always returns this generic entry with Id "0".
            if (printerBrand == null)
            {
                printerBrand = new PrinterBrand();
                printerBrand.Id = "0";
                printerBrand.BrandName = "通用打印机";
                printerBrand.DynamicLibrary = DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer.DynamicLibrary.通用打印模式.ToString();
            }

            return printerBrand;
        }
    }

    /// <summary>
    /// 根据工号获取员工（请确保已通过LoadCache方法缓存了员工数据）
    /// </summary>
    /// <param name="no"></param>
    /// <param name="forceError">为true时如果缓存中的员工找不到则自动抛出异常</param>
    public Worker GetWorker(String no, Boolean forceError = false)
    {
        // Matches on No and takes the first worker with that number. Only rows loaded with
        // DeleteFlag 0 are candidates.
        return Workers.FirstOrDefault(o => o.No == no).ReturnOrThrow(forceError, "员工找不到");
    }

    /// <summary>
    /// 根据ID获取员工（请确保已通过LoadCache方法缓存了员工数据）
    /// </summary>
    /// <param name="id"></param>
    /// <param name="forceError">为true时如果缓存中的员工找不到则自动抛出异常</param>
    public Worker GetWorkerById(String id, Boolean forceError = false)
    {
        return Workers.FirstOrDefault(o => o.Id == id).ReturnOrThrow(forceError, "员工找不到");
    }

    /// <summary>
    /// 根据付款编码获取付款方式
    /// </summary>
    /// <param name="payNo">付款编码</param>
    /// <returns></returns>
    public PayMode GetPayMode(String payNo)
    {
        // Takes the first cached pay mode with this No, or null when there is none.
        return PayTypes.FirstOrDefault(o => o.No == payNo);
    }

    public PayMode GetWxPayMode()
    {
        return GetPayMode("05");
    }

    public PayMode GetCardPayMode()
    {
        return GetPayMode("02");
    }

    public PayMode GetPayModeByAuthCode(String authCode)
    {
        PayMode payMode = null;
        if (authCode != null)
        {
            // Null codes and codes shorter than 16 characters give null without any lookup. The
            // first two characters select the pay mode number. For example, "134567890123456789"
            // starts with "13" and resolves through GetWxPayMode, while a 16-character code
            // starting with "01" gives null because that prefix needs exactly 19 characters.
            if (authCode.Length >= 16)
            {
                switch (authCode.Substring(0, 2))
                {
                    case "10":
                    case "11":
                    case "12":
                    case "13":
                    case "14":
                    case "15":
                    case "16":
                    case "17":
                    case "18":
                    case "19":
                        payMode = BusinessDataCache.Cache.GetWxPayMode();
                        break;
                    // Every prefix from 25 through 30 maps to pay mode "04".
                    case "25":
                    case "26":
                    case "27":
                    case "28":
                    case "29":
                    case "30":
                        payMode = BusinessDataCache.Cache.GetPayMode("04");
                        break;
                    case "62": //互联
                        payMode = BusinessDataCache.Cache.GetPayMode("09");
                        break;
                    case "01":
                        if (authCode.Length == 19)
                        {
                            payMode = BusinessDataCache.Cache.GetPayMode("12"); //支付宝碰一碰
                        }

                        break;
                    //云闪付
                    case "51":
                        // Prefix 51 resolves only for 18-character codes. Any other length, like
                        // any unlisted prefix, leaves the result null.
                        if (authCode.Length == 18)
                        {
                            payMode = BusinessDataCache.Cache.GetPayMode("13");
                        }

                        break;
                }
            }
        }

        // Null also comes back when a prefix matches but PayTypes has no row with that pay mode
        // number.
        return payMode;
    }


    public List<BaseParameter> GetDetailReason(String code)
    {
        List<BaseParameter> details = new List<BaseParameter>();
        try
        {
            // Works on the list returned by ObjectCopyUtil.DeepCloneByEmit, not on BaseParameters
            // itself.
            List<BaseParameter> parameters = ObjectCopyUtil.DeepCloneByEmit<List<BaseParameter>>(this.BaseParameters);
            if (parameters != null)
            {
                // Top-level entries are those with an empty or "0" ParentId. The one whose Code
                // equals code is found, and its direct children are returned in OrderNo order.
                // Example: a top-level row {Id "7", Code "R"} returns every row whose ParentId is
                // "7". Unknown codes and errors both give an empty list.
                List<BaseParameter> reasons = parameters.FindAll(x => string.IsNullOrEmpty(x.ParentId) || x.ParentId == "0");
                if (reasons != null)
                {
                    BaseParameter newData = reasons.Find(x => x.Code == code);
                    if (newData != null)
                    {
                        details = parameters.FindAll(x => x.ParentId == newData.Id);
                    }
                }
            }
        }
        catch (Exception exp)
        {
            LogUtil.Error(exp, "获取辅助信息—原因异常");
        }

        return details;
    }

    public async Task<List<WorkerAreaInfo>> LoadAreaStoreList()
    {
        List<WorkerAreaInfo> data = null;
        try
        {
            // Workers with AreaRuleFlag 1 get their store list from
            // CommonApi.WorkerAreaStoreLists; everyone else gets one built from the cached Stores.
            if (BusinessConsts.Worker.AreaRuleFlag == 1)
            {
                data = await new DALLALIN.RENRIRA.AndroidBusiness.Apis.CommonApi().WorkerAreaStoreLists();
            }
            else
            {
                List<StoreInfo> storeInfos = this.Stores;
                // When the current store is "0000", every cached store is listed. Otherwise "0000"
                // is dropped: a current store of Type 1 sees all Type 1 stores, while any other
                // type sees only itself.
                if (storeInfos != null && BusinessConsts.StoreNo != "0000")
                {
                    storeInfos = storeInfos.FindAll(x => x.Code != "0000");
                    if (storeInfos != null)
                    {
                        if (BusinessConsts.Store.Type == 1)
                        {
                            storeInfos = storeInfos.FindAll(x => x.Type == 1);
                        }
                        else
                        {
                            storeInfos = storeInfos.FindAll(x => x.Id == BusinessConsts.StoreId);
                        }
                    }
                }

                List<WorkerAreaInfo> storeList = new List<WorkerAreaInfo>();
                if (storeInfos != null)
                {
                    // Only Id and Name are copied into each WorkerAreaInfo. A null Stores list
                    // yields an empty result.
                    storeInfos.ForEach(x =>
                    {
                        WorkerAreaInfo model = new WorkerAreaInfo();
                        model.Name = x.Name;
                        model.Id = x.Id;
                        storeList.Add(model);
                    });
                }

                data = storeList;
            }
        }
        catch (Exception exp)
        {
            // Any failure is logged and the method returns null, so callers must handle null as
            // well as an empty list.
            LogUtil.Error(exp, "获取员工区域权限内的门店发生异常");
        }

        return data;
    }

    public Boolean WorkerPriceAuth(String priceType, String authType, String groupName)
    {
        Boolean isAuth = false;
        var datas = Cache.WorkerDatas;
        Worker worker = BusinessConsts.Worker;
        if (datas != null && datas.Count > 0)
        {
            // Grants access when at least one cached WorkerData row matches the signed-in worker
            // and exactly matches type, auth and group. No data or no matching row gives false.
            var workerDatas = datas.FindAll(x => x.WorkerId == worker?.Id && x.Type == priceType && x.Auth == authType && x.GroupName == groupName);
            if (workerDatas != null && workerDatas.Count > 0)
            {
                isAuth = true;
            }
        }

        return isAuth;
    }

    public List<String> WorkerDataAuth(String priceType)
    {
        var datas = Cache.WorkerDatas;
        if (datas != null && datas.Count > 0 && BusinessConsts.Worker != null)
        {
            // Only rows in the "data" group count, and the returned list holds their Auth values,
            // which UpdateCache compares with category Ids for type "2". Null means no matching
            // data was found, not an empty permission set.
            var workerDatas = datas.FindAll(x => x.WorkerId == BusinessConsts.Worker?.Id && x.Type == priceType && x.GroupName == "data");
            if (workerDatas != null && workerDatas.Count > 0)
            {
                return workerDatas.Select(c => c.Auth).ToList();
            }
        }

        return null;
    }

    public List<Worker> GetAllCashier()
    {
        var datas = Workers;
        if (null == datas)
        {
            datas = new List<Worker>();
        }

        // Type is matched as a substring, so a worker whose Type is "1,2" appears both here and in
        // GetAllSales. A null Workers list gives an empty result.
        return datas.FindAll(x => x.Type.Contains("2"));
    }

    public List<Worker> GetAllSales()
    {
        var datas = Workers;
        if (null == datas)
        {
            datas = new List<Worker>();
        }

        return datas.FindAll(x => x.Type.Contains("1"));
    }

    /// <summary>
    /// Holds the workers fetched from CommonApi for store "0000". It is filled once and then reused
    /// for the life of the instance.
    /// </summary>
    private List<Worker> hqStoreWorkers;

    public async Task<List<Worker>> GetAllWorkers()
    {
        List<Worker> workerInfos = null;
        try
        {
            // At store "0000", the list comes from CommonApi.AllWorkersInfo on first use and from
            // hqStoreWorkers afterwards, and each call passes it through
            // ObjectCopyUtil.DeepCloneByEmit. Elsewhere, or when that yields null, the cached
            // Workers list itself is returned.
            if (BusinessConsts.StoreNo == "0000")
            {
                if (hqStoreWorkers == null)
                {
                    hqStoreWorkers = await new DALLALIN.RENRIRA.AndroidBusiness.Apis.CommonApi().AllWorkersInfo();
                }

                workerInfos = ObjectCopyUtil.DeepCloneByEmit<List<Worker>>(hqStoreWorkers);
            }

            if (workerInfos == null)
            {
                workerInfos = this.Workers;
            }
        }
        catch (Exception exp)
        {
            // On failure the error is logged and an empty list is returned. If the API call threw,
            // hqStoreWorkers stays null, so the next call tries the API again.
            LogUtil.Error(exp, "绑定员工信息发生异常");
            workerInfos = new List<Worker>();
        }

        return workerInfos;
    }

    private async Task CachePrintTicket()
    {
        // The left join with ppi.id != '' keeps only tickets whose printer row exists. For a
        // missing printer the joined id is NULL, and NULL != '' is not true, so that ticket is
        // filtered out.
        var printerTickets = await Query<PrinterTicket>("SELECT ppt.* FROM `pos_printer_ticket` ppt  LEFT JOIN `pos_printer_item` ppi ON ppt.`printerId` = ppi.`id` WHERE ppi.id != ''");
        PrinterTickets = printerTickets;
        var printerItems = await GetDb().Table<PrinterItem>().ToListAsync();
        PrinterItems = printerItems;
        // Each ticket is linked to its PrinterItem by PrinterId, which is why PrinterItems must be
        // loaded before this loop runs.
        foreach (var printerTicket in this.PrinterTickets)
        {
            PrinterItem printerItem = PrinterItems.FirstOrDefault(o => o.Id == printerTicket.PrinterId);
            printerTicket.PrinterItem = printerItem;
        }
    }
}
