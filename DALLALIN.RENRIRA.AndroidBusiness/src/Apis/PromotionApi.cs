/*
 * Asks the server how many of a promotion's items a member can still use for one spec. It sends
 * the three ids as given, with no store id, and returns the inherited Post task for the caller to
 * await.
 */
using System.Threading.Tasks;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;

namespace DALLALIN.RENRIRA.AndroidBusiness.Apis
{
    public class PromotionApi : BaseApi
    {

        /// <summary>
        /// 查询可用优惠券数量
        /// </summary>
        public Task<QueryPromotionSaleQuantityResponse> QueryPromotionSaleQuantity(string memberId, string promotionId, string specId)
        {
            var param = new
            {
                memberId = memberId,
                promotionId = promotionId,
                specId = specId
            };
            return Post<QueryPromotionSaleQuantityResponse>("sale.promotion.quanty.query", param);
        }
    }
}
