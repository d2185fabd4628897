/*
 * Stores deposit orders locally and uploads them to the server in small batches. Save turns the
 * items into JSON, inserts the row as pending and raises the UploadDepositData4Order flag. Execute
 * runs every 25 seconds under JobManager; when online, with a worker logged in and the flag set,
 * it takes up to five pending rows. DoUpload rebuilds each row's items, copies the order's header
 * fields onto them and sends the order. It then writes status, message, error count and timestamps
 * back to pos_deposit_order. The flag is cleared only when a query finds no row to upload.
 */
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using System.Text;

namespace DALLALIN.RENRIRA.AndroidBusiness.Tasks
{
    public class DepositOrderUpload : BaseJob
    {
        /// <summary>
        /// Static, so every DepositOrderUpload instance shares one guard against overlapping runs.
        /// </summary>
        private static bool isRunning;

        public override async Task Execute()
        {
            try
            {
                if (!BusinessConsts.Online)
                {
                    return;
                }
                if (BusinessConsts.Worker == null)
                {
                    return;
                }
                if (isRunning)
                {
                    return;
                }

                isRunning = true;
                //先判断是否需要上传，不需要上传的退出
                if (BusinessConsts.UploadDepositData4Order)
                {
                    // Uploads at most five deposit orders per run; the rest wait for later runs.
                    await UploadOrder(5);
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "上传寄存单任务发生异常");
            }
            finally
            {
                isRunning = false;
            }
        }

        /// <summary>
        /// 保存寄存单（明细存入OrderJson，待上传），并通知上传任务
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public async Task Save(DepositOrder order)
        {
            // UploadStatus 0 marks the row as pending; UploadOrder selects only rows with this
            // value.
            order.UploadStatus = 0;
            // The items are kept as JSON text in OrderJson, and DoUpload deserializes them back
            // before sending.
            order.OrderJson = JsonUtils.Serialize(order.Items);
            await Insert(order);
            // Raising the flag after the insert lets the next Execute look for pending rows.
            BusinessConsts.UploadDepositData4Order = true;
        }

        private async Task UploadOrder(int limit)
        {
            try
            {
                #region 获取一些需要的信息
                var sql = @"select do.* 
                                        from pos_deposit_order as do 
                                        left join pos_order as o on o.id = do.orderId ";
                StringBuilder builder = new StringBuilder();
                builder.Append(sql);
                // The left join plus the filter on o.uploadStatus = 1 keeps only deposit orders
                // whose pos_order is already uploaded. A deposit row without a matching order has
                // a null o.uploadStatus and is left out.
                builder.Append(" where  o.uploadStatus = 1 and do.uploadStatus = 0 ");
                // Rows with fewer upload errors come first, so a row that keeps failing drops
                // behind newer ones. limit is an int, so it goes into the SQL text as a plain
                // number.
                builder.Append($" order by uploadErrors ASC  limit {limit}");
                List<DepositOrder> taskList = null;
                taskList = await Query<DepositOrder>(builder.ToString());
                if (taskList != null && taskList.Count > 0)
                {
                    foreach (var item in taskList)
                    {
                        // Each order is uploaded and written back before the next starts.
                        await DoUpload(item);
                    }
                }
                else
                {
                    // Once cleared, Execute skips the query until Save raises the flag again.
                    BusinessConsts.UploadDepositData4Order = false;
                }
                #endregion
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "上传寄存订单任务发生异常");
            }
        }

        /// <summary>
        /// 上传并修改任务状态
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public async Task DoUpload(DepositOrder order)
        {
            try
            {
                // A null order does nothing here, and the finally block also skips the database
                // write.
                if (order != null)
                {
                    //补充寄存订单子订单信息，与服务端数据库对应上
                    List<DepositOrderItem> orderItemsList = JsonUtils.Deserialize<List<DepositOrderItem>>(order.OrderJson);
                    foreach (var item in orderItemsList)
                    {
                        //在客户端生成的订单Id
                        item.ClientOrderId = order.Id;
                        item.ClientTradeNo = order.TradeNo;

                        item.DepositNo = order.OrderNo;
                        item.HappendTime = order.SetDate;
                        item.MemberId = order.MemberId;
                        item.MemberName = order.MemberName;
                        item.StoreId = order.StoreId;
                        item.StoreNo = order.StoreNo;
                        item.StoreName = order.StoreName;
                        item.WorkerId = order.WorkerId;
                        item.WorkerNo = order.WorkerNo;
                        item.WorkerName = order.WorkerName;
                    }
                    //补充订单信息完成
                    order.Items = orderItemsList;
                    // Reading "status" or "msg" with the dictionary indexer throws
                    // KeyNotFoundException if the server left either out. The catch block then
                    // counts it as a failed attempt.
                    Dictionary<string, string> result = await new DepositOrderApi().Upload(order);
                    var status = result["status"];
                    var msg = result["msg"];

                    // "1" marks the row uploaded. "0" adds one to UploadErrors, which pushes the
                    // row later in the next query's order. Any other code leaves both fields
                    // alone, and the row stays pending.
                    switch (status)
                    {
                        case "1":
                            order.UploadStatus = 1;
                            break;
                        case "0":
                            order.UploadErrors += 1;
                            break;
                        default:
                            break;
                    }
                    order.UploadMessage = msg;
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "上传寄存单任务-doUpload发生异常");
                // On an exception the row stays pending, gets one more error and a fixed message,
                // so a later run retries it.
                if (order != null)
                {
                    order.UploadErrors += 1;
                    order.UploadMessage = "上传寄存单发生异常";
                }
            }
            finally
            {
                if (order != null)
                {
                    // Runs on every outcome, so each attempt saves its time, message and counters.
                    // A failed write is only logged.
                    order.UploadTime = DateTimeUtil.GetNowFormat();
                    order.ModifyUser = BusinessConsts.DEFAULT_SYNC_USER;
                    order.ModifyDate = DateTimeUtil.GetNowFormat();
                    try
                    {
                        // The SQLite-style ? parameters are positional and must follow the column
                        // order in the statement, with the id last.
                        await GetDb().ExecuteAsync("UPDATE pos_deposit_order SET uploadStatus=?,uploadMessage=?,uploadTime=?,uploadErrors=?,modifyUser=?,modifyDate=? where id=?",
                            order.UploadStatus, order.UploadMessage, order.UploadTime, order.UploadErrors, order.ModifyUser, order.ModifyDate, order.Id);
                    }
                    catch (Exception ex)
                    {
                        LogUtil.Error("上传寄存单时错误", ex);
                    }
                }
            }
        }
    }
}
