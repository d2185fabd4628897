/*
 * Uploads locally stored shift-handover tickets to the server; JobManager runs it every 300
 * seconds. Execute goes ahead only when online, with a worker logged in, no other run in progress
 * and the UploadData4ShiftOverTicket flag set. It then uploads up to five tickets with
 * UploadStatus 0, fewest errors first. For each ticket, DoUploadShiftOver loads its payment rows
 * and first cash row, and BuildUploadTicket turns them into an anonymous payload of dictionaries.
 * The server reply sets status, error count, server id, code and message before the ticket is
 * saved back. The flag is cleared when no pending ticket remains.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using Newtonsoft.Json;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;

namespace DALLALIN.RENRIRA.AndroidBusiness.Tasks
{
    /// <summary>
    /// 交班等低频上传任务
    /// </summary>
    public class LowerLevelUploadJob : BaseJob
    {
        /// <summary>
        /// Static, so every instance shares it. It is checked before the try block, so the finally
        /// that clears it runs only for a call that set it.
        /// </summary>
        private static bool _isRunning;

        public override async Task Execute()
        {
            //先判断是否在线
            if (!BusinessConsts.Online)
            {
                LogUtil.Debug("脱机状态，忽略本次订单上传任务");
                return;
            }
            if (BusinessConsts.Worker == null)
            {
                LogUtil.Debug("未登录，忽略本次上传任务");
                return;
            }
            if (_isRunning)
            {
                LogUtil.Debug($"上传中，请稍后");
                return;
            }
            try
            {
                _isRunning = true;
                // While the flag is down, each run only logs and skips the database query.
                if (BusinessConsts.UploadData4ShiftOverTicket)
                {
                    // At most five tickets per run; the rest wait for later runs.
                    await UploadShiftOverTicket(5);
                }
                else
                {
                    LogUtil.Info("没有未上传的交班数据");
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "低频率上传任务执行异常");
            }
            finally
            {
                _isRunning = false;
            }
        }

        /// <summary>
        /// 上传交班单
        /// </summary>
        /// <param name="limit"></param>
        private async Task UploadShiftOverTicket(int limit)
        {
            LogUtil.Info("执行上传交班单");
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                // Every pending ticket is loaded, then sorted and cut in memory. With 12 pending
                // tickets, the five with the lowest UploadErrors are sent.
                var tickets = await Query<ShiftOverTicket>(it => it.UploadStatus == 0);
                tickets = tickets.OrderBy(x => x.UploadErrors).Take(limit).ToList();
                if (tickets != null && tickets.Count > 0)
                {
                    foreach (var ticket in tickets)
                    {
                        await DoUploadShiftOver(ticket);
                        // A 10 ms pause between consecutive uploads.
                        await Task.Delay(10);
                    }
                }
                else
                {
                    // Clearing the flag makes later runs skip the query until something raises it
                    // again.
                    BusinessConsts.UploadData4ShiftOverTicket = false;
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "上传交班单任务发生异常");
            }
            finally
            {
                sw.Stop();
                // Elapsed time is logged even when the query or an upload throws.
                LogUtil.Info($"执行交班单上传耗时<{sw.ElapsedMilliseconds}>"); 
            }
        }

        /// <summary>
        /// 交班单上传
        /// </summary>
        /// <param name="ticket"></param>
        /// <returns></returns>
        public async Task DoUploadShiftOver(ShiftOverTicket ticket)
        {
            try
            {
                if (ticket != null)
                {
                    LogUtil.Info($"开始上传交班单<{ticket.Id}>");
                    ShiftOverTicketCash cash = null;
                    var payList = await Query<ShiftOverTicketPay>(o => o.TicketId==ticket.Id);
                    // Only the first cash row is used; with none, cash stays null and the payload
                    // gets an empty cashDist.
                    cash = (await Query<ShiftOverTicketCash>(o => o.TicketId==ticket.Id))?.FirstOrDefault();
                    Console.WriteLine("交班支付数据：" + Newtonsoft.Json.JsonConvert.SerializeObject(payList));

                    var builds = BuildUploadTicket(ticket, payList, cash);
                    // When building fails, no request is sent and the counters stay unchanged. The
                    // finally block still stamps the times and saves the ticket.
                    if (builds.Item1)
                    {
                        var response = await new CommonApi().UploadShiftTicket(builds.Item2);

                        LogUtil.Info($"上传交班单<{ticket.Id}>返回结果：{JsonUtils.Serialize(response)}");
                        var status = response.Status;
                        var msg = response.Msg;


                        // Here "0" means success and "1" or "2" count as errors. Any other code
                        // changes neither field, and the ticket stays pending for later runs.
                        switch (status)
                        {
                            case "0":
                                ticket.UploadStatus = 1;
                                break;
                            case "1":
                                ticket.UploadErrors += 1;
                                break;
                            case "2":
                                ticket.UploadErrors += 1;
                                break;
                            default:
                                break;
                        }
                        // ServerId, code and message are overwritten from every response, failed
                        // ones included.
                        ticket.ServerId = response.ServerId;
                        ticket.UploadCode = status;
                        ticket.UploadMessage = msg;
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "上传交班单任务-DoUploadShiftOver发生异常");
                // "-1" records that the attempt ended in an exception rather than a server reply.
                if (ticket != null)
                {
                    ticket.UploadErrors += 1;
                    ticket.UploadCode = "-1";
                    ticket.UploadMessage = "上传订单发生异常";
                }
            }
            finally
            {
                if (ticket != null)
                {
                    ticket.UploadTime = DateTimeUtil.GetNowFormat();
                    // The modifying user is the logged-in worker's name, which Execute checked is
                    // present before uploading.
                    ticket.ModifyUser = BusinessConsts.Worker.Name;
                    ticket.ModifyDate = DateTimeUtil.GetNowFormat();
                    // Runs in finally, so every attempt saves its outcome and a failed ticket
                    // keeps its raised error count.
                    await Update(ticket);
                }
            }
        }

        /// <summary>
        /// 构造上传的数据
        /// </summary>
        /// <param name="ticket"></param>
        /// <param name="payList"></param>
        /// <param name="cash"></param>
        /// <returns></returns>
        private static Tuple<bool, object> BuildUploadTicket(ShiftOverTicket ticket, List<ShiftOverTicketPay> payList, ShiftOverTicketCash cash)
        {
            Tuple<bool, object> result;
            try
            {
                // Each payment row becomes a dictionary with camelCase keys; with no payments the
                // list is sent empty.
                List<Dictionary<string, object>> payDistList = new List<Dictionary<string, object>>();
                if (payList != null && payList.Count > 0)
                {
                    foreach (ShiftOverTicketPay pay in payList)
                    {
                        Dictionary<string, object> payDist = new Dictionary<string, object>();
                        payDist["id"] = pay.Id;
                        payDist["businessType"] = pay.BusinessType;
                        payDist["payModeNo"] = pay.PayModeNo;
                        payDist["payModeName"] = pay.PayModeName;
                        payDist["quantity"] = pay.Quantity;
                        payDist["amount"] = pay.Amount;
                        payDistList.Add(payDist);
                    }
                }
                // Stays empty when the ticket has no cash row.
                Dictionary<string, object> cashDist = new Dictionary<string, object>();
                if (cash != null)
                {
                    cashDist["id"] = cash.Id;
                    cashDist["consumeCash"] = cash.ConsumeCash;
                    cashDist["consumeCashRefund"] = cash.ConsumeCashRefund;
                    cashDist["cardRechargeCash"] = cash.CardRechargeCash;
                    cashDist["cardCashRefund"] = cash.CardCashRefund;
                    cashDist["noTransCashIn"] = cash.NoTransCashIn;
                    cashDist["noTransCashOut"] = cash.NoTransCashOut;
                    cashDist["timesCashRecharge"] = cash.TimesCashRecharge;
                    cashDist["plusCashRecharge"] = cash.PlusCashRecharge;
                    cashDist["giftCardSaleCash"] = cash.GiftCardSaleCash;
                    cashDist["imprest"] = cash.Imprest;
                    cashDist["totalCash"] = cash.TotalCash;
                    cashDist["smallChangeAmount"] = cash.SmallChangeAmount;
                }
                // payDistList and cashDist take their member names from the variable names; every
                // other member copies a ticket field under a camelCase name.
                var data = new
                    {
                        id = ticket.Id,
                        no = ticket.No,
                        storeNo = ticket.StoreNo,
                        workNo = ticket.WorkNo,
                        shiftId = ticket.ShiftId,
                        shiftNo = ticket.ShiftNo,
                        shiftName = ticket.ShiftName,
                        datetimeBegin = ticket.DatetimeBegin,
                        firstDealTime = ticket.FirstDealTime,
                        endDealTime = ticket.EndDealTime,
                        datetimeShift = ticket.DatetimeShift,
                        acceptWorkerNo = ticket.AcceptWorkerNo,
                        posNo = ticket.PosNo,
                        memo = ticket.Memo,
                        shiftAmount = ticket.ShiftAmount,
                        imprest = ticket.Imprest,
                        deviceName = ticket.DeviceName,
                        deviceMac = ticket.DeviceMac,
                        deviceIp = ticket.DeviceIp,
                        payDistList,
                        cashDist,
                        shiftBlindFlag = ticket.ShiftBlindFlag,
                        handsMoney = ticket.HandsMoney,
                        diffMoney = ticket.DiffMoney
                    };
                result= new Tuple<bool, object>(true, data);
            }
            catch (Exception ex)
            {
                // On failure Item1 is false and Item2 holds the error text instead of a payload.
                result = new Tuple<bool, object>(false, "组装交班上传信息异常");
                LogUtil.Error(ex, "组装交班上传信息异常");
            }
            return result;
        }
    }
}
