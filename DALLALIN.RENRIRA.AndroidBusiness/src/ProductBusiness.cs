/*
 * Builds and serves an in-memory catalogue of sellable products for a point-of-sale terminal, and
 * resolves scanned input against it. CacheProductExt reads spec rows from the local database and
 * collapses them to one entry per product, each carrying a spec list, a binding list for bundle
 * types and merged spec codes. It then attaches the promotions active for each spec id.
 * CacheProductExtSilent stores that list in BusinessDataCache.Cache.ProductExts and then computes
 * shelf special prices and PLUS prices on the stored objects in place. Lookups such as GetProduct,
 * QueryBagProduct and CacheHotSellingProduct all read the cached list through GetCanSaleProduct,
 * so they find nothing until a cache has been built. CreateNewProduct saves a product returned by
 * CommonApi and then triggers a full rebuild, while the static ProductCacheIsOk flag is cleared
 * for as long as a rebuild runs.
 */
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidBusiness.Utils;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.SELVITIA.Common.EventsManager;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    /// <summary>
    /// The members shown keep their product data in BusinessDataCache.Cache and in static fields
    /// rather than in instance fields, so the single Instance serves only as a shared entry point
    /// for the instance methods.
    /// </summary>
    public class ProductBusiness : BaseBusiness
    {
        #region 单例模块
        /// <summary>
        /// Guards only the first creation of _instance. No other method takes this lock, so cache
        /// rebuilds and reads below are not serialized by it.
        /// </summary>
        private static object _lock = new object();
        private static ProductBusiness _instance = null;
        public static ProductBusiness Instance
        {
            get
            {
                // Double-checked creation. The outer null test skips locking once the instance
                // exists, and the inner test inside the lock stops two threads that both saw null
                // from each creating an instance.
                if (_instance == null)
                {
                    lock (_lock)
                    {
                        if (_instance == null)
                        {
                            _instance = new ProductBusiness();
                        }
                    }
                }
                return _instance;
            }
        }
        #endregion

        #region 公共变量，属性，事件
        /// <summary>
        /// 是否有正在进行的商品缓存操作
        /// </summary>
        public static bool ProductCacheIsOk = true;
        #endregion

        #region 业务方法
        /// <summary>
        /// POS页面可销售商品 商品状态[3-停用，4-停购]的商品从库里面除去
        /// </summary>
        /// <returns></returns>
        public List<ProductExt> GetPosCanSaleProduct()
        {
            // Starts as an empty list, so callers get a non-null result when no cache has been
            // built. GetCanSaleProduct returns null in that case instead.
            List<ProductExt> resultProductList = new List<ProductExt>();
            //从商品缓存里面算出完整的能销售的商品来
            var dataSource = Instance.GetCanSaleProduct();
            if (dataSource != null && dataSource.Count > 0)
            {
                // FindAll makes a new list on every call, so each lookup scans the whole cached
                // catalogue again. Only entries whose PosSellFlag is exactly 1 are kept.
                resultProductList = dataSource.FindAll(x => x.PosSellFlag == 1);
            }
            return resultProductList;
        }

        /// <summary>
        /// 解析条码
        /// </summary>
        /// <param name="inputVal"></param>
        public SaleProductVModel GetProduct(string inputVal)
        {
            // Lookups run against the POS-sellable list. Products with status 3 or 4, or whose
            // PosSellFlag is not 1, never match here, and the caller then sees Product as null.
            List<ProductExt> dataSource = GetPosCanSaleProduct();
            // The configured scale prefix. When it is empty or missing, no input is treated as a
            // scale barcode, and every scan goes to the normal code lookup at the end of the
            // method.
            string barcodeFlag = BusinessDataCache.Cache.GetLineSystemSet("STEELYARD", "electronic_code_identification");
            // Only 13- and 18-digit inputs that begin with the scale prefix are read as scale
            // barcodes; anything else falls through to a normal code lookup.
            if (inputVal.Length == 13 || inputVal.Length == 18)
            {
                // A 13- or 18-character input without the prefix, such as a plain EAN-13 product
                // code, also falls through to the normal lookup below.
                if (!string.IsNullOrEmpty(barcodeFlag) && inputVal.StartsWith(barcodeFlag))
                {
                    // barcodeType is only validated here and then passed on unchanged as
                    // BarcodeType. This method does not read the weight or amount out of the
                    // barcode digits.
                    string barcodeType = BusinessDataCache.Cache.GetLineSystemSet("STEELYARD", "electronic_code_type");
                    // Only the setting values "12" and "07" are accepted; any other configured
                    // type is rejected instead of being misread.
                    if (barcodeType != "12" && barcodeType != "07")
                    {
                        // The exception built by MessageException.GetException carries the
                        // configured value in its message. The scan stops before any product
                        // lookup.
                        throw MessageException.GetException("无法识别金额码12、重量码07，当前设置为：" + barcodeType);
                    }
                    //称重条码的处理 预留5位商品编码，5位金额
                    string barcodeMoneyDegree = BusinessDataCache.Cache.GetLineSystemSet("STEELYARD", "electronic_code_amount");
                    string barcodeWeightDegree = BusinessDataCache.Cache.GetLineSystemSet("STEELYARD", "electronic_code_weight");
                    //称重商品数量小数精度
                    string barcodeWeightCountDegree = BusinessDataCache.Cache.GetLineSystemSet("STEELYARD", "count_product_weight");
                    // Amount precision and weight precision are both required, and a missing one
                    // stops the scan with an exception. A missing quantity precision only falls
                    // back to a default below.
                    if (string.IsNullOrEmpty(barcodeMoneyDegree))
                    {
                        throw MessageException.GetException("失败！未设置条码金额精度");
                    }
                    else if (string.IsNullOrEmpty(barcodeWeightDegree))
                    {
                        throw MessageException.GetException("失败！未设置条码重量精度");
                    }
                    if (string.IsNullOrEmpty(barcodeWeightCountDegree))
                    {
                        // A missing quantity precision means weighed quantities have no decimal
                        // places.
                        barcodeWeightCountDegree = "0";
                    }
                    // ToInt turns the configured precision strings into numbers. The numbers are
                    // passed on unchanged in the view model, and nothing here checks their range.
                    int barcodeMoneyDegreeInt = barcodeMoneyDegree.ToInt();
                    int barcodeWeightDegreeInt = barcodeWeightDegree.ToInt();
                    //称重商品数量小数精度,如果不设置，则:0
                    int barcodeWeightCountDegreeInt = barcodeWeightCountDegree.ToInt();
                    // Only 13-digit scale codes can be checked against the EAN-13 check digit. The
                    // 18-digit form below has no such check.
                    if (inputVal.Length == 13)
                    {   //13位称重码   
                        //增加校验  
                        if (BusinessDataCache.Cache.GlobalConfigBoolValue("EAN13_last_num_check"))
                        {
                            // The check digit is calculated from the first 12 digits and compared
                            // with digit 13, but only when the global switch is on.
                            int calcLastNum = OrderUtils.CalculateEAN13LastNum(inputVal.Substring(0, 12));
                            // The calculated digit's string form is compared with the last
                            // character, so a calculated 7 must meet a final "7". A mismatch
                            // throws before the item code is read.
                            if (calcLastNum.ToString() != inputVal.Substring(12, 1))
                            {
                                throw MessageException.GetException("商品条码校验不合法，请确认扫描的条码是否正确！");
                            }
                        }
                        // The 5-digit item code follows the 2-digit prefix. For 2212345... it is
                        // "12345", matched against BarCode.
                        string barCode = inputVal.Substring(2, 5);
                        // The first sellable product whose BarCode equals the five digits wins. If
                        // none matches, Product is null, but the model is still returned with
                        // IsWeight set, so the consumer must handle a missing product.
                        ProductExt product = dataSource.Where(o => o.BarCode == barCode).FirstOrDefault();
                        // The raw input and all three precisions are handed on together. The
                        // digits after the item code are not parsed in this method, and
                        // UseSteelyardPrice keeps its default here.
                        return new SaleProductVModel
                        {
                            Product = product,
                            InputVal = inputVal,
                            BarcodeCountWeightDegree = barcodeWeightCountDegreeInt,
                            BarcodeMoneyDegree = barcodeMoneyDegreeInt,
                            BarcodeWeightDegree = barcodeWeightDegreeInt,
                            BarcodeType = barcodeType,
                            IsWeight = true
                        };
                    }
                    else if (inputVal.Length == 18)
                    {
                        //获取18位条码的商品价格,预留5位金额
                        string getBarcodePrice = BusinessDataCache.Cache.GetLineSalesSetting("get_barcode_price_when_barcode18");
                        bool useSteelyardPrice = false;
                        // Only the exact setting "1" makes the price come from the barcode.
                        if (!string.IsNullOrEmpty(getBarcodePrice) && getBarcodePrice.Equals("1"))
                        {
                            useSteelyardPrice = true;
                        }

                        //18位称重码  预留5位商品编码,但是视频称上没有从平台拿以前带回来的商品价格，所以需要使用条码上的价格
                        string barCode = inputVal.Substring(2, 5);
                        // Uses the same five-digit item code position as the 13-digit form. Only
                        // the input length and the UseSteelyardPrice flag differ between the two
                        // results.
                        ProductExt product = dataSource.Where(o => o.BarCode == barCode).FirstOrDefault();
                        return new SaleProductVModel
                        {
                            Product = product,
                            InputVal = inputVal,
                            BarcodeCountWeightDegree = barcodeWeightCountDegreeInt,
                            BarcodeMoneyDegree = barcodeMoneyDegreeInt,
                            BarcodeWeightDegree = barcodeWeightDegreeInt,
                            BarcodeType = barcodeType,
                            IsWeight = true,
                            UseSteelyardPrice = useSteelyardPrice
                        };
                    }
                    else
                    {
                        throw MessageException.GetException($"称重条码非法，位数：{inputVal.Length}");
                    }
                }
            }

            //条码的处理 或者 会员卡的处理
            ProductExt proExt = dataSource.Where(o => o.BarCode == inputVal || o.SubNo == inputVal || o.OtherNo == inputVal || o.AllCode.Split(',', StringSplitOptions.RemoveEmptyEntries).Contains(inputVal)).FirstOrDefault();
            // proExt is the first sellable product whose BarCode, SubNo or OtherNo equals the
            // input exactly, or whose AllCode, split on commas, contains the input as one whole
            // item. Entries built by CacheProductExt always have AllCode wrapped as ",...,", and
            // RemoveEmptyEntries drops the empty ends. Input that matches nothing, such as a
            // member card number, returns a model with Product null and no weight settings.
            return new SaleProductVModel
            {
                InputVal = inputVal,
                Product = proExt
            };
        }

        /// <summary>
        /// 查询袋子类商品
        /// </summary>
        /// <returns></returns>
        public List<ProductExt> QueryBagProduct()
        {
            // Bag products are taken from the POS-sellable list, so a bag item must also pass the
            // status and PosSellFlag filters. That list is never null, so an empty cache gives an
            // empty result.
            List<ProductExt> dataSource = GetPosCanSaleProduct();
            // Only isBag equal to 1 counts. The result is a new list in cache order.
            return dataSource.Where(o => o.isBag == 1).ToList();
        }

        /// <summary>
        /// 获取可销售商品
        /// </summary>
        /// <returns></returns>
        public List<ProductExt> GetCanSaleProduct()
        {
            // null, not an empty list, is returned when nothing is cached. CacheHotSellingProduct
            // tests for this, and GetPosCanSaleProduct turns it into an empty list.
            List<ProductExt> resultProductList = null;
            //在商品已经缓存的情况下
            var dataSource = BusinessDataCache.Cache.ProductExts;
            if (dataSource == null)
            {
                return resultProductList;
            }

            //状态判断
            resultProductList = dataSource.Where(o => o.Status != 3 && o.Status != 4).ToList();
            // The list is new, but its items are the same ProductExt objects held in the cache.
            // Any change made through it also shows up in the cache and for every other reader.
            return resultProductList;
        }
        
        /// <summary>
        /// 获取排序和货架设置
        /// </summary>
        /// <returns></returns>
        public ProductStyleParam GetProductSetting()
        {
            ProductStyleParam styleParam = null;
            // GlobalConfigBoolValue defaults to false when ProductStyleEnable is unset. In that
            // case the method returns null, and callers must treat null as "no style settings".
            bool isEnableChangStyle = BusinessDataCache.Cache.GlobalConfigBoolValue("ProductStyleEnable", false);
            if (isEnableChangStyle)
            {
                string jsonResult = BusinessDataCache.Cache.GetConfigStringValue("ProductStyleParameter");
                // The ProductStyleParameter value is read as a JSON string and deserialized into
                // ProductStyleParam only when the switch is on.
                styleParam = jsonResult.Deserialize<ProductStyleParam>();
            }
            return styleParam;
        }

        /// <summary>
        /// 商品排序
        /// </summary>
        /// <param name="dataSource"></param>
        /// <param name="productType"></param>
        /// <returns></returns>
        public List<ProductExt> ProductSortType(List<ProductExt> dataSource, ProductOrderByType productType)
        {
            // A null list is returned as null without sorting.
            if (dataSource != null)
            {
                // Any ProductOrderByType not listed below returns the same list object in its
                // incoming order. Each of the three sorted cases returns a new list.
                switch (productType)
                {
                    case ProductOrderByType.PriceHigh2Low:
                        // OrderByDescending is a stable sort, so products with equal SalePrice
                        // keep their earlier relative order. The same holds for the ascending
                        // cases.
                        dataSource = dataSource.OrderByDescending(x => x.SalePrice).ToList();
                        break;
                    case ProductOrderByType.PriceLow2High:
                        dataSource = dataSource.OrderBy(x => x.SalePrice).ToList();
                        break;
                    case ProductOrderByType.BarCodeAsc:
                        // BarCode is compared as text, not as a number, so "100" sorts before
                        // "20".
                        dataSource = dataSource.OrderBy(x => x.BarCode).ToList();
                        break;
                }
            }
            return dataSource;
        }


        /// <summary>
        /// 静默刷新商品缓存
        /// </summary>
        public async Task CacheProductExtSilent()
        {
            try
            {
                // Readers see false while the rebuild runs. The finally block sets it back and
                // sends the change event even if the rebuild fails, so other refreshes are not
                // held up.
                ProductCacheIsOk = false;
                long t1 = Stopwatch.GetTimestamp();
                // The new list is built completely before it is assigned. Readers of ProductExts
                // keep the old list until the swap, and if CacheProductExt throws, the old cache
                // stays in place.
                List<ProductExt> dataSource = await CacheProductExt();
                // The new list replaces the cache as a whole before special and PLUS prices are
                // set on it.
                BusinessDataCache.Cache.ProductExts = dataSource;
                var t2ms = Stopwatch.GetElapsedTime(t1).TotalMilliseconds;

                //更新商品的特价
                UpdateCacheProductSpecialPrice();
            }
            catch (Exception ex)
            {
                // Failures in loading or pricing are logged and swallowed, so callers such as
                // CreateNewProduct carry on without learning that the refresh failed.
                LogUtil.Error(ex, "静默刷新商品缓存异常");
            }
            finally
            {
                //不要阻断在商品库刷新失败的情况下，其他资料的刷新过程
                ProductCacheIsOk = true;
                // "hotSellingProduct:change" is sent with a null payload after every attempt,
                // whether the rebuild succeeded or not.
                await MsgEvent.Send("hotSellingProduct:change", null);
            }
        }

        /// <summary>
        /// 缓存商品数据
        /// </summary>
        public async Task<List<ProductExt>> CacheProductExt()
        {
            // One stopwatch times two phases. It is restarted after the two queries, so the log in
            // the finally block reports only the time since the last restart.
            Stopwatch sw = Stopwatch.StartNew();
            // Keyed by product Id. Later rows of the same product overwrite earlier ones, so the
            // final list holds exactly one ProductExt per product Id.
            Dictionary<string, ProductExt> realDic = new Dictionary<string, ProductExt>();//商品+规格

            try
            {
                List<ProductContact> productContactList = null;
                // Each result row is one spec of a product joined with its store row (prices,
                // supplier, stock and discount flags), so a product with three specs yields three
                // rows sharing one p.id. The inner joins drop products with no spec or no store
                // row. The left joins leave unit, category, brand and supplier names null when
                // those rows are missing.
                string skuSql = @"select p.`id`, p.`tenantId`, p.`categoryId`, p.`categoryPath`, p.`type`, p.`no`, p.`barCode`, p.`subNo`, p.`otherNo`, p.`name`, p.`english`, p.`rem`, p.`shortName`, p.`unitId`, p.`brandId`, p.`storageType`, p.`storageAddress`, sp.`supplierId`, sp.`managerType`, p.`purchaseControl`, p.`purchaserCycle`, p.`validDays`, p.`productArea`, p.`status`, p.`spNum`, sp.`stockFlag`, p.`quickInventoryFlag`,p.`posSellFlag`, p.`batchStockFlag`, p.`weightFlag`, p.`weightWay`, p.`steelyardCode`, p.`labelPrintFlag`, sp.`foreDiscount`, sp.`foreGift`, p.`promotionFlag`, sp.`branchPrice`, sp.`foreBargain`, p.`returnType`, p.`returnRate`, sp.`pointFlag`, p.`pointValue`, p.`introduction`, p.`purchaseTax`, p.`saleTax`, p.`lyRate`, p.`allCode`, p.`deleteFlag`, p.`allowEditSup`, p.`ext1`, p.`ext2`, p.`ext3`, p.`createUser`, p.`createDate`, p.`modifyUser`, p.`modifyDate`, ps.specification as specName, ps.id as specId,
                                            pc.name as categoryName, pc.code as categoryNo, pu.name as unitName, pb.name as brandName, sp.batchPrice, sp.batchPrice2, sp.batchPrice3, sp.batchPrice4, sp.batchPrice5, sp.batchPrice6, sp.batchPrice7, sp.batchPrice8, sp.minPrice, sp.otherPrice, sp.postPrice, sp.purPrice, sp.salePrice, sp.vipPrice, sp.vipPrice2, sp.vipPrice3, sp.vipPrice4, sp.vipPrice5, sp.mallFlag, ps.isDefault, ps.purchaseSpec,
                                             su.name as supplierName, su.no as supplierNo,ps.specCode,p.extendInfo,colorSizeFlag
                                                     from pos_product p 
                                                     inner join pos_product_spec ps on p.id = ps.productId
                                                     inner join pos_store_product sp on ps.id = sp.specId
                                                     left join pos_product_unit pu on p.unitId = pu.id
                                                     left join pos_product_category pc on p.categoryId = pc.id
                                                     left join pos_product_brand pb on p.brandId = pb.id
                                                     left join pos_supplier su on sp.supplierId = su.id
                                                     where sp.status in (1, 2, 3) and ps.deleteFlag = 0;";

                //只取正常状态的商品
                var productExtList = await Query<ProductExt>(skuSql);
                //加载商品关系
                productContactList = await Query<ProductContact>();

                // The time for both queries is logged, and the stopwatch then restarts to time the
                // assembly phase alone.
                var t1ms = sw.ElapsedMilliseconds;
                LogUtil.Info($"组装缓存商品数据1，耗时<{t1ms}>");
                sw.Restart();

                //组装商品和商品组合产品
                if (productExtList != null)
                {
                    //
                    var productGroupDic = productContactList.GroupBy(g => g.MasterId).ToDictionary(k => k.Key, v => v.ToList());
                    //根据商品id分组
                    var productDic = productExtList.GroupBy(g => g.Id).ToDictionary(k => k.Key, v => v.ToList());
                    // Every row is visited, including each spec row of a multi-spec product, so
                    // the preparation below runs once per spec row and not once per product.
                    foreach (var product in productExtList)
                    {
                        // Each row from the query is one spec; rows are grouped by product Id so
                        // all specs of a product can be found.
                        if (productDic.ContainsKey(product.Id))
                        {
                            // AllCode is wrapped in commas on each row, so "a,b" becomes ",a,b,"
                            // and null becomes ",,". SpecialPrice then starts equal to SalePrice,
                            // so UpdateProductSpecialPrice finds a non-zero value and only lowers
                            // it when a promotion is cheaper.
                            var productId = product.Id;
                            //商品附属信息整理
                            product.AllCode = $",{product.AllCode},";
                            product.SpecialPrice = product.SalePrice;

                            //商品自带选购产品：1-普通商品,2-组合商品,3-组合明细不能销售*(已废弃),4-服务型商品 ,6-虚拟卡券,7-系统内置,8-金行业套装商品，9-加工商品 ,10 加工原料
                            if (product.Type == 2 || product.Type == 8)//目前只有虚拟布类商品有
                            {
                                // Bundle types take their components from ProductContact rows
                                // grouped by MasterId. A product with no link rows keeps its
                                // BindingList untouched.
                                if (productContactList != null && productContactList.Count > 0)
                                {
                                    // A product Id with no link rows gets an empty list instead of
                                    // a KeyNotFoundException, and the block below is skipped.
                                    var exitProductContacts = productGroupDic.ContainsKey(productId) ? productGroupDic[productId] : new List<ProductContact>();
                                    if (exitProductContacts.Count > 0)
                                    {
                                        List<ProductExt> bindList = new List<ProductExt>();
                                        //只获取配件是正常商品，是否有库存不用管
                                        foreach (var exc in exitProductContacts)
                                        {
                                            // The component is looked up by SpecId among all
                                            // loaded rows, including rows that are not kept as
                                            // cache entries. A link to a spec that was not loaded
                                            // is skipped silently.
                                            var slaveObj = productExtList.Find(x => x.SpecId == exc.SlaveSpecId);
                                            if (slaveObj != null)
                                            {
                                                // A deep copy is taken, so setting SlaveNum changes
                                                // only the copy. The loaded row, which may also be a
                                                // cache entry or a component of other bundles, keeps
                                                // its own value.
                                                ProductExt copyFromObj = ObjectCopyUtil.DeepCloneByEmit<ProductExt>(slaveObj);
                                                copyFromObj.SlaveNum = exc.SlaveNum;
                                                //去掉组合从数量是2或者3的问题
                                                var repeatProductExt = bindList.Find(b => b.SpecId == slaveObj.SpecId);
                                                // When two link rows point at the same spec, the
                                                // later row replaces the earlier one and moves to
                                                // the end, so each component spec appears once with
                                                // the last SlaveNum read.
                                                if (repeatProductExt != null)
                                                {
                                                    bindList.Remove(repeatProductExt);
                                                    bindList.Add(copyFromObj);
                                                }
                                                else
                                                {
                                                    bindList.Add(copyFromObj);
                                                }
                                            }
                                        }
                                        // BindingList is assigned only when at least one component
                                        // was found. A bundle whose components were not loaded
                                        // keeps its previous BindingList.
                                        if (bindList.Count > 0)
                                        {
                                            product.BindingList = bindList;
                                        }
                                    }
                                }
                            }

                            #region 会员定价，是否有会员定价
                            //1、多规格
                            if (product.SpNum > 0)
                            {
                                ProductExt pro = null;
                                // settingList holds every row of this product, one per spec, in
                                // query order, so it always has at least the current row.
                                List<ProductExt> settingList = productDic[productId];
                                //获取默认商品,如果这个商品的默认规则
                                if (settingList != null && settingList.Count > 0)
                                {
                                    // The row flagged IsDefault 1 becomes the cached entry for a
                                    // multi-spec product. Its SpecId, prices and spec name are
                                    // what top-level lookups by SpecId see.
                                    ProductExt defaultProduct = settingList.FirstOrDefault(x => x.IsDefault == 1);
                                    // A fresh spec list is built from all sibling rows on each
                                    // pass over a row of this product.
                                    List<ProductSpec> productSpecList = new List<ProductSpec>();
                                    foreach (var setting in settingList)
                                    {
                                        ProductSpec productSpec = new ProductSpec
                                        {
                                            Id = setting.SpecId,
                                            TenantId = setting.TenantId,
                                            ProductId = productId,
                                            Specification = setting.SpecName,
                                            PurPrice = setting.PurPrice,
                                            SalePrice = setting.SalePrice,
                                            MinPrice = setting.MinPrice,
                                            VipPrice = setting.VipPrice,
                                            VipPrice2 = setting.VipPrice2,
                                            VipPrice3 = setting.VipPrice3,
                                            VipPrice4 = setting.VipPrice4,
                                            VipPrice5 = setting.VipPrice5,
                                            PlusPrice = setting.PlusPrice,
                                            PurchaseSpec = setting.PurchaseSpec,
                                            PostPrice = setting.PostPrice,
                                            BatchPrice = setting.BatchPrice,
                                            OtherPrice = setting.OtherPrice,
                                            IsDefault = setting.IsDefault,
                                            SpecCode = setting.SpecCode
                                        };
                                        productSpecList.Add(productSpec);
                                    }
                                    if (productSpecList.Count > 0)
                                    {
                                        // Example: specs A, B and C with B as default. On each of
                                        // the three passes B receives the full three-spec list and
                                        // realDic holds B. Without a default, the row being
                                        // visited gets the list and overwrites realDic, so the
                                        // last row read, C, is the one kept.
                                        if (defaultProduct != null)
                                        {
                                            defaultProduct.SpecList = productSpecList;
                                            pro = defaultProduct;
                                        }
                                        else
                                        {
                                            product.SpecList = productSpecList;
                                        }
                                    }
                                }
                                if (pro == null)
                                {
                                    realDic[productId] = product;
                                }
                                else
                                {
                                    realDic[productId] = pro;
                                }
                                // Jumps past the single-spec branch; realDic already holds the
                                // chosen row for this product.
                                continue;
                            }
                            else
                            {
                                //2、单规格
                                List<ProductSpec> productSpecList = new List<ProductSpec>();
                                // A product with SpNum 0 or less is treated as single-spec, and
                                // each of its rows is stored directly. If such a product still has
                                // several rows, the last one read is kept.
                                ProductSpec productSpec = new ProductSpec
                                {
                                    Id = product.SpecId,
                                    TenantId = product.TenantId,
                                    ProductId = productId,
                                    Specification = product.SpecName,
                                    PurPrice = product.PurPrice,
                                    SalePrice = product.SalePrice,
                                    MinPrice = product.MinPrice,
                                    VipPrice = product.VipPrice,
                                    VipPrice2 = product.VipPrice2,
                                    VipPrice3 = product.VipPrice3,
                                    VipPrice4 = product.VipPrice4,
                                    VipPrice5 = product.VipPrice5,
                                    PurchaseSpec = product.PurchaseSpec,
                                    PlusPrice = product.PlusPrice,
                                    PostPrice = product.PostPrice,
                                    BatchPrice = product.BatchPrice,
                                    OtherPrice = product.OtherPrice,
                                    IsDefault = product.IsDefault, //新增商品默认属性
                                    SpecCode = product.SpecCode   //规格条码
                                };
                                productSpecList.Add(productSpec);
                                product.SpecList = productSpecList;
                                // The stored entry's SpecList holds only its own spec. Its
                                // SpecCode is later rewritten from this list.
                                realDic[productId] = product;
                            }
                            #endregion
                        }
                    }
                }

                var t2ms = sw.ElapsedMilliseconds;
                sw.Stop();
            }
            catch (Exception ex)
            {
                // The full exception text is logged and the exception is rethrown.
                // CacheProductExtSilent then logs it again and keeps the old cache, and realDic is
                // discarded.
                LogUtil.Error($"缓存销售商品数据发生异常:{ex.ToString()}");
                throw;
            }
            finally
            {
                // Runs on success and on failure. After a failure it reports the time since the
                // stopwatch last started or restarted.
                LogUtil.Info($"组装缓存商品数据，耗时<{sw.ElapsedMilliseconds}>");
            }

            // From here on the list holds one entry per product Id. All promotion links below are
            // matched through each entry's own SpecId.
            List<ProductExt> productExlist = realDic.Values.ToList();

            //商品规格条码
            productExlist.ForEach(s =>
            {
                // A product whose specs have no non-blank codes keeps the SpecCode read from the
                // query, with no surrounding commas and no lower-casing.
                if (s.SpecList != null && s.SpecList.Count > 0)
                {
                    // Blank codes are left out, so specs with "AB1", "" and "cd2" join to
                    // "AB1,cd2".
                    string allSpecCodeStr = string.Join(",", s.SpecList.Where(p => !string.IsNullOrWhiteSpace(p.SpecCode)).Select(p => p.SpecCode));
                    if (!string.IsNullOrWhiteSpace(allSpecCodeStr))
                    {
                        // Spec codes are joined, made lower case and wrapped in commas, for
                        // example ",ab1,cd2,", so one code can be matched whole.
                        s.SpecCode = "," + allSpecCodeStr.ToLower() + ",";
                    }
                }
            });

            // Promotion links are attached before the list is returned and stored, so cached
            // entries already carry PromotionNow and PromotionList when the price updates run.
            await AddPromotionInfoToProduct(productExlist);

            return productExlist;
        }

        /// <summary>
        /// 按照商品规格缓存参与的促销信息
        /// </summary>
        /// <param name="productExlist"></param>
        public async Task AddPromotionInfoToProduct(List<ProductExt> productExlist)
        {
            // A null or empty list is left alone, and nothing is timed or logged.
            if (productExlist != null && productExlist.Count > 0)
            {
                Stopwatch sw = Stopwatch.StartNew();
                // GetProductPromotions always returns a dictionary keyed by spec id. On a query
                // error it may be empty, and then every entry keeps its previous promotion values.
                var productPromotionDic = await GetProductPromotions(productExlist);
                // When no promotions are found, PromotionNow and PromotionList keep the values
                // they already had.
                if (productPromotionDic != null && productPromotionDic.Keys.Count > 0)
                {
                    //添加到商品缓存
                    foreach (var pro in productExlist)
                    {
                        // Matching uses the entry's SpecId alone. For a multi-spec product, that
                        // is the spec of the row kept by CacheProductExt.
                        var _specId = pro.SpecId;
                        if (productPromotionDic.ContainsKey(_specId))
                        {
                            pro.PromotionNow = true;
                            pro.PromotionList = productPromotionDic[_specId];
                        }
                        else
                        {
                            // PromotionList is not cleared here, so a spec without a current
                            // promotion keeps whatever list it already held.
                            pro.PromotionNow = false;
                        }
                    }
                }
                LogUtil.Info("商品添加已参与促销信息耗时：" + sw.ElapsedMilliseconds.ToString());
                sw.Stop();
            }
        }

        /// <summary>
        /// 根据缓存的商品定价信息和宴请折扣等 更新商品特价
        /// </summary>
        public static void UpdateCacheProductSpecialPrice()
        {
            // Works on the live cached objects, so prices change in place for every holder of the
            // list, including lists returned earlier by GetCanSaleProduct.
            List<ProductExt> _allProduct = BusinessDataCache.Cache.ProductExts;
            if (_allProduct == null || _allProduct.Count == 0)
            {
                return;
            }
            // Special prices are computed first, and each pass takes its own DateTime.Now. The
            // PLUS pass does not read SpecialPrice, so the two results are independent of each
            // other.
            UpdateProductSpecialPrice(_allProduct, DateTime.Now);
            //更新PLUS价
            UpdatePlusProductPrice(_allProduct, DateTime.Now);
        }

        /// <summary>
        /// 更新PLUS商品的价格
        /// </summary>
        /// <param name="_allProduct"></param>
        /// <param name="calTime"></param>
        public static void UpdatePlusProductPrice(List<ProductExt> _allProduct, DateTime calTime)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                if (_allProduct == null || _allProduct.Count == 0)
                {
                    return;
                }
                // Only zero triggers the fallback. A non-zero PlusPrice, such as one set by an
                // earlier run on the same objects, is kept together with its PlusFlag.
                _allProduct.ForEach(entity =>
                {
                    // A zero PlusPrice falls back to SalePrice with the flag off. SpecList is read
                    // without a null check, so every cached product needs one; CacheProductExt
                    // gives each grouped product a list.
                    if (entity.PlusPrice == 0)
                    {
                        entity.PlusFlag = false;
                        entity.PlusPrice = entity.SalePrice;
                        entity.SpecList.ForEach(x =>
                        {
                            x.PlusFlag = false;
                            x.PlusPrice = x.SalePrice;
                        });
                    }
                });

                // PLUS definitions come from BusinessDataCache.Cache.ProductPlus. With none,
                // products keep the SalePrice fallback set above, or their existing non-zero PLUS
                // price.
                List<ProductPlus> plusList = BusinessDataCache.Cache.ProductPlus;
                if (plusList == null || plusList.Count == 0)
                {
                    //没有plus商品
                    return;
                }

                foreach (var plusProduct in plusList)
                {
                    // Each definition is tested against calTime, not the current clock, with both
                    // ends of its window included.
                    if (CheckProductPlusPrice(plusProduct, calTime))
                    {
                        // Entries with an open start or end date are skipped even though they
                        // passed the date check, because Convert.ToDateTime turns null into
                        // DateTime.MinValue.
                        if (plusProduct.ValidendDate == null || plusProduct.ValidStartDate == null)
                        {
                            continue;
                        }
                        // For a single-spec product, this block and the one below reach the same
                        // entry, setting both its top-level fields and its one spec.
                        ProductExt product = _allProduct.FirstOrDefault(x => x.SpecId == plusProduct.SpecId);
                        if (product != null)
                        {
                            product.PlusFlag = true;
                            product.PlusPrice = plusProduct.PlusPrice;
                            product.ValidStartDate = plusProduct.ValidStartDate;
                            product.ValidendDate = plusProduct.ValidendDate;
                        }
                        //多规格PLUS
                        ProductExt mutilProduct = _allProduct.FirstOrDefault(x => x.SpecList.Exists(y => y.Id == plusProduct.SpecId));
                        // Only the first product whose spec list contains the spec is updated.
                        // This is how a PLUS price reaches a non-default spec of a multi-spec
                        // product, while that product's top-level fields stay unchanged.
                        if (mutilProduct != null)
                        {
                            ProductSpec productSpec = mutilProduct.SpecList.FirstOrDefault(x => x.Id == plusProduct.SpecId);
                            if (productSpec != null)
                            {
                                productSpec.PlusFlag = true;
                                productSpec.PlusPrice = plusProduct.PlusPrice;
                                productSpec.ValidStartDate = plusProduct.ValidStartDate;
                                productSpec.ValidendDate = plusProduct.ValidendDate;
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // An exception stops the remaining definitions but keeps the changes already made.
                // It is logged and not rethrown.
                LogUtil.Error(ex, "更新PLUS商品价格异常");
            }
            finally
            {
                var t = sw.ElapsedMilliseconds;
                LogUtil.Info($"更新PLUS商品价格信息耗时：{t}");
                sw.Stop();
            }
        }

        /// <summary>
        /// 刷新商品库特价
        /// </summary>
        /// <param name="_allProduct">所有缓存商品</param>
        /// <param name="calTime">期望计算特价时间</param>
        public static void UpdateProductSpecialPrice(List<ProductExt> _allProduct, DateTime calTime)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                if (_allProduct == null || _allProduct.Count == 0)
                {
                    return;
                }
                // Runs before any promotion is looked at. Even with no promotions cached, a zero
                // special price becomes SalePrice and PromotionNow is cleared for that entry.
                _allProduct.ForEach(entity =>
                {
                    // Zero means no special price has been set yet; it starts at SalePrice so the
                    // "cheaper wins" checks below have a base value.
                    if (entity.SpecialPrice == 0)
                    {
                        entity.SpecialPrice = entity.SalePrice;
                        entity.PromotionNow = false;
                    }
                });
            
                //筛选具体需要测试的商品促销活动
                List<string> applyPromotions = new List<string> { PollyPromotionType.p_t_s_fullquantity, PollyPromotionType.p_d_s_zjzk, PollyPromotionType.b_d_s_zjzk, PollyPromotionType.c_d_s_zjzk, PollyPromotionType.a_d_s_zjzk, PollyPromotionType.p_t_s_zjtj };
                // Only six promotion types set a shelf price, and all other types in
                // PromotionEntitys are ignored here. The null-conditional call yields null when
                // nothing is cached, which the next test treats as no promotions.
                var allPromotions = BusinessDataCache.Cache.PromotionEntitys?.FindAll(x => applyPromotions.Contains(x.Ticket.Type));
                if (allPromotions == null || allPromotions.Count == 0)
                {
                    return;
                }
                //在促销中的商品特价
                List<PromotionEntity> newAllPromotions = new List<PromotionEntity>();
                // Promotions that are not in effect set their products back to SalePrice first, so
                // an old special does not remain after the window closes.
                allPromotions.ForEach(c =>
                {
                    PromotionTicket ticket = c.Ticket;
                    // Validity is tested at the current moment. Member-only tickets and tickets
                    // outside their date range, daily hours, weekday list or month-day list all
                    // count as not in effect.
                    if (CheckPromotionEffect4SpecialPrice(ticket, DateTime.Now))
                    {
                        newAllPromotions.Add(c);
                    }
                    else
                    {
                        //不符合促销效果  去掉相关商品的特价信息
                        List<PromotionProduct> products = c.Products;
                        List<PromotionCategory> categorys = c.Categorys;
                        List<PromotionBrand> brands = c.Brands;
                        string type = ticket.Type;
                        // The reset targets mirror the targets used when applying: listed specs,
                        // all products of a brand or category, or every product not on the black
                        // list for the store-wide type.
                        switch (type)
                        {
                            case PollyPromotionType.p_t_s_fullquantity://商品全场特价
                                if (products != null)
                                {
                                    products.ForEach(promotionProduct =>
                                    {
                                        ProductExt product = _allProduct.FirstOrDefault(x => x.SpecId == promotionProduct.SpecId);
                                        if (product != null)
                                        {
                                            product.SpecialPrice = product.SalePrice;
                                            product.PromotionNow = false;
                                        }
                                    });
                                }
                                break;
                            case PollyPromotionType.p_d_s_zjzk://商品折扣价
                                if (products != null)
                                {
                                    products.ForEach(promotionProduct =>
                                    {
                                        ProductExt product = _allProduct.FirstOrDefault(x => x.SpecId == promotionProduct.SpecId);
                                        if (product != null)
                                        {
                                            product.SpecialPrice = product.SalePrice;
                                            product.PromotionNow = false;
                                        }
                                    });
                                }
                                break;
                            // Brand resets match on BrandId alone, so every cached product of the
                            // brand returns to SalePrice, black-listed or not.
                            case PollyPromotionType.b_d_s_zjzk:
                                if (brands != null)
                                {
                                    brands.ForEach(b =>
                                    {
                                        var productList = _allProduct.FindAll(x => x.BrandId == b.BrandId);
                                        if (productList != null)
                                        {
                                            productList.ForEach(p =>
                                            {
                                                p.SpecialPrice = p.SalePrice;
                                                p.PromotionNow = false;
                                            });
                                        }
                                    });
                                }
                                break;
                            //分类折扣 开启指定子类设置则执行子类的产品的折扣 未开启的情况下将该分类及子类的折扣都计算出来
                            case PollyPromotionType.c_d_s_zjzk:
                                // Categories are matched on exact CategoryId only, so products
                                // filed under a child category are not reset here.
                                if (categorys != null && categorys.Count > 0)
                                {
                                    categorys.ForEach(category =>
                                    {
                                        var productList = _allProduct.FindAll(x => x.CategoryId == category.CategoryId);
                                        if (productList != null)
                                        {
                                            productList.ForEach(p =>
                                            {
                                                p.SpecialPrice = p.SalePrice;
                                                p.PromotionNow = false;
                                            });
                                        }
                                    });
                                }
                                break;
                            case PollyPromotionType.a_d_s_zjzk://全场折扣
                                // The store-wide reset runs only when MixRules is non-empty,
                                // matching the apply step below, which reads rules[0].
                                if (c.MixRules != null && c.MixRules.Count > 0)
                                {
                                    // CheckProductBlack returns false for black-listed specs, so
                                    // they keep their current special price.
                                    _allProduct.ForEach(p =>
                                    {
                                        if (CheckProductBlack(c.ProductBlacks, p.SpecId))
                                        {
                                            p.SpecialPrice = p.SalePrice;
                                            p.PromotionNow = false;
                                        }
                                    });
                                }
                                break;
                            case PollyPromotionType.p_t_s_zjtj://商品特价
                                if (products != null)
                                {
                                    products.ToList().ForEach(promotionProduct =>
                                    {
                                        ProductExt product = _allProduct.FirstOrDefault(x => x.SpecId == promotionProduct.SpecId);
                                        if (product != null)
                                        {
                                            product.SpecialPrice = product.SalePrice;
                                            product.PromotionNow = false;
                                        }
                                    });
                                }
                                break;
                        }
                    }
                }); 
                // All resets finish before any promotion is applied. A reset caused by an expired
                // promotion therefore cannot undo a price set in this same run by one still in
                // effect, because applying starts again from SalePrice.
                if (newAllPromotions == null || newAllPromotions.Count == 0)
                {
                    //没有正在参与的促销信息
                    return;
                }

                foreach (var promotionEntity in newAllPromotions)
                {
                    var ticket = promotionEntity.Ticket;
                    // Validity is checked again with a fresh DateTime.Now. A promotion whose
                    // window closes between the two passes is skipped here, but its products were
                    // not reset in this run.
                    if (!CheckPromotionEffect4SpecialPrice(ticket, DateTime.Now))
                    {
                        continue;
                    }
                    var black = promotionEntity.ProductBlacks;
                    var products = promotionEntity.Products;
                    var rules = promotionEntity.MixRules;
                    var categorys = promotionEntity.Categorys;
                    var brands = promotionEntity.Brands;
                    var type = ticket.Type;
                    //促销类型
                    switch (type)
                    {
                        case PollyPromotionType.p_t_s_fullquantity://商品全场特价
                            if (products != null && products.Count > 0)
                            {
                                foreach (var promotionProduct in products)
                                {
                                    // Only tiers that start at a quantity of 1 or less give a
                                    // shelf price; higher tiers need the basket, so they are left
                                    // out here.
                                    if (promotionProduct.LowerQuantityLimit <= 1)
                                    {
                                        var product = _allProduct.FirstOrDefault(x => x.SpecId == promotionProduct.SpecId);
                                        if (product != null)
                                        {
                                            // Floor example: a tier price of 4.50 with MinPrice
                                            // 5.00 becomes 5.00. It is applied only if 5.00 is
                                            // below the product's current SpecialPrice, for
                                            // example 6.00.
                                            var special = promotionProduct.SpecialPrice;
                                            //计算结果低于最低零售价
                                            if (special < product.MinPrice)
                                            {
                                                special = product.MinPrice;
                                            }
                                            //判断促销是否生效，不生效不处理  
                                            if (special < product.SpecialPrice)
                                            {
                                                product.PromotionNow = true;
                                                product.SpecialPrice = special;
                                                //添加特价限时描述
                                                product.SpecialPriceLimitDateDesc = promotionEntity.Ticket.ValidDateDesc;
                                            }
                                            continue;
                                        }
                                    }
                                }
                            }
                            break;
                        case PollyPromotionType.p_d_s_zjzk://商品折扣价
                            if (products != null && products.Count > 0)
                            {
                                foreach (var promotionProduct in products)
                                {
                                    var product = _allProduct.FirstOrDefault(x => x.SpecId == promotionProduct.SpecId);
                                    if (product != null)
                                    {
                                        var discount = promotionProduct.Discount;
                                        //计算结果低于最低零售价,则直接变我底价
                                        var special = (DecimalUtils.Convert2CalculateRate(discount) * product.SalePrice).ToRound(2);
                                        if (special < product.MinPrice)
                                        {
                                            special = product.MinPrice;
                                        }
                                        if (special < product.SpecialPrice)
                                        {
                                            product.PromotionNow = true;
                                            product.SpecialPrice = special;
                                            //添加特价限时描述
                                            product.SpecialPriceLimitDateDesc = promotionEntity.Ticket.ValidDateDesc;
                                        }
                                        continue;
                                    }
                                }
                            }
                            break;
                        case PollyPromotionType.b_d_s_zjzk:
                            if (brands != null && brands.Count > 0)
                            {
                                foreach (var b in brands)
                                {
                                    var productList = _allProduct.FindAll(x => x.BrandId == b.BrandId);
                                    if (productList != null && productList.Count > 0)
                                    {
                                        foreach (var product in productList)
                                        {
                                            //品牌映射下的该商品
                                            if (CheckProductBlack(black, product.SpecId))
                                            {
                                                // The brand row's own Discount is used, so brands
                                                // within one promotion can have different rates.
                                                // Black-listed specs are passed over and keep their
                                                // current price.
                                                var discount = b.Discount;
                                                //计算结果低于最低零售价
                                                var special = (DecimalUtils.Convert2CalculateRate(discount) * product.SalePrice).ToRound(2);
                                                if (special < product.MinPrice)
                                                {
                                                    special = product.MinPrice;
                                                }
                                                if (special < product.SpecialPrice)
                                                {
                                                    product.PromotionNow = true;
                                                    product.SpecialPrice = special;
                                                    //添加特价限时描述
                                                    product.SpecialPriceLimitDateDesc = promotionEntity.Ticket.ValidDateDesc;
                                                }
                                                //跳出循环
                                                continue;
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        //分类折扣 开启指定子类设置则执行子类的产品的折扣 未开启的情况下将该分类及子类的折扣都计算出来
                        case PollyPromotionType.c_d_s_zjzk:
                            if (categorys != null && categorys.Count > 0)
                            {
                                foreach (var category in categorys)
                                {
                                    var productList = _allProduct.FindAll(x => x.CategoryId == category.CategoryId);
                                    if (productList != null && productList.Count > 0)
                                    {
                                        foreach (var product in productList)
                                        {
                                            //跳出黑名单商品
                                            if (CheckProductBlack(black, product.SpecId))
                                            {
                                                // The category row's own Discount applies to every
                                                // non-black-listed product with exactly that
                                                // CategoryId.
                                                var discount = category.Discount;
                                                //计算结果低于最低零售价
                                                var special = (DecimalUtils.Convert2CalculateRate(discount) * product.SalePrice).ToRound(2);
                                                if (special < product.MinPrice)
                                                {
                                                    special = product.MinPrice;
                                                }
                                                if (special < product.SpecialPrice)
                                                {
                                                    product.PromotionNow = true;
                                                    product.SpecialPrice = special;
                                                    //添加特价限时描述
                                                    product.SpecialPriceLimitDateDesc = promotionEntity.Ticket.ValidDateDesc;
                                                }
                                                //跳出循环
                                                continue;
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        case PollyPromotionType.a_d_s_zjzk://全场折扣
                            if (rules != null && rules.Count > 0)
                            {
                                // Only the first mixed rule's discount is used for the whole-store
                                // discount.
                                decimal discount = rules[0].Discount;
                                // The whole cached list is scanned, so every product not on the
                                // black list is a candidate, including products of other
                                // promotions. Across all promotions the lowest price still wins.
                                foreach (var product in _allProduct)
                                {
                                    //跳出黑名单商品
                                    if (CheckProductBlack(black, product.SpecId))
                                    {
                                        //计算结果低于最低零售价
                                        var special = (DecimalUtils.Convert2CalculateRate(discount) * product.SalePrice).ToRound(2);
                                        if (special < product.MinPrice)
                                        {
                                            special = product.MinPrice;
                                        }
                                        if (special < product.SpecialPrice)
                                        {
                                            product.PromotionNow = true;
                                            product.SpecialPrice = special;
                                            //添加特价限时描述
                                            product.SpecialPriceLimitDateDesc = promotionEntity.Ticket.ValidDateDesc;
                                        }
                                    }
                                }
                            }
                            break;
                        case PollyPromotionType.p_t_s_zjtj:
                            if (products != null)
                            {
                                //满量设置排除掉
                                foreach (var promotionProduct in products)
                                {
                                    var product = _allProduct.FirstOrDefault(x => x.SpecId == promotionProduct.SpecId);
                                    // Specials with an order, daily or total quantity limit are
                                    // left out, since a limit cannot be kept on a shelf price.
                                    if (product != null && promotionProduct.OrderNumLimit == 0 && promotionProduct.DayNumLimit == 0 && promotionProduct.AllNumLimit == 0)
                                    {
                                        // This type has no quantity tier test. The three limit
                                        // checks above are its only filter before the MinPrice
                                        // floor and the lower-price comparison.
                                        var special = promotionProduct.SpecialPrice;
                                        //计算结果低于最低零售价
                                        if (special < product.MinPrice)
                                        {
                                            special = product.MinPrice;
                                        }
                                        //判断促销是否生效，不生效不处理 
                                        if (special < product.SpecialPrice)
                                        {
                                            product.PromotionNow = true;
                                            product.SpecialPrice = special;
                                            //添加特价限时描述
                                            product.SpecialPriceLimitDateDesc = promotionEntity.Ticket.ValidDateDesc;
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, and prices already changed in this run stay in
                // place.
                LogUtil.Error(ex, "更新商品库特价异常");
            }
            finally
            {
                var t = sw.ElapsedMilliseconds;
                LogUtil.Info($"更新商品特价信息耗时：{t}");
                sw.Stop();
            }
        }

        /// <summary>
        /// 检查商品是否从促销中剔除
        /// </summary>
        /// <param name="black"></param>
        /// <param name="specId"></param>
        /// <returns></returns>
        private static bool CheckProductBlack(List<PromotionProductBlack> black, string specId)
        {
            // A null black list excludes nothing, so true means the spec may take part.
            if (black == null)
            {
                //没有黑名单的情况
                return true;
            }
            // Returns false as soon as any black-list row carries this spec id. Each caller passes
            // the black list of a single promotion.
            return !black.Exists(x => x.SpecId == specId);
        }

        /// <summary>
        /// 检查PLUS价是否在有效期内
        /// </summary>
        /// <param name="plusProduct"></param>
        /// <returns></returns>
        private static bool CheckProductPlusPrice(ProductPlus plusProduct, DateTime calTime)
        {
            // Both ends are inclusive; calTime equal to the start or end still counts as valid.
            DateTime startDate = Convert.ToDateTime(plusProduct.ValidStartDate);
            DateTime endDate = Convert.ToDateTime(plusProduct.ValidendDate);
            //推算特价期时 当天对应的日期时
            if (calTime.CompareTo(startDate) < 0 || calTime.CompareTo(endDate) > 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        ///    计算特价描述检测
        /// </summary>
        /// <param name="ticket"></param>
        /// <returns></returns>
        private static bool CheckPromotionEffect4SpecialPrice(PromotionTicket ticket,DateTime calTime)
        {
            // Member-only tickets never set the shelf special price, because that price is shown
            // to every customer.
            if (ticket.OnlyMemberFlag == 1)
            {
                return false;
            }
            //日期区间检查
            if (ticket.StartTime.CompareTo(ticket.EndTime) > 0)
            {
                //跨天促销，参照宴请方案   活动区间： 时间串2019-08-08 12:00 --- 时间串2019-08-09 11:59:59
                DateTime startDate = Convert.ToDateTime($"{ticket.StartDate} 00:00:00");
                // StartTime and EndTime are compared as strings, so they must share a fixed-width
                // form such as "HH:mm:ss" for text order to equal time order. For an overnight
                // ticket, the range ends one day after EndDate at EndTime. With EndDate as day D
                // and hours 22:00 to 06:00, the range ends on D+1 at 06:00, so the last night that
                // begins on EndDate is included.
                DateTime endDate = Convert.ToDateTime($"{ticket.EndDate} {ticket.EndTime}");
                DateTime delayEndDate = endDate.AddDays(1);
                //推算特价期时 当天对应的日期时
                if (calTime.CompareTo(startDate) < 0 || calTime.CompareTo(delayEndDate) > 0)
                {
                    return false;
                }
            }
            else
            {
                //非跨界  活动区间： 时间串2019-08-08 00:00:00 --- 时间串2019-08-08 23:59:59
                DateTime startDate = Convert.ToDateTime($"{ticket.StartDate} 00:00:00");
                // A same-day ticket covers whole days from StartDate 00:00:00 to EndDate 23:59:59.
                // The daily hours are checked separately below.
                DateTime endDate = Convert.ToDateTime($"{ticket.EndDate} 23:59:59");
                //推算特价期时 当天对应的日期时
                if (calTime.CompareTo(startDate) < 0 || calTime.CompareTo(endDate) > 0)
                {
                    return false;
                }
            }
            //日期段转随日期计算方法
            if (ticket.StartTime.CompareTo(ticket.EndTime) > 0)
            {
                // For an overnight window the daily check runs from StartTime to EndTime the next
                // day; on the morning side, up to EndTime, the window that began yesterday is used.
                DateTime startTime = Convert.ToDateTime($"{calTime.ToString("yyyy-MM-dd")} {ticket.StartTime}");
                DateTime todayEndTime = Convert.ToDateTime($"{calTime.AddDays(1).ToString("yyyy-MM-dd")} {ticket.EndTime}");
                // Example with 22:00 to 06:00: at 02:00 on day D, calTime is not later than D
                // 06:00, so the window shifts to D-1 22:00 through D 06:00 and passes. At 10:00 on
                // day D, the window is D 22:00 through D+1 06:00, and 10:00 fails.
                if (calTime.CompareTo(Convert.ToDateTime($"{calTime.ToString("yyyy-MM-dd")} {ticket.EndTime}")) <= 0)
                {
                    startTime = startTime.AddDays(-1);
                    todayEndTime = todayEndTime.AddDays(-1);
                }
                if (calTime.CompareTo(startTime) < 0 || calTime.CompareTo(todayEndTime) > 0)
                {
                    return false;
                }
            }
            else
            {
                // A same-day window must hold calTime on its own date, with both ends included, so
                // 09:00 to 21:00 rejects 21:30.
                DateTime startTime = Convert.ToDateTime($"{calTime.ToString("yyyy-MM-dd")} {ticket.StartTime}");
                DateTime todayEndTime = Convert.ToDateTime($"{calTime.ToString("yyyy-MM-dd")} {ticket.EndTime}");
                //推算特价期时 当天对应的日期时
                if (calTime.CompareTo(startTime) < 0 || calTime.CompareTo(todayEndTime) > 0)
                {
                    return false;
                }
            }
            //设定日期数据有效验证
            switch (ticket.DayType)
            {
                case "M"://每月
                    // ValidMonth holds day-of-month numbers separated by commas. A missing value
                    // is logged with ScheduleSn and Sn and makes the ticket invalid.
                    string _validMonths = ticket.ValidMonth;
                    if (string.IsNullOrEmpty(_validMonths))
                    {
                        LogUtil.Error(string.Format("促销档期<{0}>方案<{1}>未设置每月值，无效促销", ticket.ScheduleSn, ticket.Sn));
                        return false;
                    }
                    // Split does not trim spaces, so a value such as "1,15" matches day 15 but "1,
                    // 15" does not.
                    string[] validMonth = _validMonths.Split(',');
                    // The month-day match uses the current date, not calTime, so a calTime on
                    // another day is still checked against today.
                    int currentday = DateTime.Now.Day;
                    if (!validMonth.Contains(currentday.ToString()))
                    {
                        return false;
                    }
                    break;
                case "W":// 每周  周一:1,周二：2,周三:3，周四:4，周五:5，周六:6，周日:0 转换为标准周期
                    string _validWeeks = ticket.ValidWeek;
                    if (string.IsNullOrEmpty(_validWeeks))
                    {
                        LogUtil.Error(string.Format("促销档期<{0}>方案<{1}>未设置每周值，无效促销", ticket.ScheduleSn, ticket.Sn));
                        return false;
                    }
                    // DayOfWeek gives Sunday as 0; it is moved to 7 so the list uses 1 to 7,
                    // Monday to Sunday.
                    int currentWeekday = Convert.ToInt32(calTime.DayOfWeek.ToString("d"));
                    // ToString("d") gives the enum's number as text, with Sunday as 0.
                    if (currentWeekday == 0)
                    {
                        //周日
                        currentWeekday = 7;
                    }
                    string[] validWeek = _validWeeks.Split(',');
                    if (!validWeek.Contains(currentWeekday.ToString()))
                    {
                        return false;
                    }
                    break;
            }

            // DayType values other than "M" and "W", such as "N", skip the day check, and the
            // ticket counts as in effect.
            return true;
        }
        #endregion

        #region 内部处理
        /// <summary>
        /// 加载商品参与的促销信息
        /// </summary>
        /// <param name="allProductExtList"></param>
        /// <returns>返回键值对 key：specId value：ProductPromotion集合</returns>
        public async Task<Dictionary<string, List<ProductPromotion>>> GetProductPromotions(List<ProductExt> allProductExtList)
        {
            // Builds a map from spec id to the promotions that spec takes part in right now. It
            // loads the tickets valid at this moment, expands them to spec level through product,
            // category and brand rows, drops black-listed pairs and groups the rest by spec.
            string tips = "组装参与促销商品信息";
            Stopwatch sw = Stopwatch.StartNew();
            Dictionary<string, List<ProductPromotion>> productPromotionDic = new Dictionary<string, List<ProductPromotion>>();
            List<PromotionProductEx> allPromotionProductList = new List<PromotionProductEx>();
            List<PromotionProductEx> validPromotionProductList = new List<PromotionProductEx>();
            try
            {
                // One timestamp feeds every date, time, weekday and day-of-month parameter, so all
                // tickets are filtered for a single moment.
                DateTime loadTime = DateTime.Now;
                // Dates and times are bound as "yyyy-MM-dd" and "HH:mm:ss" strings. The SQL
                // comparisons therefore rely on the stored values using the same fixed-width
                // formats.
                string nowDate = loadTime.ToString("yyyy-MM-dd");
                string nowTime = loadTime.ToString("HH:mm:ss");
                StringBuilder ticketCon = new StringBuilder();

                //条件一
                ticketCon.Append(" where (status = 0 or status = 1) ");
                // Placeholders are bound in order: nowDate twice here, nowTime four times in the
                // next clause, then the weekday and month-day patterns.
                ticketCon.Append(" and startDate <= ? and endDate >= ? ");
                // A same-day ticket needs startTime <= now <= endTime. An overnight ticket matches
                // when now is after its start or before its end, so 22:00 to 06:00 matches at
                // 23:30 and at 02:00 but not at 12:00.
                ticketCon.Append(" and ((startTime <= endTime and startTime <= ? and endTime >= ?) or (startTime > endTime and (startTime <= ? or endTime >= ?))) ");
                // The week value uses the 1 to 7 form, Monday to Sunday, as above. validWeek and
                // validMonth are comma lists, so the current value is matched as one whole item.
                ticketCon.Append(" and (dayType = 'N' or (dayType ='W' and (',' || validWeek || ',') like ?) or (dayType ='M' and (',' || validMonth || ',') like ?));");
                int nowWeek = loadTime.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)loadTime.DayOfWeek;
                List<PromotionTicket> ticketList = null;
                // On a Sunday the weekday pattern is "%,7,%". On day 5 the month pattern "%,5,%"
                // matches ",1,5,20," but not ",15,". OnlyMemberFlag is not filtered here, so
                // member-only tickets are linked even though they never set a shelf price.
                ticketList = await Query<PromotionTicket>("select * from pos_promotion_ticket " + ticketCon.ToString(), nowDate, nowDate, nowTime, nowTime, nowTime, nowTime, $"%,{nowWeek},%", $"%,{loadTime.Day},%");
                if (ticketList != null && ticketList.Count > 0)
                {
                    // Product-scope tickets are kept apart from category and brand tickets, so
                    // each kind of scope row below is matched only against tickets of its own
                    // kind.
                    Dictionary<string, PromotionTicket> ticketMapProduct = new Dictionary<string, PromotionTicket>();
                    Dictionary<string, PromotionTicket> ticketMap = new Dictionary<string, PromotionTicket>();
                    List<string> ticketids = new List<string>();
                    foreach (var ticket in ticketList)
                    {
                        // Tickets with ScopeType "P" list their items one by one; all other
                        // tickets apply by category or brand and go in ticketMap.
                        if (ticket.ScopeType == "P")
                        {
                            ticketMapProduct[ticket.Id] = ticket;
                        }
                        else
                        {
                            ticketMap[ticket.Id] = ticket;
                        }
                        ticketids.Add(ticket.Id);
                    }
                    ticketCon = new StringBuilder();
                    // One "?" placeholder per ticket id, so the ids are sent as parameters. For
                    // three tickets the clause becomes "in (?,?,?)".
                    ticketCon.Append($" where promotionId in ({string.Join(",", ticketids.Select(x => "?"))}) ");
                    // ticketList is non-empty here, so the in clause always has at least one
                    // placeholder. The same argument array is reused for all four queries that
                    // share the clause.
                    object[] ticketArgs = ticketids.Cast<object>().ToArray();

                    List<PromotionProductBlack> blackList = null;
                    List<PromotionProduct> promotionPoductList = await Query<PromotionProduct>($"select * from pos_promotion_product {ticketCon.ToString()}", ticketArgs);
                    List<PromotionCategory> categoryList = await Query<PromotionCategory>($"select * from pos_promotion_category {ticketCon.ToString()}", ticketArgs);
                    List<PromotionBrand> brandList = await Query<PromotionBrand>($"select * from pos_promotion_brand {ticketCon.ToString()}", ticketArgs);
                    blackList = await Query<PromotionProductBlack>($"select * from pos_promotion_product_black {ticketCon.ToString()}", ticketArgs);

                    // Product rows create entries only under product-scope tickets. Rows under
                    // other tickets are still used below to narrow category and brand promotions.
                    if (promotionPoductList != null && promotionPoductList.Count > 0)
                    {
                        foreach (var promotionProduct in promotionPoductList)
                        {
                            if (ticketMapProduct.ContainsKey(promotionProduct.PromotionId))
                            {
                                var ticket = ticketMapProduct[promotionProduct.PromotionId];
                                // StartTime and EndTime join date and time with one space, for
                                // example StartDate followed by " 09:00:00".
                                PromotionProductEx entity = new PromotionProductEx
                                {
                                    PromotionId = ticket.Id,
                                    PromotionSn = ticket.Sn,
                                    Status = ticket.Status,
                                    StartTime = ticket.StartDate + " " + ticket.StartTime,
                                    EndTime = ticket.EndDate + " " + ticket.EndTime,
                                    DayType = ticket.DayType,
                                    ValidWeek = ticket.ValidWeek,
                                    ValidMonth = ticket.ValidMonth,
                                    ProductId = promotionProduct.ProductId,
                                    SpecId = promotionProduct.SpecId
                                };
                                allPromotionProductList.Add(entity);
                            }
                        }
                    }

                    var t1 = sw.ElapsedMilliseconds;
                    LogUtil.Info("商品添加已参与促销信息耗时2：" + t1.ToString());
                    // Category and brand scopes are expanded against the product list passed in,
                    // so only specs present in that list can be linked this way.
                    if (categoryList != null && categoryList.Count > 0)
                    {
                        foreach (var productExt in allProductExtList)
                        {
                            // Only the first category row matching this product is used, so a
                            // product in two category promotions is only linked to one of them.
                            PromotionCategory category = categoryList.FirstOrDefault(x => x.CategoryId == productExt.CategoryId);
                            if (category != null)
                            {
                                var tmpPromotionProductList = new List<PromotionProduct>();
                                if (promotionPoductList != null && promotionPoductList.Count > 0)
                                {
                                    tmpPromotionProductList = promotionPoductList.FindAll(x => x.PromotionId == category.PromotionId);
                                }

                                // ticketMap holds only non-product-scope tickets loaded above, so
                                // a category row under a ticket that is not in effect now is
                                // ignored.
                                if (productExt.CategoryId.Equals(category.CategoryId) && ticketMap.ContainsKey(category.PromotionId))
                                {
                                    // If the category's promotion also lists product rows, only
                                    // the listed specs qualify; with no rows the whole category
                                    // qualifies.
                                    if (tmpPromotionProductList.Count > 0 ? tmpPromotionProductList.Exists(x => x.SpecId == productExt.SpecId) : true)
                                    {
                                        //当前商品的id和规格条码匹配
                                        var ticket = ticketMap[category.PromotionId];
                                        PromotionProductEx entity = new PromotionProductEx
                                        {
                                            PromotionId = ticket.Id,
                                            PromotionSn = ticket.Sn,
                                            Status = ticket.Status,
                                            StartTime = ticket.StartDate + " " + ticket.StartTime,
                                            EndTime = ticket.EndDate + " " + ticket.EndTime,
                                            DayType = ticket.DayType,
                                            ValidWeek = ticket.ValidWeek,
                                            ValidMonth = ticket.ValidMonth,
                                            ProductId = productExt.Id,
                                            SpecId = productExt.SpecId
                                        };
                                        allPromotionProductList.Add(entity);
                                    }
                                }
                            }
                        }
                    }

                    var t2 = sw.ElapsedMilliseconds;
                    LogUtil.Info("商品添加已参与促销信息耗时3：" + t2.ToString());

                    if (brandList != null && brandList.Count > 0)
                    {
                        foreach (var productExt in allProductExtList)
                        {
                            // As with categories, only the first brand row that matches the
                            // product's BrandId is used.
                            PromotionBrand brand = brandList.FirstOrDefault(x => x.BrandId == productExt.BrandId);
                            if (brand != null)
                            {
                                var tmpPromotionProductList = new List<PromotionProduct>();
                                if (promotionPoductList != null && promotionPoductList.Count > 0)
                                {
                                    tmpPromotionProductList = promotionPoductList.FindAll(x => x.PromotionId == brand.PromotionId);
                                }

                                // Brand rows are matched on BrandId in the lookup, so only the
                                // ticket test remains here, along with the optional spec narrowing
                                // below.
                                if (ticketMap.ContainsKey(brand.PromotionId))
                                {
                                    if (tmpPromotionProductList.Count > 0 ? tmpPromotionProductList.Exists(x => x.SpecId == productExt.SpecId) : true)
                                    {
                                        //当前商品的id和规格条码匹配
                                        var ticket = ticketMap[brand.PromotionId];
                                        PromotionProductEx entity = new PromotionProductEx
                                        {
                                            PromotionId = ticket.Id,
                                            PromotionSn = ticket.Sn,
                                            Status = ticket.Status,
                                            StartTime = ticket.StartDate + " " + ticket.StartTime,
                                            EndTime = ticket.EndDate + " " + ticket.EndTime,
                                            DayType = ticket.DayType,
                                            ValidWeek = ticket.ValidWeek,
                                            ValidMonth = ticket.ValidMonth,
                                            ProductId = productExt.Id,
                                            SpecId = productExt.SpecId
                                        };
                                        allPromotionProductList.Add(entity);
                                    }
                                }
                            }
                        }
                    }

                    var t3 = sw.ElapsedMilliseconds;
                    LogUtil.Info("商品添加已参与促销信息耗时4：" + t3.ToString());
                    // A black-list row drops an entry only when both its spec and its promotion
                    // match, so the spec can stay in other promotions.
                    foreach (var item in allPromotionProductList)
                    {
                        if (blackList != null && blackList.Count > 0)
                        {
                            // flag stays true unless some black-list row matches both the spec and
                            // the promotion. Every row is checked, even after a match.
                            bool flag = true;
                            foreach (var m in blackList)
                            {
                                if (m.SpecId.Equals(item.SpecId) && m.PromotionId.Equals(item.PromotionId))
                                {
                                    flag = false;
                                }
                            }
                            if (flag)
                            {
                                validPromotionProductList.Add(item);
                            }
                        }
                        else
                        {
                            validPromotionProductList.Add(item);
                        }
                    }
                    
                    LogUtil.Info($"商品添加已参与促销信息耗时5：{sw.ElapsedMilliseconds}");
                    // Nothing removes duplicates. A spec reached through both a category row and a
                    // brand row of one ticket is listed twice, and a spec in two promotions gets
                    // two entries.
                    if (validPromotionProductList != null && validPromotionProductList.Count > 0)
                    {
                        foreach (var p in validPromotionProductList)
                        {
                            // Each PromotionProductEx is converted to a ProductPromotion before it
                            // is stored under its SpecId.
                            ProductPromotion pp = ObjectCopyUtil.CopyFrom<PromotionProductEx, ProductPromotion>(p);
                            if (productPromotionDic.ContainsKey(p.SpecId))
                            {
                                productPromotionDic[p.SpecId].Add(pp);
                            }
                            else
                            {
                                productPromotionDic[p.SpecId] = new List<ProductPromotion> { pp };
                            }
                        }
                    }
                    var t4 = sw.ElapsedMilliseconds;
                    LogUtil.Info("商品添加已参与促销信息耗时6：" + t4.ToString());
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged. The dictionary built so far, possibly empty, is
                // still returned, so callers always get a non-null result.
                LogUtil.Error($"{tips}:{ex.Message}");
            }
            // Always a non-null dictionary. It is empty when no ticket is in effect or when the
            // first query fails.
            return productPromotionDic;
        }
        #endregion

        #region 热卖及新增商品
        /// <summary>
        /// 缓存热卖商品
        /// </summary>
        /// <returns></returns>
        public async Task<List<ProductExt>> CacheHotSellingProduct()
        {
            // The result stays empty when hot selling is off, when an error occurs or when no
            // listed product is sellable.
            List<ProductExt> result = new List<ProductExt>();
            try
            {
                //1、查询本地库
                List<HotSelling> hotSellingList = null;
                //0 关闭 1任意商品 2本地商品
                var hotSellingProductEnable = BusinessDataCache.Cache.GetConfigIntValue("hotSellingProductEnable", 0);
                if (hotSellingProductEnable == 0)
                {
                    return result;
                }
                int localFlag = 1;
                if (hotSellingProductEnable == 2)
                {
                    localFlag = 0;
                }
                // Setting 2, local products, queries LocalFlag 0, and setting 1 queries LocalFlag
                // 1. The output follows the hot-seller OrderNo order.
                hotSellingList = (await Query<HotSelling>(x => x.LocalFlag == localFlag)).OrderBy(c => c.OrderNo).ToList();
                if (hotSellingList != null && hotSellingList.Count > 0)
                {
                    List<string> productIdList = hotSellingList.ConvertAll(x => x.ProductId);
                    //可以销售的 而且PosSellFlag == 1  的商品集合
                    List<ProductExt> canSaleProductList = GetCanSaleProduct();
                    List<ProductExt> filterAfterproductExtList = null;
                    if (canSaleProductList != null)
                    {
                        // Together with the status filter in GetCanSaleProduct, the PosSellFlag
                        // test keeps the same products that GetPosCanSaleProduct would.
                        filterAfterproductExtList = canSaleProductList.FindAll(x => productIdList.Contains(x.Id) && x.PosSellFlag == 1);
                        // Walking the hot-selling list keeps its OrderNo order. An id listed twice
                        // is added twice, and ids of products that are not sellable are skipped.
                        foreach (var hotSell in hotSellingList)
                        {
                            ProductExt product = filterAfterproductExtList.FirstOrDefault(x => hotSell.ProductId == x.Id);
                            if (product != null)
                            {
                                result.Add(product);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged, and whatever was added before the error is still
                // returned.
                LogUtil.Error("缓存热卖商品发生异常:" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 新建商品并缓存
        /// </summary>
        /// <param name="newProduct"></param>
        /// <returns></returns>
        public async Task<ProductExt> CreateNewProduct(Dictionary<string, string> newProduct)
        {
            CommonApi commonApi = new CommonApi();
            // The API result is a loose dictionary. A null result, or one without a non-null
            // "product" value, makes the method return null with nothing saved.
            Dictionary<string, object> dic = await commonApi.CreateNewProduct(newProduct);
            if (dic != null && dic.ContainsKey("product") && dic["product"] != null)
            {
                Product product = JsonUtils.Deserialize<Product>(dic["product"].ToString());
                // specList and storeProductList are read without a key check; if the "product" key
                // is there, these keys must be there too.
                List<ProductSpec> productSpec = JsonUtils.Deserialize<List<ProductSpec>>(dic["specList"].ToString());
                List<StoreProduct> storeProduct = JsonUtils.Deserialize<List<StoreProduct>>(dic["storeProductList"].ToString());

                if (product != null && productSpec != null && storeProduct != null)
                {
                    // Serializing the Product and reading it back as ProductExt copies the
                    // properties the two types share by JSON name. The spec-level fields are then
                    // filled from the first spec.
                    ProductExt productExt = JsonUtils.Deserialize<ProductExt>(JsonUtils.Serialize(product));
                    // The first spec supplies the product's own price and spec fields, so the list
                    // must not be empty.
                    productExt.SalePrice = productSpec[0].SalePrice;
                    productExt.VipPrice = productSpec[0].VipPrice;
                    productExt.SpecId = productSpec[0].Id;
                    productExt.SpecName = productSpec[0].Specification;
                    productExt.PurPrice = productSpec[0].PurPrice;
                    productExt.SpecList = productSpec;
                    await ExecuteForTran((db) =>
                    {
                        // Rows that already exist are not inserted again, so saving the same
                        // product twice does not add duplicates. All rows are saved in one
                        // transaction.
                        if (db.Query<Product>("select * from pos_product where id = @0", product.Id).FirstOrDefault() == null)
                        {
                            // Product, specs and store rows are each checked by id and inserted in
                            // that order inside the same callback.
                            db.Insert(product);
                        }
                        if (productSpec != null && productSpec.Count > 0)
                        {
                            foreach (ProductSpec spec in productSpec)
                            {
                                if (db.Query<ProductSpec>("select * from pos_product_spec where id = @0", spec.Id).FirstOrDefault() == null)
                                {
                                    db.Insert(spec);
                                }
                            }
                        }
                        if (storeProduct != null && storeProduct.Count > 0)
                        {
                            foreach (StoreProduct store in storeProduct)
                            {
                                if (db.Query<StoreProduct>("select * from pos_store_product where id = @0", store.Id).FirstOrDefault() == null)
                                {
                                    db.Insert(store);
                                }
                            }
                        }
                    });
                    //上传新增商品日志
                    string noTEx = string.Format("门店:{0},[{1}]执行了[新增商品]操作,新增商品为[{2}]", BusinessConsts.Store.Name, BusinessConsts.Worker.Name, productExt.Name);
                    // The log entry names the current store, the current worker and the new
                    // product.
                    LogBusiness.Instance.Write(LogAction.Add, ModuleKeyCode.ProductAdd, noTEx, "");
                    //重新刷新商品库
                    await CacheProductExtSilent();
                    // "product:change" is sent with true after the rebuild. CacheProductExtSilent
                    // swallows its own errors, so this event and the return happen even if the
                    // rebuild failed.
                    await MsgEvent.Send("product:change", true);
                    // The returned object is the one built from the API response in this method,
                    // not an entry taken from the rebuilt cache.
                    return productExt;
                }
            }
            // null also covers a response whose product, specList or storeProductList deserializes
            // to null.
            return null;
        }
        #endregion
    }
}
