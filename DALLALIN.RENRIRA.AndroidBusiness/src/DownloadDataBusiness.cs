/*
 * Brings the local SQLite copy of master data (workers, products, members, promotions, payment and
 * screen settings) in line with the server. StartDownload fetches the server's data versions.
 * Unless everything was requested, it keeps only the types whose version differs from the stored
 * DataVersion rows. Each type goes through DownloadData to a pair of methods: an outer one picks a
 * pager (DownloadForPage, BatchDownloadForPage or DownloadForIds), and a page method fetches one
 * page through DownloadApi, writes it in a transaction with UpdateData, and returns a count that
 * drives the paging. The version row is written after each type's download, and caches are
 * refreshed at the end. StartDownloadForIncrement handles single pushed change notes, tracking
 * product and promotion notes in static lists shared by every instance.
 */
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    /// <summary>
    /// 下载数据业务类
    /// </summary>
    public class DownloadDataBusiness: BaseBusiness
    {
        /// <summary>
        /// Page size for page-based downloads. Every page request asks for up to 2000 rows, so a
        /// server total of 4500 rows takes ceiling(4500/2000) = 3 requests in DownloadForPage.
        /// </summary>
        const int DEFAULT_DOWNLOAD_COUNT = 2000;

        /// <summary>
        /// Chunk size for id-based downloads. DownloadForIds splits an id list into slices of this
        /// size, so 1200 ids are sent as three requests of 500, 500 and 200 ids.
        /// </summary>
        const int DEFAULT_PACKAGE_DOWNLOAD_COUNT = 500;

        /// <summary>
        /// 是否下载全部数据
        /// </summary>
        private bool _downAll = false;
        /// <summary>
        /// 下载进度
        /// </summary>
        public Action<int> DownloadProgressEvent;
        /// <summary>
        /// Raised once at the end of StartDownload. It passes true with an empty message when the
        /// outer block finishes, or false with a prefixed exception message when the outer catch
        /// runs. A failure inside one data type is logged per type and does not turn the result
        /// into false.
        /// </summary>
        public Action<bool,string> OnDownloadComplateEvent;
        /// <summary>
        /// Receives text from DownloadForPage: a "page i of n" message for Product, ProductSpec and
        /// StoreProduct, and an empty string for every other entity type.
        /// </summary>
        public Action<string> DetailDownloadMsg;

        /// <summary>
        /// Upper-case list of the data type codes this client accepts. CompareDataVersion drops any
        /// server version whose upper-cased type is not listed, and the default branch of
        /// StartDownloadForIncrement ignores pushed types not listed. A listed code that has no
        /// case in DownloadData downloads nothing but still gets its version recorded by
        /// StartDownload.
        /// </summary>
        public string[] DownloadDataType = new string[] { "WORKER", "PRODUCT_CATEGORY", "PRODUCT_BRAND","PRODUCT_UNIT", "PRODUCT",
            "SUPPLIER", "PAYMODE","MAKE_CATEGORY","MAKE_INFO" ,"STORE_INFO","MEMBER_SETTING", "MEMBER_TYPE", "MEMBER_LEVEL",
            "MEMBER_TAG", "MEMBER_POINT_RULE","PROMOTION_TICKET", "TIMES_COUNT_PROJECT","WAREHOUSE_INFO","PAY_SETTING",
            "MEMBER_CARD_TYPE","LINE_SALES_SETTING","VICE_SCREEN","ELEME_PRODUCT_MAPPING","PLATEFORM", "KIT_PLAN",
            "BASE_PARAMETER","PLUS_PRODUCT","PRINT_IMG" };

        /// <summary>
        /// 下载项目的API对象
        /// </summary>
        private DownloadApi _downloadApi = new DownloadApi();

        /// <summary>
        /// With downAll true, StartDownload skips CompareDataVersion and processes every version
        /// the server returns. In the shown code localDataVersion is filled only by that
        /// comparison, so whether PRODUCT then takes the full path depends on what the server puts
        /// in that field.
        /// </summary>
        public DownloadDataBusiness(bool downAll)
        {
            _downAll = downAll;
        }

        /// <summary>
        /// The parameterless form compares versions first, so only changed or new types are
        /// downloaded.
        /// </summary>
        public DownloadDataBusiness() : this(false) { }

        /// <summary>
        /// 开始下载数据
        /// </summary>
        /// <returns></returns>
        public async Task StartDownload()
        {
            // The outer try covers the version request, the comparison and the cache refresh. Any
            // exception there ends the run and reports failure through OnDownloadComplateEvent.
            try
            {
                // One entry per data type, carrying the type code and the server's current
                // version.
                var newVersionRes = await _downloadApi.GetServerDataVersions();
                //比对数据版本
                if (!_downAll)
                    newVersionRes = await CompareDataVersion(newVersionRes);
                // Processes types in descending order of their code string. For example, WORKER
                // runs before PRODUCT, and PRODUCT_BRAND runs before PRODUCT because a string that
                // is a prefix sorts lower.
                newVersionRes = newVersionRes.OrderByDescending(o => o.dataType).ToList();
                // One-based counter of processed types, used only for the percentage.
                int index = 1;
                // Reports 1 rather than 0 before the first type, so listeners see that work has
                // started even when the list is empty.
                DownloadProgressEvent?.Invoke(1);
                foreach (var version in newVersionRes)
                {
                    // Each type gets its own try. A failing type is logged and the loop moves on.
                    // Its version is then not written, so the next comparison still sees a
                    // mismatch and fetches it again.
                    try
                    {
                        // The third argument is true when no local version is known for the type.
                        // For PRODUCT that selects the full five-table download, and otherwise the
                        // id-based incremental path. Other types ignore it.
                        await DownloadData(version.dataType, version.dataVersion, version.localDataVersion.IsNullOrEmpty());
                        // Runs only after the download returns without throwing, so a partly
                        // downloaded type is never marked current.
                        await UpdateLocalDataVersion(version);
                    }
                    catch (Exception ex)
                    {
                         LogUtil.Error("下载数据错误", ex);
                    }
                    //显示进度
                    try
                    {
                        // Integer percentage after each type. With 7 types, the third gives
                        // 3*100/7 = 42 and the seventh gives 100. With an empty list the loop
                        // never runs, so there is no division by zero. A listener that throws is
                        // swallowed so the download continues.
                        DownloadProgressEvent?.Invoke(index * 100 / newVersionRes.Count);
                    }
                    catch { }
                    // Advanced after every type, whether or not it failed, so the percentage
                    // always reaches 100.
                    ++index;
                    await Task.Delay(10);//停一会,因为太快了
                }
                //缓存商品
                if (newVersionRes.Count > 0)
                {
                    // Runs whenever at least one type was processed, even if PRODUCT was not among
                    // them.
                    await ProductBusiness.Instance.CacheProductExtSilent();
                      // The ticket cache in PromotionBusiness is rebuilt only when
                      // PROMOTION_TICKET was part of this run. Matching is by exact,
                      // case-sensitive code.
                      if(newVersionRes.Exists(o => o.dataType == "PROMOTION_TICKET"))
                    {
                        PromotionBusiness.CachePromotionTicket();//变更促销  刷新 ticket缓存
                    }
                }
                //下载成功
                OnDownloadComplateEvent?.Invoke(true, "");
            }
            catch (Exception ex)
            {
                // Logged with the same text as per-type errors; only the callback tells the two
                // apart.
                LogUtil.Error("下载数据错误", ex);
                OnDownloadComplateEvent?.Invoke(false, "下载异常，异常信息：" + ex.Message);
            }
        }
        /// <summary>
        /// 按数据类型下载
        /// </summary>
        /// <param name="dataType"></param>
        /// <returns></returns>
        private async Task DownloadData(string dataType, string dataVersion, bool isDownAll = false)
        {
            // Maps an upper-case type code to one or more table downloads run in sequence. A code
            // with no case falls through and does nothing, and the caller still records its
            // version.
            switch (dataType)
            {
                case "PRODUCT_BRAND":
                    await DownloadProductBrand();
                    break;
                case "PRODUCT_CATEGORY":
                    await DownloadProductCategory();
                    break;
                case "PRODUCT_UNIT":
                    await DownloadProductUnit();
                    break;
                case "PRODUCT":
                    // The full path pages through products, codes, contacts, specs and store
                    // products without clearing them first (isFullUpdate is false), so rows are
                    // upserted by key. Store products are cleared inside their own first page
                    // instead.
                    if (isDownAll)
                    {
                        await DownloadProduct();
                        await DownloadProductCode();
                        await DownloadProductContact();
                        await DownloadProductSpec();
                        await DownloadStoreProduct();
                    }
                    else
                    {
                        // The incremental path asks the server which product ids changed since the
                        // local PRODUCT version and downloads only those.
                        await DownloadProductDataForIncrement(dataVersion);
                    }
                    // Sent after either product path so listeners reload their product lists. It
                    // is not sent when a download above throws.
                    await EventsManager.MsgEvent.Send("hotSellingProduct:change");
                    break;
                // WORKER covers four tables: workers, POS module permissions, roles and worker
                // data, each fully replaced.
                case "WORKER":
                    await DownloadWorker();
                    await DownloadPosWorkerModule();
                    await DownloadWorkerRole();
                    await DownloadWorkerData();
                    break;
                case "SUPPLIER":
                    await DownloadSupplier();
                    break;
                case "PAYMODE":
                    await DownloadPayMode();
                    break;
                case "STORE_INFO":
                    await DownloadStoreInfo();
                    break;
                case "WAREHOUSE_INFO":
                    await DownloadWarehouse();
                    break;
                case "MEMBER_SETTING":
                    await DownloadMemberSetting();
                    break;
                // Member levels and their per-category discounts are replaced together under one
                // version.
                case "MEMBER_LEVEL":
                    await DownloadMemberLevel();
                    await DownloadMemberLevelCategoryDiscount();
                    break;
                case "MEMBER_TYPE":
                    await DownloadMemberType();
                    break;
                // Tag groups are downloaded before tags; both are full replacements.
                case "MEMBER_TAG":
                    await DownloadMemberTagGroup();
                    await DownloadMemberTag();
                    break;
                // Point rules come with their category and brand rule tables, all three fully
                // replaced in sequence.
                case "MEMBER_POINT_RULE":
                    await DownloadMemberPointRule();
                    await DownloadMemberPointRuleCategory();
                    await DownloadMemberPointRuleBrand();
                    break;
                // Card types and their consumption ranges share one version code.
                case "MEMBER_CARD_TYPE":
                    await DownloadMemberCardType();
                    await DownloadMemberCardTypeConsumeRange();
                    break;
                // Promotions do not use DownloadForPage. DownloadPromotionTicket clears all seven
                // promotion tables and refills them page by page.
                case "PROMOTION_TICKET":
                    await DownloadPromotionTicket();
                    break;
                // Timed-card projects and their detail rows, each replaced in full.
                case "TIMES_COUNT_PROJECT":
                    await DownloadTimesCountProject();
                    await DownloadTimesCountProjectDetail();
                    break;
                // Payment parameters and payment group parameters are both refreshed under
                // PAY_SETTING.
                case "PAY_SETTING":
                    await DownloadPaymentParameter();
                    await DownloadPaymentGroupParameter();
                    break;
                case "LINE_SALES_SETTING":
                    await DownloadSalesSetting();
                    break;
                // Screen pictures and captions are two entity types, AdvertPicture and
                // AdvertCaption, refreshed together.
                case "VICE_SCREEN":
                    await DownloadViceScreen();
                    await DownloadViceScreenCaption();
                    break;
                case "PLATEFORM":
                    await DownloadPlateform();
                    break;
                case "BASE_PARAMETER":
                    await DownloadBaseparameter();
                    break;
                case "PLUS_PRODUCT":
                    await DownloadProductPlus();
                    break;
                case "PRINT_IMG":
                    await DownloadPrintImg();
                    break;
                case "MAKE_INFO":
                    await DownloadMakeInfo();
                    break;
                case "MAKE_CATEGORY":
                    await DownloadMakeCategory();
                    break;
            }
        }
        /// <summary>
        /// 分页下载
        /// </summary>
        /// <param name="download"></param>
        /// <returns></returns>
        private async Task DownloadForPage<T>(Func<int, int, Task<int>> download, int pageSize, bool isFullUpdate) where T : BaseEntity, new()
        {
            // On a full update the table is emptied before the first request. If a later request
            // throws, the exception reaches StartDownload's per-type catch and the version is not
            // recorded, so the type is fetched again on the next run.
            if (isFullUpdate)//如果是全量更新，先把库里的删掉
            {
                await Delete<T>();
            }
            int pageNumber = 1;//当前页码
            // The first page both stores rows and returns the count from which the page count is
            // computed. For list-style page methods that count is the number of rows on the page,
            // and for response-style ones it is the server total.
            var count = await download?.Invoke(pageNumber, pageSize);
            // A zero count ends the download without refreshing the cache for T.
            if (count == 0)
                return;
            // Decimal division keeps the fraction so the ceiling is correct: 4500 rows at 2000 per
            // page give 2.25 and round up to 3 pages, where integer division would give 2.
            var pageCount = (int)Math.Ceiling((decimal)count / (decimal)pageSize);
            string downLoadName = string.Empty;
            // Only three entity types get a readable label. The StoreProduct check is a separate
            // if, but since the types differ, at most one label is chosen.
            if (typeof(T) == typeof(Product))
            {
                downLoadName = "商品";
            }
            else if (typeof(T) == typeof(ProductSpec))
            {
                downLoadName = "商品规格";
            }
            if (typeof(T) == typeof(StoreProduct))
            {
                downLoadName = "门店商品";
            }
            // The label message shows the page already fetched (page 1) against the total page
            // count.
            if (!string.IsNullOrWhiteSpace(downLoadName))
            {
                DetailDownloadMsg?.Invoke($"正在下载{downLoadName}({pageNumber}/{pageCount})");
            }
            else
            {
                // Other types still raise the event, with an empty string.
                DetailDownloadMsg?.Invoke(string.Empty);
            }
            // A single page needs no loop; the cache for T is refreshed from the database and the
            // method returns.
            if (pageCount <= pageNumber)
            {
                await BusinessDataCache.Cache.UpdateCache<T>();
                return;
            }
            // Fetches pages 2 through pageCount. The count returned by these later pages is
            // ignored, so the page count stays fixed from the first response.
            for (int i = pageNumber + 1; i <= pageCount; i++)
            {
                if (!string.IsNullOrWhiteSpace(downLoadName))
                {
                    DetailDownloadMsg?.Invoke($"正在下载{downLoadName}({i}/{pageCount})");
                }
                else
                {
                    DetailDownloadMsg?.Invoke(string.Empty);
                }
                // Each page call writes its own rows before returning.
                await download?.Invoke(i, pageSize);
            }
            // The cache for T is rebuilt once, after every page has been written.
            await BusinessDataCache.Cache.UpdateCache<T>();
        }
        /// <summary>
        /// 分页下载 批量
        /// </summary>
        /// <param name="download"></param>
        /// <returns></returns>
        private async Task BatchDownloadForPage(Func<int, int, Task<int>> download, int pageSize)
        {
            // Paging without the extras of DownloadForPage: no table clearing, no progress text
            // and no cache refresh. The caller handles those.
            int pageNumber = 1;//当前页码
            // The first page's returned count sets how many further pages are requested.
            var count = await download?.Invoke(pageNumber, pageSize);
            if (count == 0)
                return;
            // Moves on to page 2 before computing the page count.
            pageNumber++;
            var pageCount = (int)Math.Ceiling((decimal)count / (decimal)pageSize);
            // A total that fits in one page (for example 1500 at 2000 per page, giving 1 page)
            // needs nothing more.
            if (pageCount < pageNumber)
            {
                return;
            }
            // With a total of 4500, pages 2 and 3 are requested here.
            for (int i = pageNumber; i <= pageCount; i++)
            {
                await download?.Invoke(i, pageSize);
            }
        }
        /// <summary>
        /// 根据Id下载
        /// </summary>
        /// <param name="download"></param>
        /// <param name="ids"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task DownloadForIds(Func<List<string>, Task> download, List<string> ids, int pageSize)
        {
            // A null or empty id list sends no request.
            if (ids.IsNullOrEmpty())
                return;
            int Count = ids.Count;
            // Chunks are counted up front: 1200 ids at 500 per chunk give ceiling(2.4) = 3 chunks.
            var pageCount = (int)Math.Ceiling((decimal)Count / (decimal)pageSize);
            int pageNum = 0;
            while (pageNum < pageCount)
            {
                // The slice for chunk n is ids[n*500 .. n*500+499]; the third chunk of 1200 ids
                // holds only the last 200.
                List<string> pageIds = ids.Skip(pageNum * pageSize).Take(pageSize).ToList();
                // Chunks are sent one after another, each awaited before the next.
                await download?.Invoke(pageIds);
                pageNum++;
            }
        }
        /// <summary>
        /// 下载打印图片
        /// </summary>
        /// <returns></returns>
        private async Task DownloadPrintImg()
        {
            // Print images are fully replaced: the table is cleared, then filled in pages of 2000.
            await DownloadForPage<PrintImg>(DownloadPrintImg, DEFAULT_DOWNLOAD_COUNT, true);
        }

        /// <summary>
        /// 下载打印图片
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadPrintImg(int pageNumber, int pageSize)
        {
            // The response carries a page of rows and the server's total count. Only a non-empty
            // page is written, and totalCount drives how many more pages DownloadForPage requests.
            DownloadPrintImgResponse result = await _downloadApi.DownloadPrintImg(pageNumber, pageSize);
            if (result != null && !result.list.IsNullOrEmpty())
            {
                await UpdateData(result.list);
            }
            return result.totalCount;
        }

        /// <summary>
        /// 下载制作类别
        /// </summary>
        /// <returns></returns>
        private async Task DownloadMakeCategory()
        {
            // Make categories are fully replaced, using the list-returning page method below.
            await DownloadForPage<MakeCategory>(DownloadMakeCategory, DEFAULT_DOWNLOAD_COUNT, true);
        }

        /// <summary>
        /// 下载制作信息
        /// </summary>
        /// <returns></returns>
        private async Task DownloadMakeInfo()
        {
            // Make info rows are fully replaced in the same way as make categories.
            await DownloadForPage<MakeInfo>(DownloadMakeInfo, DEFAULT_DOWNLOAD_COUNT, true);
        }

        /// <summary>
        /// 下载制作类别
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>

        private async Task<int> DownloadMakeCategory(int pageNumber, int pageSize)
        {
            // This API returns the rows directly with no total. The page method therefore returns
            // the size of this page.
            var result = await _downloadApi.DownloadMakeCategory(pageNumber, pageSize);
            if (!result.IsNullOrEmpty())
            {
                await UpdateData(result);
            }
            // Returns the page's own row count, so a first page of 1500 rows yields
            // ceiling(1500/2000) = 1 page and DownloadForPage makes no further request. A null
            // result counts as 0 and stops paging.
            return result?.Count ?? 0;
        }

        /// <summary>
        /// 下载制作信息
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadMakeInfo(int pageNumber, int pageSize)
        {
            // Same list-returning pattern as make categories: rows are written only when present,
            // and the page size is returned as the count.
            var result = await _downloadApi.DownloadMakeInfo(pageNumber, pageSize);
            if (!result.IsNullOrEmpty())
            {
                await UpdateData(result);
            }
            return result?.Count ?? 0;
        }


        /// <summary>
        /// 下载PLUS商品
        /// </summary>
        /// <returns></returns>
        private async Task DownloadProductPlus()
        {
            // PLUS products are cleared and refilled page by page.
            await DownloadForPage<ProductPlus>(DownloadProductPlus, DEFAULT_DOWNLOAD_COUNT, true);
        }
        /// <summary>
        /// 下载PLUS商品
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadProductPlus(int pageNumber, int pageSize)
        {
            // Response-style page: rows go through UpdateData, and the server total decides how
            // many pages follow.
            DownloadProductPlusResponse result = await _downloadApi.DownloadProductPlus(pageNumber, pageSize);
            if (result != null && !result.list.IsNullOrEmpty())
            {
                await UpdateData(result.list);
            }
            return result.totalCount;
        }
        /// <summary>
        /// 下载基本参数
        /// </summary>
        /// <returns></returns>
        private async Task DownloadBaseparameter()
        {
            // Base parameters are fully replaced.
            await DownloadForPage<BaseParameter>(DownloadBaseparameter, DEFAULT_DOWNLOAD_COUNT, true);
        }
        /// <summary>
        /// 下载基本参数
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadBaseparameter(int pageNumber, int pageSize)
        {
            // Writes this page's parameters in one transaction and reports the server total.
            DownloadBaseparameterResponse result = await _downloadApi.DownloadBaseparameter(pageNumber, pageSize);
            if (result != null && !result.list.IsNullOrEmpty())
            {
                await UpdateData(result.list);
            }
            return result.totalCount;
        }
        /// <summary>
        /// 下载平台
        /// </summary>
        /// <returns></returns>
        public async Task DownloadPlateform()
        {
            // Public, so it can also be called on its own outside StartDownload; it still clears
            // and refills the Plateform table and refreshes its cache.
            await DownloadForPage<Plateform>(DownloadPlateform, DEFAULT_DOWNLOAD_COUNT, true);
        }

        /// <summary>
        /// 下载平台
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadPlateform(int pageNumber, int pageSize)
        {
            // Returns the server total for the Plateform paging.
            DownloadPlateformResponse result = await _downloadApi.DownloadPlateform(pageNumber, pageSize);
            if (result != null && !result.list.IsNullOrEmpty())
            {
                await UpdateData(result.list);
            }
            return result.totalCount;
        }
        /// <summary>
        /// 下载副屏
        /// </summary>
        /// <returns></returns>
        private async Task DownloadViceScreenCaption()
        {
            // Screen captions (AdvertCaption) are fully replaced.
            await DownloadForPage<AdvertCaption>(DownloadViceScreenCaption, DEFAULT_DOWNLOAD_COUNT, true);
        }
        /// <summary>
        /// 下载副屏
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadViceScreenCaption(int pageNumber, int pageSize)
        {
            // Writes caption rows, and returns the total count for paging.
            DownloadViceScreenCaptionResponse result = await _downloadApi.DownloadViceScreenCaption(pageNumber, pageSize);
            if (result != null && !result.list.IsNullOrEmpty())
            {
                await UpdateData(result.list);
            }
            return result.totalCount;
        }
        /// <summary>
        /// 下载副屏
        /// </summary>
        /// <returns></returns>
        private async Task DownloadViceScreen()
        {
            // Screen pictures (AdvertPicture) are fully replaced.
            await DownloadForPage<AdvertPicture>(DownloadViceScreen, DEFAULT_DOWNLOAD_COUNT, true);
        }
        /// <summary>
        /// 下载副屏
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadViceScreen(int pageNumber, int pageSize)
        {
            // Writes picture rows, and returns the total count for paging.
            DownloadViceScreenResponse result = await _downloadApi.DownloadViceScreen(pageNumber, pageSize);
            if (result != null && !result.list.IsNullOrEmpty())
            {
                await UpdateData(result.list);
            }
            return result.totalCount;
        }
        /// <summary>
        /// 零售变价设置
        /// </summary>
        /// <returns></returns>
        private async Task DownloadSalesSetting()
        {
            // Line sales settings are fully replaced, with a list-returning page method.
            await DownloadForPage<LineSalesSetting>(DownloadSalesSetting, DEFAULT_DOWNLOAD_COUNT, true);
        }
        /// <summary>
        /// 下载零售变价设置
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadSalesSetting(int pageNumber, int pageSize)
        {
            // The count returned is this page's size, so paging stops after a first page smaller
            // than 2000.
            var result = await _downloadApi.DownloadSalesSetting(pageNumber, pageSize);
            if (!result.IsNullOrEmpty())
            {
                await UpdateData(result);
            }
            return result?.Count ?? 0;
        }
        /// <summary>
        /// 下载收支项目信息
        /// </summary>
        /// <returns></returns>
        private async Task DownloadPaymentGroupParameter()
        {
            // Payment group parameters are fully replaced.
            await DownloadForPage<PaymentGroupParameter>(DownloadPaymentGroupParameter, DEFAULT_DOWNLOAD_COUNT, true);
        }
        /// <summary>
        /// 下载收支项目信息
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadPaymentGroupParameter(int pageNumber, int pageSize)
        {
            // List-returning page method; a null result returns 0 and ends paging.
            var result = await _downloadApi.DownloadPaymentGroupParameter(pageNumber, pageSize);
            if (!result.IsNullOrEmpty())
            {
                await UpdateData(result);
            }
            return result?.Count ?? 0;
        }
        /// <summary>
        /// 下载付款参数
        /// </summary>
        /// <returns></returns>
        private async Task DownloadPaymentParameter()
        {
            // Payment parameters are fully replaced.
            await DownloadForPage<PaymentParameter>(DownloadPaymentParameter, DEFAULT_DOWNLOAD_COUNT, true);
        }
        /// <summary>
        /// 下载付款参数
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadPaymentParameter(int pageNumber, int pageSize)
        {
            // Writes payment parameters when the page has any rows, and returns the page size as
            // the count.
            var result = await _downloadApi.DownloadPaymentParameter(pageNumber, pageSize);
            if (!result.IsNullOrEmpty())
            {
                await UpdateData(result);
            }
            return result?.Count ?? 0;
        }
        /// <summary>
        /// 下载促销项目详情（次卡）
        /// </summary>
        /// <returns></returns>
        private async Task DownloadTimesCountProjectDetail()
        {
            // Project details are fully replaced after the project rows in the same
            // TIMES_COUNT_PROJECT step.
            await DownloadForPage<TimesCountProjectDetail>(DownloadTimesCountProjectDetail, DEFAULT_DOWNLOAD_COUNT, true);
        }
        /// <summary>
        /// 下载次卡项目详情
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadTimesCountProjectDetail(int pageNumber, int pageSize)
        {
            // Response-style page; totalCount from the server drives further pages.
            var result = await _downloadApi.DownloadTimesCountProjectDetail(pageNumber, pageSize);
            if (result != null&&!result.list.IsNullOrEmpty())
            {
                await UpdateData(result.list);
            }
            return result.totalCount;
        }

        /// <summary>
        /// 下载次卡/储值卡
        /// </summary>
        /// <returns></returns>
        private async Task DownloadTimesCountProject()
        {
            // Timed and stored-value card projects are fully replaced.
            await DownloadForPage<TimesCountProject>(DownloadTimesCountProject, DEFAULT_DOWNLOAD_COUNT, true);
        }
        /// <summary>
        /// 下载次卡/储值卡
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadTimesCountProject(int pageNumber, int pageSize)
        {
            // Writes project rows and returns the server total.
            var result = await _downloadApi.DownloadTimesCountProject(pageNumber, pageSize);
            if (result != null && !result.list.IsNullOrEmpty())
            {
                await UpdateData(result.list);
            }
            return result.totalCount;
        }
        /// <summary>
        /// 下载促销
        /// </summary>
        /// <returns></returns>
        private async Task DownloadPromotionTicket()
        {
            // Clears every promotion table in one transaction before refilling, because
            // BatchDownloadForPage never clears anything itself.
            await DeletePromotion(null);
            // Pages through tickets. Each ticket page pulls its child rows, so all seven tables
            // fill together.
            await BatchDownloadForPage(DownloadPromotionTicket, DEFAULT_DOWNLOAD_COUNT);
            // Rebuilds the caches of all seven promotion entity types once, after all pages.
            await UpdatePromotionCache();
        }
        /// <summary>
        /// 下载促销
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadPromotionTicket(int pageNumber, int pageSize)
        {
            // Each page writes its tickets first, then asks for each child table by the ids of
            // just this page. Each child request carries all of the page's ids (up to 2000) in one
            // call, without DownloadForIds chunking.
            DownloadPromotionTicketResponse result = await _downloadApi.DownloadPromotionTicket(pageNumber, pageSize);
            if (result != null&&!result.list.IsNullOrEmpty())
            {
                await UpdateData(result.list);
                // Ids of the tickets on this page, used as the filter for every child request
                // below.
                List<string> promotionTicketIds = result.list.Select(o => o.Id).ToList();
                //下载促销滤除商品
                await DownloadPromotionProductBlack(promotionTicketIds);
                //下载促销品牌
                await DownloadPromotionBrand(promotionTicketIds);
                //下载促销类别
                await DownloadPromotionCategory(promotionTicketIds);
                //下载促销商品
                await DownloadPromotionProduct(promotionTicketIds);
                //下载满元促销
                await DownloadPromotionMixRule(promotionTicketIds);
                //下载促销赠品
                await DownloadPromotionGiftProduct(promotionTicketIds);
            }
            // The ticket total drives BatchDownloadForPage; the child methods' totals are
            // discarded.
            return result.totalCount;
        }
        /// <summary>
        /// 下载促销滤除商品
        /// </summary>
        /// <param name="promotionTicketIds"></param>
        /// <returns></returns>
        private async Task<int> DownloadPromotionProductBlack(List<string> promotionTicketIds)
        {
            // Child rows for the given ticket ids; the returned total is not used by the caller.
            DownloadPromotionProductBlackResponse result = await _downloadApi.DownloadPromotionProductBlack(promotionTicketIds);
            if (result != null&&!result.list.IsNullOrEmpty())
            {
                await UpdateData(result.list);
            }
            return result.totalCount;
        }
        /// <summary>
        /// 下载促销品牌
        /// </summary>
        /// <param name="promotionTicketIds"></param>
        /// <returns></returns>
        private async Task<int> DownloadPromotionBrand(List<string> promotionTicketIds)
        {
            // Brand rows for the given tickets, upserted by key.
            DownloadPromotionBrandResponse result = await _downloadApi.DownloadPromotionBrand(promotionTicketIds);
            if (result != null&&!result.list.IsNullOrEmpty())
            {
                await UpdateData(result.list);
            }
            return result.totalCount;
        }
        /// <summary>
        /// 下载促销类别
        /// </summary>
        /// <param name="promotionTicketIds"></param>
        /// <returns></returns>
        private async Task<int> DownloadPromotionCategory(List<string> promotionTicketIds)
        {
            // Category rows for the given tickets, upserted by key.
            DownloadPromotionCategoryResponse result = await _downloadApi.DownloadPromotionCategory(promotionTicketIds);
            if (result != null&&!result.list.IsNullOrEmpty())
            {
                await UpdateData(result.list);
            }
            return result.totalCount;
        }
        /// <summary>
        /// 下载促销商品
        /// </summary>
        /// <param name="promotionTicketIds"></param>
        /// <returns></returns>
        private async Task<int> DownloadPromotionProduct(List<string> promotionTicketIds)
        {
            // Product rows for the given tickets; only a filtered subset is stored.
            DownloadPromotionProductResponse result = await _downloadApi.DownloadPromotionProduct(promotionTicketIds);
            if (result != null&&!result.list.IsNullOrEmpty())
            {
                //获取没有折扣的商品，用于检查商品的更新
                var productList = result.list.Where(o => o.Status != 2).ToList();
                // Rows whose Status is 2 are dropped before writing, so they never reach the local
                // promotion product table.
                await UpdateData(productList);
            }
            return result.totalCount;
        }
        /// <summary>
        /// 下载满元促销
        /// </summary>
        /// <param name="promotionTicketIds"></param>
        /// <returns></returns>
        private async Task<int> DownloadPromotionMixRule(List<string> promotionTicketIds)
        {
            // Mix rules for the given tickets, upserted by key.
            DownloadPromotionMixRuleResponse result = await _downloadApi.DownloadPromotionMixRule(promotionTicketIds);
            if (result != null&&!result.list.IsNullOrEmpty())
            {
                await UpdateData(result.list);
            }
            return result.totalCount;
        }
        /// <summary>
        /// 下载促销赠品
        /// </summary>
        /// <param name="promotionTicketIds"></param>
        /// <returns></returns>
        private async Task<int> DownloadPromotionGiftProduct(List<string> promotionTicketIds)
        {
            // Gift product rows for the given tickets, upserted by key.
            DownloadPromotionGiftProductResponse result = await _downloadApi.DownloadPromotionGiftProduct(promotionTicketIds);
            if (result != null&&!result.list.IsNullOrEmpty())
            {
                await UpdateData(result.list);
            }
            return result.totalCount;
        }
        /// <summary>
        /// 根据Id下载促销数据
        /// </summary>
        /// <param name="promotionIds"></param>
        /// <returns></returns>
        private async Task DownloadPromotionByIds(List<string> promotionIds)
        {
            // An empty id list leaves promotion data and caches untouched.
            if (promotionIds.IsNullOrEmpty())
                return;
            // Deleting first means child rows removed on the server disappear locally, since
            // UpdateData only inserts or replaces.
            await DeletePromotion(promotionIds);//先把要下载的促销删掉
            // Ids are sent in chunks of 500, each chunk returning all related lists at once.
            await DownloadForIds(DownloadPromotion, promotionIds, DEFAULT_PACKAGE_DOWNLOAD_COUNT);
            // All seven promotion caches are rebuilt once, after every chunk is stored.
            await UpdatePromotionCache();
        }
        /// <summary>
        /// 下载促销数据
        /// </summary>
        /// <returns></returns>
        private async Task DownloadPromotion(List<string> ids)
        {
            if (ids.IsNullOrEmpty())
                return;
            // One request returns the promotions and all their child lists for these ids.
            var result = await _downloadApi.DownloadNewPromotion(ids);
            // Each non-empty list below is written in its own transaction. A failure part way
            // through leaves the earlier lists stored.
            if (result!=null)
            {
                //促销
                if(!result.PromotionList.IsNullOrEmpty())
                {
                    await UpdateData(result.PromotionList);
                }
                //滤除商品
                if(!result.ProductBlackList.IsNullOrEmpty())
                {
                    await UpdateData(result.ProductBlackList);
                }
                //商品类别
                if(!result.ProductCategory.IsNullOrEmpty())
                {
                    await UpdateData(result.ProductCategory);
                }
                //商品品牌
                if(!result.ProductBrand.IsNullOrEmpty())
                {
                    await UpdateData(result.ProductBrand);
                }
                //获取没有折扣的商品，用于检查商品的更新
                if (!result.ProductList.IsNullOrEmpty())
                {
                    // Same Status filter as the paged promotion product download: rows with Status
                    // 2 are not stored.
                    var productList = result.ProductList.Where(o => o.Status != 2).ToList();
                    await UpdateData(productList);
                }
                //促销规则
                if(!result.RuleList.IsNullOrEmpty())
                {
                    await UpdateData(result.RuleList);
                }
                //赠品
                if(!result.GiftProductList.IsNullOrEmpty())
                {
                    await UpdateData(result.GiftProductList);
                }
            }
        }
        /// <summary>
        /// 删除指定Id的促销，未提供Id则全删
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        private async Task DeletePromotion(List<string> ids)
        {
            // All seven deletes run inside one transaction, so the tables are cleared together.
            await ExecuteForTran(db =>
             {
                 var deleteTicketSql = "DELETE FROM pos_promotion_ticket;";
                 var deleteBlackSql = "DELETE FROM pos_promotion_product_black;";
                 var deleteCategorySql = "DELETE FROM pos_promotion_category;";
                 var deleteBrandSql = "DELETE FROM pos_promotion_brand;";
                 var deleteProductSql = "DELETE FROM pos_promotion_product;";
                 var deleteRuleSql = "DELETE FROM pos_promotion_mix_rule;";
                 var deleteGiftSql = "DELETE FROM pos_promotion_gift_product;";
                 // No parameters are needed for the unconditional delete statements.
                 var args = new object[0];
                 if (!ids.IsNullOrEmpty())
                 {
                     // Builds one placeholder per id, for example "?,?,?" for three ids, so ids
                     // are bound as parameters rather than pasted into the SQL text.
                     var placeholders = ids.Select(o => "?").JoinString(",");
                     // Tickets are matched on their own id; every child table is matched on
                     // promotionId.
                     deleteTicketSql = $@"DELETE FROM pos_promotion_ticket WHERE id IN ({placeholders});";
                     deleteBlackSql = $@"DELETE FROM pos_promotion_product_black WHERE promotionId IN ({placeholders});";
                     deleteCategorySql = $@"DELETE FROM pos_promotion_category WHERE promotionId IN ({placeholders});";
                     deleteBrandSql = $@"DELETE FROM pos_promotion_brand WHERE promotionId IN ({placeholders});";
                     deleteProductSql = $@"DELETE FROM pos_promotion_product WHERE promotionId IN ({placeholders});";
                     deleteRuleSql = $@"DELETE FROM pos_promotion_mix_rule WHERE promotionId IN ({placeholders});";
                     deleteGiftSql = $@"DELETE FROM pos_promotion_gift_product WHERE promotionId IN ({placeholders});";
                     // The same argument array serves all seven statements, because each has the
                     // same number of placeholders.
                     args = ids.Cast<object>().ToArray();
                 }
                 db.Execute(deleteTicketSql, args);
                 db.Execute(deleteBlackSql, args);
                 db.Execute(deleteCategorySql, args);
                 db.Execute(deleteBrandSql, args);
                 db.Execute(deleteProductSql, args);
                 db.Execute(deleteRuleSql, args);
                 db.Execute(deleteGiftSql, args);
             });
        }

        /// <summary>
        /// Rebuilds the caches of all seven promotion entity types from the database. Both the full
        /// and the id-based promotion downloads call this after writing.
        /// </summary>
        private async Task UpdatePromotionCache()
        {
            await BusinessDataCache.Cache.UpdateCache<PromotionTicket>();
            await BusinessDataCache.Cache.UpdateCache<PromotionProductBlack>();
            await BusinessDataCache.Cache.UpdateCache<PromotionCategory>();
            await BusinessDataCache.Cache.UpdateCache<PromotionBrand>();
            await BusinessDataCache.Cache.UpdateCache<PromotionProduct>();
            await BusinessDataCache.Cache.UpdateCache<PromotionMixRule>();
            await BusinessDataCache.Cache.UpdateCache<PromotionGiftProduct>();
        }
        /// <summary>
        /// 下载会员卡类型消费范围
        /// </summary>
        /// <returns></returns>
        private async Task DownloadMemberCardTypeConsumeRange()
        {
           // Consumption ranges are fully replaced after the card types.
           await DownloadForPage<MemberCardTypeConsumeRange>(DownloadMemberCardTypeConsumeRange, DEFAULT_DOWNLOAD_COUNT, true);
        }
        /// <summary>
        /// 下载会员卡类型消费范围
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadMemberCardTypeConsumeRange(int pageNumber, int pageSize)
        {
            // Response-style page; returns the server total.
            var result = await _downloadApi.DownloadMemberCardTypeConsumeRange(pageNumber, pageSize);
            if (result != null && !result.list.IsNullOrEmpty())
            {
                await UpdateData(result.list);
            }
            return result.totalCount;
        }
        /// <summary>
        /// 下载会员卡类型
        /// </summary>
        /// <returns></returns>
        private async Task DownloadMemberCardType()
        {
            // Member card types are fully replaced.
            await DownloadForPage<MemberCardType>(DownloadMemberCardType, DEFAULT_DOWNLOAD_COUNT, true);
        }
        /// <summary>
        /// 下载会员卡类型
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadMemberCardType(int pageNumber, int pageSize)
        {
            // List-returning page method; returns the page size, or 0 for null.
            var result = await _downloadApi.DownloadMemberCardType(pageNumber, pageSize);
            if (!result.IsNullOrEmpty())
            {
                await UpdateData(result);
            }
            return result?.Count ?? 0;
        }
        /// <summary>
        /// 下载数据会员品牌积分规则设置
        /// </summary>
        /// <returns></returns>
        private async Task DownloadMemberPointRuleBrand()
        {
            // Brand point rules are fully replaced.
            await DownloadForPage<MemberPointRuleBrand>(DownloadMemberPointRuleBrand, DEFAULT_DOWNLOAD_COUNT, true);
        }

        /// <summary>
        /// 下载数据会员品牌积分规则设置
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadMemberPointRuleBrand(int pageNumber, int pageSize)
        {
            // Writes brand point rules when present, and returns this page's row count.
            var result = await _downloadApi.DownloadMemberPointRuleBrand(pageNumber, pageSize);
            if (!result.IsNullOrEmpty())
            {
                await UpdateData(result);
            }
            return result?.Count ?? 0;
        }
        /// <summary>
        /// 下载会员类别积分规则设置
        /// </summary>
        /// <returns></returns>
        private async Task DownloadMemberPointRuleCategory()
        {
            // Category point rules are fully replaced.
            await DownloadForPage<MemberPointRuleCategory>(DownloadMemberPointRuleCategory, DEFAULT_DOWNLOAD_COUNT, true);
        }

        /// <summary>
        /// 下载会员类别积分规则设置
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadMemberPointRuleCategory(int pageNumber, int pageSize)
        {
            // List-returning; paging continues only if this count exceeds the page size.
            var result = await _downloadApi.DownloadMemberPointRuleCategory(pageNumber, pageSize);
            if ((!result.IsNullOrEmpty()))
            {
                await UpdateData(result);
            }
            return result?.Count ?? 0;
        }
        /// <summary>
        /// 下载会员积分规则
        /// </summary>
        /// <returns></returns>
        private async Task DownloadMemberPointRule()
        {
            // Member point rules are fully replaced, before their category and brand tables.
            await DownloadForPage<MemberPointRule>(DownloadMemberPointRule, DEFAULT_DOWNLOAD_COUNT, true);
        }
        /// <summary>
        /// 下载会员积分规则
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadMemberPointRule(int pageNumber, int pageSize)
        {
            // Writes point rules and returns the page's row count.
            var result = await _downloadApi.DownloadMemberPointRule(pageNumber, pageSize);
            if ((!result.IsNullOrEmpty()))
            {
                await UpdateData(result);
            }
            return result?.Count ?? 0;
        }
        /// <summary>
        /// 下载会员标签
        /// </summary>
        /// <returns></returns>
        private async Task DownloadMemberTag()
        {
            // Member tags are fully replaced, after their groups.
            await DownloadForPage<MemberTag>(DownloadMemberTag, DEFAULT_DOWNLOAD_COUNT, true);
        }
        /// <summary>
        /// 下载会员标签
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadMemberTag(int pageNumber, int pageSize)
        {
            // List-returning page method for tags.
            var result = await _downloadApi.DownloadMemberTag(pageNumber, pageSize);
            if ((!result.IsNullOrEmpty()))
            {
                await UpdateData(result);
            }
            return result?.Count ?? 0;
        }
        /// <summary>
        /// 下载会员标签组
        /// </summary>
        /// <returns></returns>
        private async Task DownloadMemberTagGroup()
        {
            // Tag groups are fully replaced first within the MEMBER_TAG step.
            await DownloadForPage<MemberTagGroup>(DownloadMemberTagGroup, DEFAULT_DOWNLOAD_COUNT, true);
        }
        /// <summary>
        /// 下载会员标签组
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadMemberTagGroup(int pageNumber, int pageSize)
        {
            // List-returning page method for tag groups.
            var result = await _downloadApi.DownloadMemberTagGroup(pageNumber, pageSize);
            if ((!result.IsNullOrEmpty()))
            {
                await UpdateData(result);
            }
            return result?.Count ?? 0;
        }

        /// <summary>
        /// 下载会员类别
        /// </summary>
        /// <returns></returns>
        private async Task DownloadMemberType()
        {
            // Member types are fully replaced.
            await DownloadForPage<MemberType>(DownloadMemberType, DEFAULT_DOWNLOAD_COUNT, true);
        }
        /// <summary>
        /// 下载会员类别
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadMemberType(int pageNumber, int pageSize)
        {
            // Writes member types when present, and returns the page's row count.
            var result = await _downloadApi.DownloadMemberType(pageNumber, pageSize);
            if ((!result.IsNullOrEmpty()))
            {
                await UpdateData(result);
            }
            return result?.Count ?? 0;
        }

        /// <summary>
        /// 下载会员等级商品类别折扣
        /// </summary>
        /// <returns></returns>
        private async Task DownloadMemberLevelCategoryDiscount()
        {
            // Per-level category discounts are fully replaced after the levels themselves.
            await DownloadForPage<MemberLevelCategoryDiscount>(DownloadMemberLevelCategoryDiscount,
                DEFAULT_DOWNLOAD_COUNT, true);
        }
        /// <summary>
        /// 下载会员等级商品类别折扣
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadMemberLevelCategoryDiscount(int pageNumber, int pageSize)
        {
            // List-returning page method; null yields 0.
            var result = await _downloadApi.DownloadMemberLevelCategoryDiscount(pageNumber, pageSize);
            if ((!result.IsNullOrEmpty()))
            {
                await UpdateData(result);
            }
            return result?.Count ?? 0;
        }
        /// <summary>
        /// 下载会员级别
        /// </summary>
        /// <returns></returns>
        private async Task DownloadMemberLevel()
        {
            // Member levels are fully replaced.
            await DownloadForPage<MemberLevel>(DownloadMemberLevel, DEFAULT_DOWNLOAD_COUNT, true);
        }
        /// <summary>
        /// 下载会员级别
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadMemberLevel(int pageNumber, int pageSize)
        {
            // List-returning page method for member levels.
            var result = await _downloadApi.DownloadMemberLevel(pageNumber, pageSize);
            if ((!result.IsNullOrEmpty()))
            {
                await UpdateData(result);
            }
            return result?.Count ?? 0;
        }
        /// <summary>
        /// 下载会员设置
        /// </summary>
        /// <returns></returns>
        private async Task DownloadMemberSetting()
        {
            // MEMBER_SETTING is stored as LineSystemSet rows, fully replaced.
            await DownloadForPage<LineSystemSet>(DownloadMemberSetting, DEFAULT_DOWNLOAD_COUNT, true);
        }
        /// <summary>
        /// 下载会员设置
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadMemberSetting(int pageNumber, int pageSize)
        {
            // Writes the setting rows and returns the page's row count.
            var result = await _downloadApi.DownloadMemberSetting(pageNumber, pageSize);
            if ((!result.IsNullOrEmpty()))
            {
                await UpdateData(result);
            }
            return result?.Count ?? 0;
        }
        /// <summary>
        /// 下载仓库
        /// </summary>
        /// <returns></returns>
        private async Task DownloadWarehouse()
        {
            // Warehouses are fully replaced.
            await DownloadForPage<Warehouse>(DownloadWarehouse, DEFAULT_DOWNLOAD_COUNT, true);
        }
        /// <summary>
        /// 下载仓库
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadWarehouse(int pageNumber, int pageSize)
        {
            // Response-style page; the server total drives paging.
            var result = await _downloadApi.DownloadWarehouse(pageNumber, pageSize);
            if (result != null&&!result.list.IsNullOrEmpty())
            {
                await UpdateData(result.list);
            }
            return result.totalCount;
        }
        /// <summary>
        /// 下载门店
        /// </summary>
        /// <returns></returns>
        private async Task DownloadStoreInfo()
        {
            // Store info is fully replaced.
            await DownloadForPage<StoreInfo>(DownloadStoreInfo, DEFAULT_DOWNLOAD_COUNT, true);
        }
        /// <summary>
        /// 下载门店
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadStoreInfo(int pageNumber, int pageSize)
        {
            // Writes store rows and returns the server total.
            var result = await _downloadApi.DownloadStoreInfo(pageNumber, pageSize);
            if (result != null&&!result.list.IsNullOrEmpty())
            {
                await UpdateData(result.list);
            }
            return result.totalCount;
        }
        /// <summary>
        /// 下载付款方式
        /// </summary>
        /// <returns></returns>
        private async Task DownloadPayMode()
        {
            // Payment modes are fully replaced.
            await DownloadForPage<PayMode>(DownloadPayMode, DEFAULT_DOWNLOAD_COUNT, true);
        }
        /// <summary>
        /// 下载付款方式
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadPayMode(int pageNumber, int pageSize)
        {
            // Response-style page for payment modes.
            var result = await _downloadApi.DownloadPayMode(pageNumber, pageSize);
            if (result != null&&!result.list.IsNullOrEmpty())
            {
                await UpdateData(result.list);
            }
            return result.totalCount;
        }
        /// <summary>
        /// 下载供应商
        /// </summary>
        /// <returns></returns>
        private async Task DownloadSupplier()
        {
            // Suppliers are fully replaced.
            await DownloadForPage<Supplier>(DownloadSupplier, DEFAULT_DOWNLOAD_COUNT, true);
        }
        /// <summary>
        /// 下载供应商
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadSupplier(int pageNumber, int pageSize)
        {
            // Writes supplier rows and returns the server total.
            var result = await _downloadApi.DownloadSupplier(pageNumber, pageSize);
            if (result != null&&!result.list.IsNullOrEmpty())
            {
                await UpdateData(result.list);
            }
            return result.totalCount;
        }
        /// <summary>
        /// 下载职员数据
        /// </summary>
        /// <returns></returns>
        private async Task DownloadWorkerData()
        {
            // Worker data is fully replaced, last in the WORKER step.
            await DownloadForPage<WorkerData>(DownloadWorkerData, DEFAULT_DOWNLOAD_COUNT, true);
        }
        /// <summary>
        /// 下载职员数据
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns>总条数</returns>
        private async Task<int> DownloadWorkerData(int pageNumber,int pageSize)
        {
            // Response-style page; totalCount sets the page count on the first call.
            var result = await _downloadApi.DownloadWorkerData(pageNumber, pageSize);
            if (result != null&&!result.list.IsNullOrEmpty())
            {
                await UpdateData(result.list);
            }
            return result.totalCount;
        }
        /// <summary>
        /// 下载职员角色
        /// </summary>
        /// <returns></returns>
        private async Task DownloadWorkerRole()
        {
            // Worker roles are fully replaced.
            await DownloadForPage<WorkerRole>(DownloadWorkerRole, DEFAULT_DOWNLOAD_COUNT, true);
        }
        /// <summary>
        /// 下载职员角色
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadWorkerRole(int pageNumber, int pageSize)
        {
            // Writes role rows and returns the server total.
            var result = await _downloadApi.DownloadWorkerRole(pageNumber, pageSize);
            if (result != null&&!result.list.IsNullOrEmpty())
            {
                await UpdateData(result.list);
            }
            return result.totalCount;
        }
        /// <summary>
        /// 下载pos职员权限
        /// </summary>
        /// <returns></returns>
        private async Task DownloadPosWorkerModule()
        {
            // POS worker modules are fully replaced.
            await DownloadForPage<WorkerModule>(DownloadPosWorkerModule, DEFAULT_DOWNLOAD_COUNT, true);
        }
        /// <summary>
        /// 下载pos职员权限
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadPosWorkerModule(int pageNumber, int pageSize)
        {
            // Writes module rows and returns the server total.
            var result = await _downloadApi.DownloadPosWorkerModule(pageNumber, pageSize);
            if (result != null&&!result.list.IsNullOrEmpty())
            {
                await UpdateData(result.list);
            }
            return result.totalCount;
        }

        /// <summary>
        /// 下载职员
        /// </summary>
        /// <returns></returns>
        private async Task DownloadWorker()
        {
            // Workers are fully replaced, first in the WORKER step.
            await DownloadForPage<Worker>(DownloadWorker, DEFAULT_DOWNLOAD_COUNT, true);
        }

        /// <summary>
        /// 下载职员
        /// </summary>
        /// <returns></returns>
        private async Task<int> DownloadWorker(int pageNumber, int pageSize)
        {
            // Response-style page for workers.
            var result = await _downloadApi.DownloadWorker(pageNumber, pageSize);
            if (result != null&&!result.list.IsNullOrEmpty())
            {
                await UpdateData(result.list);
            }
            return result.totalCount;
        }

        /// <summary>
        /// 下载门店商品
        /// </summary>
        /// <returns></returns>
        private async Task DownloadStoreProduct()
        {
            // Passed false here because the page method clears the table itself, and only once a
            // non-empty first page has arrived.
            await DownloadForPage<StoreProduct>(DownloadStoreProduct, DEFAULT_DOWNLOAD_COUNT,false);
        }
        /// <summary>
        /// 下载门店商品
        /// </summary> 
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadStoreProduct(int pageNumber, int pageSize)
        {
            var result = await _downloadApi.DownloadStoreProduct(pageNumber, pageSize);
            if (result != null && !result.list.IsNullOrEmpty())
            {
                // Only the first page clears the table, and only after it has rows, so an empty
                // server result keeps the existing store products. Later pages just add to the
                // first.
                if (pageNumber < 2)
                {
                    // A null list makes DeleteData remove every StoreProduct row.
                    await DeleteData<StoreProduct>(null);
                }
                await UpdateData(result.list);
            }
            return result.totalCount;
        }

        /// <summary>
        /// 下载商品规格
        /// </summary>
        /// <returns></returns>
        private async Task DownloadProductSpec()
        {
            // Not a full update: specs are upserted by key, and local rows absent from the server
            // stay in place.
            await DownloadForPage<ProductSpec>(DownloadProductSpec, DEFAULT_DOWNLOAD_COUNT, false);
        }
        /// <summary>
        /// 下载商品规格
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadProductSpec(int pageNumber, int pageSize)
        {
            // Response-style page; totalCount drives paging.
            var result = await _downloadApi.DownloadProductSpec(pageNumber, pageSize);
            if (result != null&&!result.list.IsNullOrEmpty())
            {
                await UpdateData(result.list);
            }
            return result.totalCount;
        }

        /// <summary>
        /// 下载商品联系方式
        /// </summary>
        /// <returns></returns>
        private async Task DownloadProductContact()
        {
            // Contacts are upserted by key without clearing the table first.
            await DownloadForPage<ProductContact>(DownloadProductContact, DEFAULT_DOWNLOAD_COUNT, false);
        }
        /// <summary>
        /// 下载商品联系方式
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadProductContact(int pageNumber, int pageSize)
        {
            // Writes contact rows and returns the server total.
            var result = await _downloadApi.DownloadProductContact(pageNumber, pageSize);
            if (result != null&&!result.list.IsNullOrEmpty())
            {
                await UpdateData(result.list);
            }
            return result.totalCount;
        }

        /// <summary>
        /// 下载商品条码
        /// </summary>
        /// <returns></returns>
        private async Task DownloadProductCode()
        {
            // Product codes are upserted by key without clearing the table first.
            await DownloadForPage<ProductCode>(DownloadProductCode, DEFAULT_DOWNLOAD_COUNT, false);
        }
        /// <summary>
        /// 下载商品条码
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadProductCode(int pageNumber, int pageSize)
        {
            // Writes code rows and returns the server total.
            var result = await _downloadApi.DownloadProductCode(pageNumber, pageSize);
            if (result != null&&!result.list.IsNullOrEmpty())
            {
                await UpdateData(result.list);
            }
            return result.totalCount;
        }
        /// <summary>
        /// 下载商品
        /// </summary>
        /// <returns></returns>
        private async Task DownloadProduct()
        {
            // Products are upserted by key; the page counter shows "商品 (i/n)" through
            // DetailDownloadMsg.
            await DownloadForPage<Product>(DownloadProduct, DEFAULT_DOWNLOAD_COUNT, false);
        }

        /// <summary>
        /// 下载商品
        /// </summary>
        /// <returns></returns>
        private async Task<int> DownloadProduct(int pageNumber, int pageSize)
        {
            // Response-style page for products.
            var result = await _downloadApi.DownloadProduct(pageNumber, pageSize);
            if (result != null&&!result.list.IsNullOrEmpty())
            {
                await UpdateData(result.list);
            }
            return result.totalCount;
        }
        /// <summary>
        /// 根据Id下载商品
        /// </summary>
        /// <param name="productIds"></param>
        /// <returns></returns>
        private async Task DownloadProductByIds(List<string> productIds)
        {
            // Sends ids in chunks of 500, each chunk returning products with their codes,
            // contacts, specs and store rows.
            await DownloadForIds(DownloadProduct, productIds, DEFAULT_PACKAGE_DOWNLOAD_COUNT);
            // The five product caches are rebuilt once, after all chunks are stored.
            await UpdateProductCached();
        }
        /// <summary>
        /// 下载商品
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        private async Task DownloadProduct(List<string> ids)
        {
            if (ids.IsNullOrEmpty())
                return;
            // One request returns every product-related list for these ids.
            var result = await _downloadApi.DownloadNewProduct(ids);
            if (result != null)
            {
                //商品
                if (!result.Products.IsNullOrEmpty())
                {
                    await UpdateData(result.Products);
                }
                //商品条码
                if (!result.ProductCodes.IsNullOrEmpty())
                {
                    await UpdateData(result.ProductCodes);
                }
                //商品联系方式
                if (!result.ProductContacts.IsNullOrEmpty())
                {
                    await UpdateData(result.ProductContacts);
                }
                //商品规格
                if (!result.ProductSpecs.IsNullOrEmpty())
                {
                    await UpdateData(result.ProductSpecs);
                }
                //商品门店信息
                if (!result.StoreProducts.IsNullOrEmpty())
                {
                    // Removes local store rows whose Id matches an incoming row, then inserts the
                    // incoming rows. Each step is a separate transaction.
                    await DeleteData(result.StoreProducts);//商品门店信息需要自己处理 （服务端删除）
                    await UpdateData(result.StoreProducts);
                }
            }
        }
        /// <summary>
        /// Rebuilds the caches for all five product tables touched by the id-based download.
        /// </summary>
        private async Task UpdateProductCached()
        {
            await BusinessDataCache.Cache.UpdateCache<Product>();
            await BusinessDataCache.Cache.UpdateCache<ProductCode>();
            await BusinessDataCache.Cache.UpdateCache<ProductContact>();
            await BusinessDataCache.Cache.UpdateCache<ProductSpec>();
            await BusinessDataCache.Cache.UpdateCache<StoreProduct>();
        }
        /// <summary>
        /// 下载单位
        /// </summary>
        /// <returns></returns>
        private async Task DownloadProductUnit()
        {
            // Units are fully replaced.
            await DownloadForPage<ProductUnit>(DownloadProductUnit, DEFAULT_DOWNLOAD_COUNT, true);
        }

        /// <summary>
        /// 下载单位
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadProductUnit(int pageNumber, int pageSize)
        {
            // Response-style page for units.
            var result = await _downloadApi.DownloadProductUnit(pageNumber, pageSize);
            if (result != null&&!result.list.IsNullOrEmpty())
            {
                await UpdateData(result.list);
            }
            return result.totalCount;
        }
        /// <summary>
        /// 下载类别
        /// </summary>
        /// <returns></returns>
        private async Task DownloadProductCategory()
        {
            // Categories are fully replaced.
            await DownloadForPage<ProductCategory>(DownloadProductCategory, DEFAULT_DOWNLOAD_COUNT, true);
        }

        /// <summary>
        /// 下载类别
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadProductCategory(int pageNumber, int pageSize)
        {
            // Writes category rows and returns the server total.
            var result = await _downloadApi.DownloadProductCategory(pageNumber, pageSize);
            if (result != null&&!result.list.IsNullOrEmpty())
            {
                await UpdateData(result.list);
            }
            return result.totalCount;
        }
        /// <summary>
        /// 下载品牌
        /// </summary>
        /// <returns></returns>
        private async Task DownloadProductBrand()
        {
            // Brands are fully replaced.
            await DownloadForPage<ProductBrand>(DownloadProductBrand, DEFAULT_DOWNLOAD_COUNT, true);
        }

        /// <summary>
        /// 下载品牌
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private async Task<int> DownloadProductBrand(int pageNumber, int pageSize)
        {
            // The API method name differs from the others, but it follows the same response shape.
            var result = await _downloadApi.DownProductBrand(pageNumber, pageSize);
            if (result != null&&!result.list.IsNullOrEmpty())
            {
                await UpdateData(result.list);
            }
            return result.totalCount;
        }

        #region 模型操作
        /// <summary>
        /// 批量更新数据
        /// 批量插入或更新
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        private Task UpdateData<T>(List<T> list) where T : BaseEntity, new()
        {
            // The whole list is written in one transaction. InsertOrReplace in SQLite-net replaces
            // any row with the same primary key, so re-downloading a row overwrites it instead of
            // duplicating it.
            return ExecuteForTran(db =>
            {
                foreach (var item in list)
                {
                    db.InsertOrReplace(item);
                }
            });
        }
        /// <summary>
        /// 删除
        /// 如果提供了列表则删除，如果没有则全删
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        private Task DeleteData<T>(List<T> list) where T : BaseEntity, new()
        {
            // With rows given, deletes by their Ids. With null or an empty list, deletes every row
            // of T, so an empty list clears the table.
            return ExecuteForTran(db =>
            {
                if (list != null && list.Any())
                {
                    // The table name comes from the SQLite-net Table attribute on the entity type.
                    var tableName = typeof(T).GetCustomAttribute<TableAttribute>().Name;
                    if(!string.IsNullOrWhiteSpace(tableName))
                    {
                        // One bound placeholder per row: three rows give "id IN (?,?,?)" with
                        // their three Ids as arguments.
                        db.Execute( $"DELETE FROM {tableName} WHERE id IN ({list.Select(o => "?").JoinString(",")});", list.Select(o => (object)o.Id).ToArray());
                    }
                }
                else
                {
                    db.DeleteAll<T>();
                }
            });
        }
        /// <summary>
        /// 更新数据库内数据版本
        /// 如果版本存在则更新数据版本
        /// 如果版本不存在则插入新的版本记录
        /// </summary>
        /// <param name="versionResponse"></param>
        /// <returns></returns>
        private async Task UpdateLocalDataVersion(CheckDataVersionResponse versionResponse)
        {
            // Any error here is swallowed. The version then stays old, so the next comparison
            // still schedules this type.
            try
            {
                // GetVersion upper-cases the type code, matching the upper-case codes written
                // below.
                var dataVersion = await GetVersion(versionResponse.dataType);
                if (dataVersion != null)
                {
                    // A matching version is left untouched, so ModifyDate changes only when the
                    // version actually moves.
                    if (dataVersion.Version != versionResponse.dataVersion)
                    {
                        dataVersion.ModifyDate = DateTime.Now.ToStr();
                        dataVersion.Version = versionResponse.dataVersion;
                        await Update(dataVersion);
                    }
                }
                else
                {
                    // A missing row is created. The type code is stored in upper case so later
                    // lookups and comparisons match regardless of the server's casing.
                    dataVersion = DefaultEntity<DataVersion>();
                    dataVersion.Version = versionResponse.dataVersion;
                    dataVersion.CreateUser = dataVersion.ModifyUser = "0000";
                    dataVersion.DataType = versionResponse.dataType.ToUpper();
                    dataVersion.TenantId = versionResponse.tenantId;
                    await Insert(dataVersion);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 比对数据版本
        /// </summary>
        /// <param name="versions"></param>
        /// <returns>需要重新同步的版本集合</returns>
        private async Task<List<CheckDataVersionResponse>> CompareDataVersion(List<CheckDataVersionResponse> versions)
        {
            // Reads every stored version row.
            List<DataVersion> localVersions = await Query<DataVersion>();//本地版本
            // An empty version table returns the server list unchanged, including types outside
            // DownloadDataType, so a first run processes everything.
            if (localVersions!=null&&localVersions.Count > 0)
            {
                List<CheckDataVersionResponse> newVersion = new List<CheckDataVersionResponse>();
                foreach (var version in versions)
                {
                    //不包含不下载
                    if (DownloadDataType.Contains(version.dataType.ToUpper()))
                    {
                        // Looks up the local row by upper-cased code.
                        var lver = localVersions.FirstOrDefault(t => t.DataType == version.dataType.ToUpper());
                        //no local version
                        if (lver == null)
                        {
                            // A new type keeps localDataVersion unset, so PRODUCT arriving this
                            // way takes the full download path.
                            newVersion.Add(version);
                            continue;
                        }
                        //有版本不一致
                        if (lver.Version != version.dataVersion)
                        {
                            // Example: server PRODUCT version 5 against local 3 is kept with
                            // localDataVersion "3", which selects the incremental product path.
                            // Equal versions fall through and are not returned.
                            version.localDataVersion = lver.Version;
                            newVersion.Add(version);
                            continue;
                        }
                    }
                }
                return newVersion;
            }
            else
            {
                return versions;
            }
        }
        /// <summary>
        /// 删除数据版本
        /// </summary>
        /// <returns></returns>
        public async Task DeleteVersion()
        {
            // With no version rows left, the next StartDownload treats every type as new: the
            // comparison returns the full list and PRODUCT downloads in full.
            await Delete<DataVersion>();
        }

        /// <summary>
        /// 获取本地数据版本
        /// 如果没有则返回 null
        /// </summary>
        /// <param name="dataType"></param>
        /// <returns></returns>
        public async Task<DataVersion> GetVersion(string dataType)
        {
            // Upper-casing the argument makes the lookup work for codes in any case, since stored
            // codes are upper case. Returns null when no row exists.
            dataType = dataType.ToUpper();
            return await Get<DataVersion>(o => o.DataType == dataType);
        }

        #endregion

        #region 增量下载

        /// <summary>
        /// 根据变更记录更新数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public async Task StartDownloadForIncrement(MqttData data)
        {
            // Exceptions from the PRODUCT and PROMOTION branches are held here and logged after
            // the switch. An exception from the default branch propagates to the caller instead.
            Exception exption = default;
            // Dispatches on the upper-cased change type, so "product" and "PRODUCT" are handled
            // alike.
            switch (data.SubType.ToUpper())
            {
                case "PRODUCT":
                    // The note joins a static list shared by every instance of this class.
                    productChangeNotes.Add(data);
                    try
                    {
                        if (productChangeNotes.Count <= 0)
                            return;
                        // Compares the pushed version with the local one and downloads the changed
                        // products.
                        await DownloadProductForIncrement(data);
                        //handle over remove
                        productChangeNotes.Remove(data);
                        // When other notes are still queued, only the most recent is kept. For
                        // example, with [A, B, C] left after removing the handled note, the list
                        // becomes [C].
                        if (productChangeNotes.Count > 1)
                        {
                            MqttData lastData = productChangeNotes[productChangeNotes.Count - 1];
                            productChangeNotes.Clear();
                            productChangeNotes.Add(lastData);
                        }
                    }
                    catch (Exception ex)
                    {
                        exption = ex;
                    }
                    break;
                case "PROMOTION":
                    // Promotion notes follow the same queue handling as product notes, in their
                    // own static list.
                    promotionChangeNotes.Add(data);
                    try
                    {
                        if (promotionChangeNotes.Count <= 0)
                            return;
                        // The note's Data is treated as a comma-separated list of promotion ids.
                        await DownloadPromotionForIncrement(data);
                        //handle over remove
                        promotionChangeNotes.Remove(data);

                        if (promotionChangeNotes.Count > 1)
                        {
                            MqttData lastData = promotionChangeNotes[promotionChangeNotes.Count - 1];
                            promotionChangeNotes.Clear();
                            promotionChangeNotes.Add(lastData);
                        }
                    }
                    catch (Exception ex)
                    {
                        exption = ex;
                    }
                    break;
                default:
                    // For other types, data.Data is passed as the version and isDownAll stays
                    // false. The version row is not updated on this path.
                    if (DownloadDataType.Contains(data.SubType.ToUpper()))//服务端所有变更都会推送,需要本地进行筛选
                    {
                        await DownloadData(data.SubType.ToUpper(), data.Data);
                    }
                    break;
            }
            if (exption != null)
                await LogUtil.Error(exption.Message);
        }
        /// <summary>
        /// 增量下载商品数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private async Task DownloadProductForIncrement(MqttData data)
        {
            // Receives the version the server reported, or the pushed one if it already matched
            // locally.
            var version = await DownloadProductDataForIncrement(data.Data);
            //更新版本
            try
            {
                // SubType is upper-cased inside UpdateLocalDataVersion, so the row matches the one
                // StartDownload writes.
                await UpdateLocalDataVersion(new CheckDataVersionResponse { dataType = data.SubType, dataVersion = version });
            }
            catch (Exception)
            {
            }
            //刷新缓存
            await ProductBusiness.Instance.CacheProductExtSilent();
        }
        /// <summary>
        /// 增量下载商品接口
        /// </summary>
        /// <param name="version"></param>
        /// <returns>数据版本</returns>
        private async Task<string> DownloadProductDataForIncrement(string version)
        {
            //check version
            var subType = "PRODUCT";
            // An equal local version means there is nothing to fetch, and the pushed version is
            // returned as is.
            var dataVersion = await GetVersion(subType);
            if (dataVersion?.Version == version)
                return version;
            // Sends the local version, or "0" when none is stored, and receives the changed
            // product ids plus the server's current version.
            var dataVersionResponse = await _downloadApi.DataVersionCheck(dataVersion?.Version ?? "0", subType);
            // Writes the raw response as JSON to the console.
            Console.WriteLine("[DataVersionCheck]" + Newtonsoft.Json.JsonConvert.SerializeObject(dataVersionResponse));
            // Products are fetched only when Type is "yes" and the id list is non-empty.
            if (dataVersionResponse.Type == "yes" && !dataVersionResponse.Data.IsNullOrEmpty())
            {
                await DownloadProductByIds(dataVersionResponse.Data);
            }
            // Returns the server's version even when nothing was downloaded, and the caller
            // records it.
            return dataVersionResponse.DataVersion;
        }
        private static readonly object _locker = new object();
        /// <summary>
        /// Static, so change notes queued by one instance are seen by every other instance.
        /// </summary>
        private static List<MqttData> productChangeNotes = new List<MqttData>();
        /// <summary>
        /// Static promotion note list, managed the same way as the product one.
        /// </summary>
        private static List<MqttData> promotionChangeNotes = new List<MqttData>();
        /// <summary>
        /// 增量下载促销数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private async Task DownloadPromotionForIncrement(MqttData data)
        {
            // "a,b,c" becomes three ids, a, b and c; an empty entry between commas stays in the
            // list as an empty string.
            var promotionIds = new List<string>(data.Data.Split(','));
            // Deletes, re-downloads and re-caches exactly these promotions.
            await DownloadPromotionByIds(promotionIds);
            // Also rebuilds the ticket cache kept by PromotionBusiness, which is separate from the
            // entity caches refreshed above.
            PromotionBusiness.CachePromotionTicket();
        }
        #endregion
    }
}
