/*
 * Builds new promotion records, either for a single order line or for a whole order. Each copies
 * the tenant, order and trade identifiers from its source, gets a fresh id from SnowFlakeUtil, and
 * stamps the creating worker and the current time.
 */
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidCommon;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    public partial class PromotionBusiness
    {
        /// <summary>
        /// When the caller omits promotionType, the record is created with PromotionType.NONE.
        /// </summary>
        public static PromotionItem NewPromotion(OrderItem orderItem ,PromotionType promotionType = PromotionType.NONE) 
        {
            PromotionItem model = new PromotionItem();
            model.Id = SnowFlakeUtil.GetId().ToString();
            model.TenantId = orderItem.TenantId;
            model.OrderId = orderItem.OrderId;
            model.TradeNo = orderItem.TradeNo;
            // Links the promotion to the order line through that line's own Id.
            model.ItemId = orderItem.Id;
            model.PromotionType = promotionType;

            // OnlineFlag is 1 only for ONLINE_ORDER and 0 for every other type, including the
            // default NONE.
            if (promotionType == PromotionType.ONLINE_ORDER)
            {
                model.OnlineFlag = 1;
            }
            else
            {
                model.OnlineFlag = 0;
            }

            model.CreateUser =BusinessConsts.Worker.No;
            model.CreateDate = DateTimeUtil.GetNowFormat();

            return model;
        }

        public static PromotionOrder NewPromotion(OrderObject orderObject, PromotionType promotionType = PromotionType.NONE)
        {
            PromotionOrder model = new PromotionOrder();
            model.Id = SnowFlakeUtil.GetId().ToString();
            model.TenantId = orderObject.TenantId;
            // The order-level record takes OrderId from the order's own Id and leaves ItemId and
            // OnlineFlag unset here.
            model.OrderId = orderObject.Id;
            model.TradeNo = orderObject.TradeNo;
            model.PromotionType = promotionType;
            model.CreateUser = BusinessConsts.Worker.No;
            model.CreateDate = DateTimeUtil.GetNowFormat();

            return model;
        }
    }
}
