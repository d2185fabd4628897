// Stand-in for the backend that can't be had: the POS data downloads (DownloadApi): the data versions, every
// list the client syncs into its tables, paged as it asks, and the product/promotion downloads by id.
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;

namespace StandIn.Server.Pos.Handlers
{
    public static class PosDownloadHandlers
    {
        /// <summary>
        /// The data types the server keeps a version of (the names DownloadDataBusiness downloads by).
        /// </summary>
        public static readonly string[] DataTypes =
        [
            "WORKER", "PRODUCT_CATEGORY", "PRODUCT_BRAND", "PRODUCT_UNIT", "PRODUCT", "SUPPLIER", "PAYMODE", "MAKE_CATEGORY",
            "MAKE_INFO", "STORE_INFO", "MEMBER_SETTING", "MEMBER_TYPE", "MEMBER_LEVEL", "MEMBER_TAG", "MEMBER_POINT_RULE",
            "PROMOTION_TICKET", "TIMES_COUNT_PROJECT", "WAREHOUSE_INFO", "PAY_SETTING", "MEMBER_CARD_TYPE", "LINE_SALES_SETTING",
            "VICE_SCREEN", "PLATEFORM", "BASE_PARAMETER", "PLUS_PRODUCT", "PRINT_IMG",
        ];

        public static void Register(PosBackend backend)
        {
            backend.Register("server.data.version", ServerDataVersion);
            backend.Register("data.version.check", DataVersionCheck);
            backend.Register("download.new.product", DownloadNewProduct);
            backend.Register("download.new.promotion", DownloadNewPromotion);

            #region 分页列表（list + totalCount）
            Paged<DownProductBrandResponse, ProductBrand>(backend, "product.brand.lists", call => call.Data.brands);
            Paged<DownloadProductCategoryResponse, ProductCategory>(backend, "product.category.lists", call => call.Data.categories);
            Paged<DownloadProductUnitResponse, ProductUnit>(backend, "product.unit.lists", call => call.Data.units);
            Paged<DownloadProductResponse, Product>(backend, "product.lists", call => call.Data.products);
            Paged<DownloadProductCodeResponse, ProductCode>(backend, "product.code.lists", call => call.Data.productCodes);
            Paged<DownloadProductContactResponse, ProductContact>(backend, "product.contact.lists", call => call.Data.productContacts);
            Paged<DownloadProductSpecResponse, ProductSpec>(backend, "product.spec.lists", call => call.Data.productSpecs);
            Paged<DownloadStoreProductResponse, StoreProduct>(backend, "store.product.lists", call => call.Data.StoreProducts(call.StoreId));
            Paged<DownloadWorkerResponse, Worker>(backend, "worker.lists", call => call.Data.workers
                .Where(o => string.IsNullOrEmpty(o.StoreId) || o.StoreId == call.StoreId).Select(o => o.ToWorker()));
            Paged<DownloadPosWorkerModuleResponse, WorkerModule>(backend, "worker.posmodule.lists", call => call.Data.workerModules);
            Paged<DownloadWorkerRoleResponse, WorkerRole>(backend, "worker.pos.role.lists", call => call.Data.workerRoles);
            Paged<DownloadWorkerDataResponse, WorkerData>(backend, "worker.rule.list", call => call.Data.workerDatas);
            Paged<DownloadSupplierResponse, Supplier>(backend, "supplier.lists", call => call.Data.suppliers);
            Paged<DownloadPayModeResponse, PayMode>(backend, "payMode.lists", call => call.Data.payModes);
            Paged<DownloadStoreInfoResponse, StoreInfo>(backend, "store.list", call => call.Data.stores);
            Paged<DownloadWarehouseResponse, Warehouse>(backend, "warehouse.list", call => call.Data.warehouses);
            Paged<DownloadMemberCardTypeConsumeRangeResponse, MemberCardTypeConsumeRange>(backend, "member.card.type.consume.range", call => call.Data.memberCardTypeConsumeRanges);
            Paged<DownloadPromotionTicketResponse, PromotionTicket>(backend, "promotion.ticket.lists", call => call.Data.promotionTickets);
            Paged<DownloadTimesCountProjectResponse, TimesCountProject>(backend, "member.times.count.project.list", call => call.Data.timesCountProjects);
            Paged<DownloadTimesCountProjectDetailResponse, TimesCountProjectDetail>(backend, "member.times.count.project.detail.list", call => call.Data.timesCountProjectDetails);
            Paged<DownloadViceScreenResponse, AdvertPicture>(backend, "advert.picture.lists", call => call.Data.advertPictures);
            Paged<DownloadViceScreenCaptionResponse, AdvertCaption>(backend, "advert.caption.lists", call => call.Data.advertCaptions);
            Paged<DownloadPlateformResponse, Plateform>(backend, "plateform.lists", call => call.Data.plateforms);
            Paged<DownloadBaseparameterResponse, BaseParameter>(backend, "baseparameter.list", call => call.Data.baseParameters);
            Paged<DownloadProductPlusResponse, ProductPlus>(backend, "product.plus.lists", call => call.Data.productPlus);
            Paged<DownloadPrintImgResponse, PrintImg>(backend, "print.image.list", call => call.Data.printImgs);
            #endregion

            #region 分页列表（只有本页）
            Listed(backend, "member.setting", call => call.Data.memberSettings);
            Listed(backend, "member.level", call => call.Data.memberLevels);
            Listed(backend, "member.level.category.discount", call => call.Data.memberLevelCategoryDiscounts);
            Listed(backend, "member.type", call => call.Data.memberTypes);
            Listed(backend, "member.tag.group", call => call.Data.memberTagGroups);
            Listed(backend, "member.tag", call => call.Data.memberTags);
            Listed(backend, "member.point.rule", call => call.Data.memberPointRules);
            Listed(backend, "member.point.rule.category", call => call.Data.memberPointRuleCategories);
            Listed(backend, "member.point.rule.brand", call => call.Data.memberPointRuleBrands);
            Listed(backend, "member.card.type", call => call.Data.memberCardTypes);
            Listed(backend, "pay.setting.list.extend", call => call.Data.paymentParameters.Where(o => string.IsNullOrEmpty(o.StoreId) || o.StoreId == call.StoreId));
            Listed(backend, "pay.group.setting.list", call => call.Data.paymentGroupParameters.Where(o => string.IsNullOrEmpty(o.StoreId) || o.StoreId == call.StoreId));
            Listed(backend, "pos.sale.setting.template", call => call.Data.salesSettings);
            backend.Register("make.category.lists", call => new BasePagerResponseData<MakeCategory> { ListData = Page(call, call.Data.makeCategories) });
            backend.Register("make.info.lists", call => new BasePagerResponseData<MakeInfo> { ListData = Page(call, call.Data.makeInfos) });
            #endregion

            #region 按促销单下载
            ByPromotion<DownloadPromotionProductBlackResponse, PromotionProductBlack>(backend, "promotion.product.black.lists", call => call.Data.promotionProductBlacks, o => o.PromotionId);
            ByPromotion<DownloadPromotionBrandResponse, PromotionBrand>(backend, "promotion.brand.lists", call => call.Data.promotionBrands, o => o.PromotionId);
            ByPromotion<DownloadPromotionCategoryResponse, PromotionCategory>(backend, "promotion.category.lists", call => call.Data.promotionCategories, o => o.PromotionId);
            ByPromotion<DownloadPromotionProductResponse, PromotionProduct>(backend, "promotion.product.lists", call => call.Data.promotionProducts, o => o.PromotionId);
            ByPromotion<DownloadPromotionMixRuleResponse, PromotionMixRule>(backend, "promotion.mix.rule.lists", call => call.Data.promotionMixRules, o => o.PromotionId);
            ByPromotion<DownloadPromotionGiftProductResponse, PromotionGiftProduct>(backend, "promotion.gift.product.lists", call => call.Data.promotionGiftProducts, o => o.PromotionId);
            #endregion
        }

        /// <summary>
        /// A list answered as {list, totalCount}: the page the client asks for and the count of all rows.
        /// </summary>
        private static void Paged<TResponse, T>(PosBackend backend, string name, Func<PosCall, IEnumerable<T>> rows) where TResponse : DownloadResponse<T>, new()
        {
            backend.Register(name, call =>
            {
                var all = rows(call).ToList();
                return new TResponse { list = Page(call, all), totalCount = all.Count };
            });
        }

        /// <summary>
        /// A list answered as a bare list of the page the client asks for.
        /// </summary>
        private static void Listed<T>(PosBackend backend, string name, Func<PosCall, IEnumerable<T>> rows)
        {
            backend.Register(name, call => Page(call, rows(call).ToList()));
        }

        /// <summary>
        /// The rows of the promotion tickets the client names (promotionTicketIds, comma-joined).
        /// </summary>
        private static void ByPromotion<TResponse, T>(PosBackend backend, string name, Func<PosCall, IEnumerable<T>> rows, Func<T, string> promotionId) where TResponse : DownloadResponse<T>, new()
        {
            backend.Register(name, call =>
            {
                var ids = (call.Str("promotionTicketIds") ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries);
                var list = rows(call).Where(o => ids.Contains(promotionId(o))).ToList();
                return new TResponse { list = list, totalCount = list.Count };
            });
        }

        /// <summary>
        /// Page pageNumber (from 1) of pageSize rows; every row when no page size is given.
        /// </summary>
        internal static List<T> Page<T>(PosCall call, List<T> all)
        {
            var pageNumber = Math.Max(call.Int("pageNumber", 1), 1);
            var pageSize = call.Int("pageSize");
            if (pageSize <= 0)
            {
                return all;
            }
            return all.Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();
        }

        /// <summary>
        /// 服务器各类数据的版本号
        /// </summary>
        private static object ServerDataVersion(PosCall call)
        {
            return DataTypes.Select(o => new CheckDataVersionResponse
            {
                dataType = o,
                dataVersion = call.Data.DataVersion(o).ToString(),
                tenantId = call.Data.tenant.id,
            }).ToList();
        }

        /// <summary>
        /// 校验数据版本：客户端的版本落后时答复 yes 与其后变更的商品编号。种子里的商品都属于商品数据的当前版本，
        /// 所以落后的客户端拿到全部商品
        /// </summary>
        private static object DataVersionCheck(PosCall call)
        {
            var type = (call.Str("type") ?? string.Empty).ToUpper();
            var current = call.Data.DataVersion(type);
            long.TryParse(call.Str("version"), out var local);
            var changed = local < current && type == "PRODUCT" ? call.Data.products.Select(o => o.Id).ToList() : [];
            return new DateVersionCheckResponse
            {
                Type = changed.Count > 0 ? "yes" : "no",
                Data = changed,
                DataVersion = current.ToString(),
            };
        }

        /// <summary>
        /// 按编号下载商品，连同其规格、条码关系与本门店的门店商品
        /// </summary>
        private static object DownloadNewProduct(PosCall call)
        {
            var ids = call.Body().GetValue("productIds", StringComparison.OrdinalIgnoreCase)?.ToObject<List<string>>() ?? [];
            var data = call.Data;
            return new DownloadNewProductResponse
            {
                Products = data.products.Where(o => ids.Contains(o.Id)).ToList(),
                ProductSpecs = data.productSpecs.Where(o => ids.Contains(o.ProductId)).ToList(),
                ProductContacts = data.productContacts.Where(o => ids.Contains(o.MasterId)).ToList(),
                ProductCodes = [],
                StoreProducts = data.StoreProducts(call.StoreId).Where(o => ids.Contains(o.ProductId)).ToList(),
            };
        }

        /// <summary>
        /// 按编号下载促销单，连同其各明细
        /// </summary>
        private static object DownloadNewPromotion(PosCall call)
        {
            var ids = call.Body().GetValue("promotionIds", StringComparison.OrdinalIgnoreCase)?.ToObject<List<string>>() ?? [];
            var data = call.Data;
            return new DownloadNewPromotionResponse
            {
                PromotionList = data.promotionTickets.Where(o => ids.Contains(o.Id)).ToList(),
                ProductBlackList = data.promotionProductBlacks.Where(o => ids.Contains(o.PromotionId)).ToList(),
                ProductBrand = data.promotionBrands.Where(o => ids.Contains(o.PromotionId)).ToList(),
                ProductCategory = data.promotionCategories.Where(o => ids.Contains(o.PromotionId)).ToList(),
                ProductList = data.promotionProducts.Where(o => ids.Contains(o.PromotionId)).ToList(),
                RuleList = data.promotionMixRules.Where(o => ids.Contains(o.PromotionId)).ToList(),
                GiftProductList = data.promotionGiftProducts.Where(o => ids.Contains(o.PromotionId)).ToList(),
            };
        }
    }
}
