/*
 * Wraps the server's list and lookup endpoints that the client uses to download reference data
 * into typed models: products, workers, members, promotions, payment, display and print settings.
 * Every method builds an anonymous request object and passes it to the inherited Post<T> with an
 * endpoint name and false. Most methods return that task directly without awaiting it. Most calls
 * are paged by a caller-supplied pageNumber and pageSize. The promotion detail calls take ticket
 * ids instead, and the upload follow-up calls take id lists. The only shared state is
 * BusinessConsts.StoreId and StoreNo, which are read fresh on each call.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;

namespace DALLALIN.RENRIRA.AndroidBusiness.Apis;

public class DownloadApi : BaseApi
{
    #region 检查服务器数据更新

    /// <summary>
    /// Asks for the store's server-side data versions. Unlike most calls here it sends no paging
    /// fields, and it is typed as a plain List rather than a response wrapper.
    /// </summary>
    public Task<List<CheckDataVersionResponse>> GetServerDataVersions()
    {
        // The anonymous object's property names are the field names handed to Post. StoreId is
        // read at call time, so a changed store applies from the next request on.
        var req = new
        {
            storeId = BusinessConsts.StoreId
        };

        return Post<List<CheckDataVersionResponse>>("server.data.version", req, false);
    }

    #endregion

    #region 品牌

    /// <summary>
    /// Fetches one page of brands. pageNumber and pageSize are forwarded unchanged with no range
    /// check, so the caller decides where numbering starts and when to stop requesting pages.
    /// </summary>
    public Task<DownProductBrandResponse> DownProductBrand(int pageNumber, int pageSize)
    {
        // Projection initializers take their member names from the parameters, so renaming
        // pageNumber or pageSize would also rename the fields sent.
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        return Post<DownProductBrandResponse>("product.brand.lists", req, false);
    }

    #endregion

    #region 商品类型

    /// <summary>
    /// Same paged request shape as the brand call, aimed at the product category endpoint.
    /// </summary>
    public Task<DownloadProductCategoryResponse> DownloadProductCategory(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        return Post<DownloadProductCategoryResponse>("product.category.lists", req, false);
    }

    #endregion

    #region 商品单位

    public Task<DownloadProductUnitResponse> DownloadProductUnit(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        return Post<DownloadProductUnitResponse>("product.unit.lists", req, false);
    }

    #endregion

    #region 商品

    /// <summary>
    /// Product list page. The caller supplies page bounds, so downloading the full product set
    /// means repeated calls with increasing pageNumber.
    /// </summary>
    public Task<DownloadProductResponse> DownloadProduct(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        return Post<DownloadProductResponse>("product.lists", req, false);
    }

    #endregion

    #region 商品条码

    public Task<DownloadProductCodeResponse> DownloadProductCode(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        return Post<DownloadProductCodeResponse>("product.code.lists", req, false);
    }

    #endregion

    #region 商品往来单位

    public Task<DownloadProductContactResponse> DownloadProductContact(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        return Post<DownloadProductContactResponse>("product.contact.lists", req, false);
    }

    #endregion

    #region 商品规格

    public Task<DownloadProductSpecResponse> DownloadProductSpec(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        return Post<DownloadProductSpecResponse>("product.spec.lists", req, false);
    }

    #endregion

    #region 同步店铺商品

    /// <summary>
    /// Store-specific product rows, requested with the same storeId and paging fields as the
    /// general product list.
    /// </summary>
    public Task<DownloadStoreProductResponse> DownloadStoreProduct(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        return Post<DownloadStoreProductResponse>("store.product.lists", req, false);
    }

    #endregion

    #region 员工

    public Task<DownloadWorkerResponse> DownloadWorker(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        return Post<DownloadWorkerResponse>("worker.lists", req, false);
    }

    #endregion

    #region 员工模块

    /// <summary>
    /// This method awaits the response instead of returning the task, because it rewrites every row
    /// before handing the result back.
    /// </summary>
    public async Task<DownloadPosWorkerModuleResponse> DownloadPosWorkerModule(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        var pd = await Post<DownloadPosWorkerModuleResponse>("worker.posmodule.lists", req, false);

        // Overwrites each item's Id with a newly generated value, discarding the Id the server
        // sent. pd and pd.list must be non-null, since foreach over a null list throws. An empty
        // list returns the response unchanged. Calling twice gives the same rows different Ids, so
        // these Ids cannot match rows across downloads.
        foreach (var item in pd.list)
        {
            item.Id = SnowFlakeUtil.GetId().ToString();
        }

        return pd;
    }

    #endregion

    #region 员工角色

    /// <summary>
    /// Role rows get the same Id replacement as worker module rows before the response is returned.
    /// </summary>
    public async Task<DownloadWorkerRoleResponse> DownloadWorkerRole(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        var pd = await Post<DownloadWorkerRoleResponse>("worker.pos.role.lists", req, false);

        foreach (var item in pd.list)
        {
            item.Id = SnowFlakeUtil.GetId().ToString();
        }

        return pd;
    }

    #endregion

    #region 员工权限数据

    /// <summary>
    /// Worker permission data, paged like the worker list but posted to its own rule endpoint.
    /// </summary>
    public Task<DownloadWorkerDataResponse> DownloadWorkerData(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        return Post<DownloadWorkerDataResponse>("worker.rule.list", req, false);
    }

    #endregion

    #region 供应商

    public Task<DownloadSupplierResponse> DownloadSupplier(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        return Post<DownloadSupplierResponse>("supplier.lists", req, false);
    }

    #endregion

    #region 付款方式

    /// <summary>
    /// Payment modes are requested without storeId, so the request is identical whichever store is
    /// configured.
    /// </summary>
    public Task<DownloadPayModeResponse> DownloadPayMode(int pageNumber, int pageSize)
    {
        var req = new
        {
            pageNumber,
            pageSize
        };

        return Post<DownloadPayModeResponse>("payMode.lists", req, false);
    }

    #endregion

    #region 门店信息

    /// <summary>
    /// Store info is also requested without storeId, only with page bounds.
    /// </summary>
    public Task<DownloadStoreInfoResponse> DownloadStoreInfo(int pageNumber, int pageSize)
    {
        var req = new
        {
            pageNumber,
            pageSize
        };

        return Post<DownloadStoreInfoResponse>("store.list", req, false);
    }

    #endregion

    #region 库存

    /// <summary>
    /// Warehouse rows for the current store, one page per call.
    /// </summary>
    public Task<DownloadWarehouseResponse> DownloadWarehouse(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        return Post<DownloadWarehouseResponse>("warehouse.list", req, false);
    }

    #endregion

    #region 会员相关

    /// <summary>
    /// The member calls from here up to the card type call are declared as plain Lists even though
    /// they send page bounds. Any paging totals are therefore not part of the declared result.
    /// </summary>
    public Task<List<LineSystemSet>> DownloadMemberSetting(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        return Post<List<LineSystemSet>>("member.setting", req, false);
    }

    public Task<List<MemberLevel>> DownloadMemberLevel(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        return Post<List<MemberLevel>>("member.level", req, false);
    }

    public Task<List<MemberLevelCategoryDiscount>> DownloadMemberLevelCategoryDiscount(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        return Post<List<MemberLevelCategoryDiscount>>("member.level.category.discount", req, false);
    }

    public Task<List<MemberType>> DownloadMemberType(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        return Post<List<MemberType>>("member.type", req, false);
    }

    public Task<List<MemberTagGroup>> DownloadMemberTagGroup(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        return Post<List<MemberTagGroup>>("member.tag.group", req, false);
    }

    public Task<List<MemberTag>> DownloadMemberTag(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        return Post<List<MemberTag>>("member.tag", req, false);
    }

    public Task<List<MemberPointRule>> DownloadMemberPointRule(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        return Post<List<MemberPointRule>>("member.point.rule", req, false);
    }

    public Task<List<MemberPointRuleCategory>> DownloadMemberPointRuleCategory(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        return Post<List<MemberPointRuleCategory>>("member.point.rule.category", req, false);
    }

    public Task<List<MemberPointRuleBrand>> DownloadMemberPointRuleBrand(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        return Post<List<MemberPointRuleBrand>>("member.point.rule.brand", req, false);
    }

    public Task<List<MemberCardType>> DownloadMemberCardType(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        return Post<List<MemberCardType>>("member.card.type", req, false);
    }

    /// <summary>
    /// Unlike the member calls before it, this one returns a dedicated response type rather than a
    /// bare List.
    /// </summary>
    public Task<DownloadMemberCardTypeConsumeRangeResponse> DownloadMemberCardTypeConsumeRange(int pageNumber,
        int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        return Post<DownloadMemberCardTypeConsumeRangeResponse>("member.card.type.consume.range", req, false);
    }

    #endregion

    #region 促销

    /// <summary>
    /// Paged promotion ticket list. The promotion calls after it are keyed by ticket ids rather
    /// than by page.
    /// </summary>
    public Task<DownloadPromotionTicketResponse> DownloadPromotionTicket(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        return Post<DownloadPromotionTicketResponse>("promotion.ticket.lists", req, false);
    }

    /// <summary>
    /// The id list is turned into one string by JoinString with "," as the separator, so the server
    /// receives a single field rather than an array. The list itself is not checked here before
    /// JoinString is called on it.
    /// </summary>
    public Task<DownloadPromotionProductBlackResponse> DownloadPromotionProductBlack(
        List<string> promotionTicketIds)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            promotionTicketIds = promotionTicketIds.JoinString(",")
        };

        return Post<DownloadPromotionProductBlackResponse>("promotion.product.black.lists", req, false);
    }

    /// <summary>
    /// Same id-string request as the product blacklist call, returning brand rows tied to those
    /// tickets.
    /// </summary>
    public Task<DownloadPromotionBrandResponse> DownloadPromotionBrand(List<string> promotionTicketIds)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            promotionTicketIds = promotionTicketIds.JoinString(",")
        };

        return Post<DownloadPromotionBrandResponse>("promotion.brand.lists", req, false);
    }

    /// <summary>
    /// Same id-string request shape, returning category rows for the given tickets.
    /// </summary>
    public Task<DownloadPromotionCategoryResponse> DownloadPromotionCategory(List<string> promotionTicketIds)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            promotionTicketIds = promotionTicketIds.JoinString(",")
        };

        return Post<DownloadPromotionCategoryResponse>("promotion.category.lists", req, false);
    }

    /// <summary>
    /// Same id-string request shape, returning product rows for the given tickets.
    /// </summary>
    public Task<DownloadPromotionProductResponse> DownloadPromotionProduct(List<string> promotionTicketIds)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            promotionTicketIds = promotionTicketIds.JoinString(",")
        };

        return Post<DownloadPromotionProductResponse>("promotion.product.lists", req, false);
    }

    /// <summary>
    /// Same id-string request shape, returning mix rule rows for the given tickets.
    /// </summary>
    public Task<DownloadPromotionMixRuleResponse> DownloadPromotionMixRule(List<string> promotionTicketIds)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            promotionTicketIds = promotionTicketIds.JoinString(",")
        };

        return Post<DownloadPromotionMixRuleResponse>("promotion.mix.rule.lists", req, false);
    }

    /// <summary>
    /// Same id-string request shape, returning gift product rows for the given tickets.
    /// </summary>
    public Task<DownloadPromotionGiftProductResponse> DownloadPromotionGiftProduct(List<string> promotionTicketIds)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            promotionTicketIds = promotionTicketIds.JoinString(",")
        };

        return Post<DownloadPromotionGiftProductResponse>("promotion.gift.product.lists", req, false);
    }

    #endregion

    #region 次卡项目

    /// <summary>
    /// Paged list of times-count projects for the store.
    /// </summary>
    public Task<DownloadTimesCountProjectResponse> DownloadTimesCountProject(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        return Post<DownloadTimesCountProjectResponse>("member.times.count.project.list", req, false);
    }

    #endregion

    #region 次卡项目明细

    /// <summary>
    /// Detail rows for times-count projects, paged separately from the project list.
    /// </summary>
    public Task<DownloadTimesCountProjectDetailResponse> DownloadTimesCountProjectDetail(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        return Post<DownloadTimesCountProjectDetailResponse>("member.times.count.project.detail.list", req, false);
    }

    #endregion

    #region 支付参数

    /// <summary>
    /// Sends storeNo alongside storeId. This is one of three calls here that carry both store
    /// fields, with the payment group and sales setting calls being the others.
    /// </summary>
    public Task<List<PaymentParameter>> DownloadPaymentParameter(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            storeNo = BusinessConsts.StoreNo,
            pageNumber,
            pageSize
        };

        return Post<List<PaymentParameter>>("pay.setting.list.extend", req, false);
    }

    #endregion

    #region 支付分组

    /// <summary>
    /// Payment group settings, keyed by both storeId and storeNo and typed as a plain List.
    /// </summary>
    public Task<List<PaymentGroupParameter>> DownloadPaymentGroupParameter(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            storeNo = BusinessConsts.StoreNo,
            pageNumber,
            pageSize
        };

        return Post<List<PaymentGroupParameter>>("pay.group.setting.list", req, false);
    }

    #endregion

    #region 销售配置

    /// <summary>
    /// Sales setting template rows, also keyed by both store fields.
    /// </summary>
    public Task<List<LineSalesSetting>> DownloadSalesSetting(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            storeNo = BusinessConsts.StoreNo,
            pageNumber,
            pageSize
        };

        return Post<List<LineSalesSetting>>("pos.sale.setting.template", req, false);
    }

    #endregion

    #region 副屏文件

    /// <summary>
    /// Paged picture list for the secondary screen.
    /// </summary>
    public Task<DownloadViceScreenResponse> DownloadViceScreen(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        return Post<DownloadViceScreenResponse>("advert.picture.lists", req, false);
    }

    /// <summary>
    /// Caption list for the secondary screen, paged independently of the pictures.
    /// </summary>
    public Task<DownloadViceScreenCaptionResponse> DownloadViceScreenCaption(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        return Post<DownloadViceScreenCaptionResponse>("advert.caption.lists", req, false);
    }

    #endregion

    #region 当前平台

    /// <summary>
    /// Platform list, requested without storeId like the payment mode and store info calls.
    /// </summary>
    public Task<DownloadPlateformResponse> DownloadPlateform(int pageNumber, int pageSize)
    {
        var req = new
        {
            pageNumber,
            pageSize
        };

        return Post<DownloadPlateformResponse>("plateform.lists", req, false);
    }

    #endregion

    #region 系统设置

    /// <summary>
    /// Base parameter rows for the store, one page per call.
    /// </summary>
    public Task<DownloadBaseparameterResponse> DownloadBaseparameter(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        return Post<DownloadBaseparameterResponse>("baseparameter.list", req, false);
    }
    #endregion

    #region 拓展

    #region 商品扩展单位

    /// <summary>
    /// Extended product unit rows, paged like the other product lists.
    /// </summary>
    public Task<DownloadProductPlusResponse> DownloadProductPlus(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        return Post<DownloadProductPlusResponse>("product.plus.lists", req, false);
    }
    #endregion

    #region 打印设置图片
    /// <summary>
    /// Print image rows for the store.
    /// </summary>
    public Task<DownloadPrintImgResponse> DownloadPrintImg(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        return Post<DownloadPrintImgResponse>("print.image.list", req, false);
    }
    #endregion

    #region 制作分类

    /// <summary>
    /// Awaits the paged wrapper and returns only its ListData, so the page information in
    /// BasePagerResponseData is discarded. If Post yields null, reading ListData throws.
    /// </summary>
    public async Task<List<MakeCategory>> DownloadMakeCategory(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        var pd = await Post<BasePagerResponseData<MakeCategory>>("make.category.lists", req, false);

        return pd.ListData;
    }

    #endregion

    #region 制作信息

    /// <summary>
    /// Make info rows are unwrapped from the paged wrapper the same way as make categories.
    /// </summary>
    public async Task<List<MakeInfo>> DownloadMakeInfo(int pageNumber, int pageSize)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            pageNumber,
            pageSize
        };

        var pd = await Post<BasePagerResponseData<MakeInfo>>("make.info.lists", req, false);

        return pd.ListData;
    }
    #endregion

    #region 校验数据版本

    /// <summary>
    /// Sends the given version and type strings with the store id to the check endpoint. Both are
    /// forwarded as passed, with no validation here.
    /// </summary>
    public Task<DateVersionCheckResponse> DataVersionCheck(string version, string type)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            version,
            type
        };

        return Post<DateVersionCheckResponse>("data.version.check", req, false);
    }
    #endregion

    #region 上传成功后更新 商品
    /// <summary>
    /// Unlike the promotion ticket calls, productIds is placed in the request as the list itself
    /// rather than joined into one string.
    /// </summary>
    public Task<DownloadNewProductResponse> DownloadNewProduct(List<string> productIds)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            productIds
        };

        return Post<DownloadNewProductResponse>("download.new.product", req, false);
    }
    #endregion
    #region 上传成功后更新促销
    /// <summary>
    /// Same request shape as the new product call, with the promotion id list sent as a list.
    /// </summary>
    public Task<DownloadNewPromotionResponse> DownloadNewPromotion(List<string> promotionIds)
    {
        var req = new
        {
            storeId = BusinessConsts.StoreId,
            promotionIds
        };

        return Post<DownloadNewPromotionResponse>("download.new.promotion", req, false);
    }
    #endregion

    #endregion
}
