/*
 * Wraps three store-notice calls to the server (list, mark as read and delete), each tied to the
 * store id held in BusinessDataCache.Cache.Authc. Every method builds an anonymous request object
 * and awaits the inherited Post or PostReturnCode inside a try. On any exception it logs the error
 * and returns null, so callers must treat a null result as a failed call.
 */
using Newtonsoft.Json;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidBusiness.Apis
{
    /// <summary>
    /// 门店消息接口
    /// </summary>
    public class NoticeApi : BaseApi
    {
        
        /// <summary>
        /// 门店消息列表
        /// </summary>
        public async Task<BasePagerResponseData<NoticeDetailInfo>> StoreNoticeList(int noticeStatus)
        { 
            try
            {
                // Asks for page 1 with a page size of 1000, so at most 1000 notices come back from
                // one call; no further page is ever requested.
                var records = new
                {
                    storeId = BusinessDataCache.Cache.Authc.StoreId,
                    pageSize = 1000,
                    pageNumber = 1,
                    noticeStatus = noticeStatus
                };
                // Awaiting here, rather than returning the task, keeps a faulted request inside
                // the try, so the catch below can log it instead of the caller seeing the
                // exception.
                return await this.Post<BasePagerResponseData<NoticeDetailInfo>>("store.notice.lists", records);
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "获取门店消息列表异常");
                return null;
            }
        }

        /// <summary>
        /// 消息-已读
        /// </summary>
        public async Task<Tuple<int, string, string>> StoreNoticeRead(List<string> recipientIds)
        {
            try
            {
                var records = new
                {
                    storeId = BusinessDataCache.Cache.Authc.StoreId,
                    recipientIds = recipientIds
                };
                return await this.PostReturnCode<string>("store.notice.read", records);
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "标记已读消息异常,本次操作无效");
                return null;
            }
        }

        /// <summary>
        /// 消息-删除
        /// </summary>
        public async Task<Tuple<int, string, string>> StoreNoticeDelete(List<string> recipientIds)
        {
            try
            {
                // Read and delete send the same storeId plus recipientIds shape; only the method
                // name passed to PostReturnCode differs.
                var records = new
                {
                    storeId = BusinessDataCache.Cache.Authc.StoreId,
                    recipientIds = recipientIds
                };
                return await this.PostReturnCode<string>("store.notice.delete", records);
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "删除消息异常,本次操作无效");
                return null;
            }
        }
    }
}
