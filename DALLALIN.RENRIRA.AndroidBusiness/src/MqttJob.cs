/*
 * Keeps one MQTT connection, shared by the whole process, for a point-of-sale terminal and turns
 * notification messages into local actions. Execute runs _start when the app is online and tenant,
 * store, POS and worker are all set. _start reuses or builds the static client, connects, and
 * subscribes to one topic each for the POS, the store and the tenant. Incoming payloads are
 * decoded as UTF-8 JSON into MqttData and dispatched one at a time under a static semaphore: price
 * changes start an incremental download, store messages raise an event, and weidian order messages
 * either alert staff or accept orders automatically. Stop unsubscribes the topics recorded by this
 * instance and disconnects.
 */
using System.Text;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Platform;
using MQTTnet;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidBusiness.Tasks;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using VModels = DALLALIN.RENRIRA.AndroidModel.VModels;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    /// <summary>
    /// Mqtt消息Job
    /// </summary>
    public class MqttJob : BaseJob
    {
        /// <summary>
        /// A one-slot semaphore shared by all instances, so OnReceivedMessage handles only one
        /// message at a time. It is released in a finally block, so a failed message cannot block
        /// later ones.
        /// </summary>
        private static SemaphoreSlim _mqttLock = new SemaphoreSlim(1);

        /// <summary>
        /// Shared by every MqttJob instance. It is null before the first connect and again after a
        /// failed attempt disposes it, which makes the next _start build a fresh client.
        /// </summary>
        private static IMqttClient _mqttClient = null;

        /// <summary>
        /// MQTT服务地址与端口，环境变量POS_MQTT_HOST、POS_MQTT_PORT可改写
        /// </summary>
        private static readonly string MqttHost = Environment.GetEnvironmentVariable("POS_MQTT_HOST") ?? "iot.mqtt-broker.example";
        /// <summary>
        /// The port falls back to 1883 when the environment variable is absent.
        /// </summary>
        private static readonly int MqttPort = (Environment.GetEnvironmentVariable("POS_MQTT_PORT") ?? "1883").ToInt(1883);

        /// <summary>
        /// Set while a connect attempt is running so overlapping Execute calls return at once
        /// instead of starting a second attempt. It is cleared in _start's finally.
        /// </summary>
        private static bool _isConnecting = false;
        
        /// <summary>
        /// Topic strings from this instance's last subscribe. Stop reads them to unsubscribe.
        /// </summary>
        private List<string> _topics = new List<string>();

        /// <summary>
        /// Static counter shared by all instances and bumped on every Execute. It only tags the log
        /// lines so consecutive runs can be told apart.
        /// </summary>
        private static int index = 0;

        public override async Task Execute()
        {
            index++;
            try
            {
                if (BusinessConsts.Online)
                {
                    // The connection needs all four values because tenant, store and POS form both
                    // the client id and the topics. If any is missing, the run only logs.
                    if (!string.IsNullOrWhiteSpace(BusinessConsts.TenantId) &&
                        !string.IsNullOrWhiteSpace(BusinessConsts.StoreNo) &&
                        !string.IsNullOrWhiteSpace(BusinessConsts.PosNo) && BusinessConsts.Worker != null)
                    {
                        await _start();
                    }
                
                    LogUtil.Info($"[MqttTask-StartJob-{index}]{DateTime.Now.ToDateTimeString()}");
                    Console.WriteLine($"[MqttTask-StartJob-{index}]{DateTime.Now.ToDateTimeString()}");
                }
                else
                {
                    LogUtil.Info($"[MqttTask-StartJob-{index}]未连网");
                }
            }
            catch(Exception e)
            {
                LogUtil.Error(e, "Mqtt异常");
            }
        }

        /// <summary>
        /// Returns at once when a connect is already running or the client is connected, so calling
        /// it on every job tick is cheap. After a thrown failure the client is disposed and nulled.
        /// After a non-success result code it is kept unconnected for the next tick.
        /// </summary>
        private async Task _start()
        {
            //如果正在连接，直接返回
            if (_isConnecting)
            {
                return;
            }
        
            // Connects when there is no client yet or the existing one has dropped.
            if (_mqttClient == null || (_mqttClient != null && !_mqttClient.IsConnected))
            {
                _isConnecting = true;

                var mqttFactory = new MqttClientFactory();

                //创建mqtt客户端
                if (_mqttClient == null)
                {
                    _mqttClient = mqttFactory.CreateMqttClient();
                    // The handler is attached only when the client is created, so reusing a client
                    // after a failed connect does not add a second handler.
                    _mqttClient.ApplicationMessageReceivedAsync += _mqttClient_ApplicationMessageReceivedAsync; ;
                }

                try
                {
                    // For example, tenant t1, store s01 and POS p2 give renrira-{terminal
                    // type}-{device id}-t1-s01-p2. This id is stable per device and till, so
                    // reconnects present the same identity to the broker.
                    string clientId= $"renrira-{BusinessConsts.CurrentTerminalType}-{AndroidHelper.GetDeviceId()}-{BusinessConsts.TenantId}-{BusinessConsts.StoreNo}-{BusinessConsts.PosNo}";
                    
                    // 连接mqtt服务器
                    var mqttClientOptions = new MqttClientOptionsBuilder()
                        .WithTcpServer(MqttHost, MqttPort)
                        .WithClientId(clientId)
                        .Build();

                    var response = await _mqttClient.ConnectAsync(mqttClientOptions, CancellationToken.None);

                    // A refused connect returns without subscribing. The finally block still
                    // clears _isConnecting, so the next run retries with the same client object.
                    if (response.ResultCode != MqttClientConnectResultCode.Success)
                    {
                        return;
                    }

                    LogUtil.Info("mqtt 连接成功");
                    // The list is cleared before the filter lambdas add to it, so repeated
                    // reconnects do not pile up duplicate topics for Stop.
                    _topics.Clear();
                    // The filter lambdas run as each WithTopicFilter is called, so _topics is
                    // filled by the time Build returns. For tenant t1, store s01 and POS p2 the
                    // filters are notify/ls/t1/s01/p2, notify/ls/t1/s01 and notify/ls/t1. These
                    // are exact topics without wildcards, all at QoS ExactlyOnce.
                    var options = mqttFactory.CreateSubscribeOptionsBuilder()
                        .WithTopicFilter(f =>
                        {
                            //notify/ls/租户/门店编号/pos编号
                            string posTopic = $"notify/ls/{BusinessConsts.TenantId}/{BusinessConsts.StoreNo}/{BusinessConsts.PosNo}";
                            _topics.Add(posTopic);
                            f.WithTopic(posTopic);
                            f.WithQualityOfServiceLevel(MQTTnet.Protocol.MqttQualityOfServiceLevel.ExactlyOnce);
                        })
                        .WithTopicFilter(f =>
                        {
                            //notify/ls/租户/门店编号
                            string storeNoTopic = $"notify/ls/{BusinessConsts.TenantId}/{BusinessConsts.StoreNo}";
                            _topics.Add(storeNoTopic);
                            f.WithTopic(storeNoTopic);
                            f.WithQualityOfServiceLevel(MQTTnet.Protocol.MqttQualityOfServiceLevel.ExactlyOnce);
                        })
                        .WithTopicFilter(f =>
                        {
                            //notify/ls/租户
                            string storeNoTopic = $"notify/ls/{BusinessConsts.TenantId}";
                            _topics.Add(storeNoTopic);
                            f.WithTopic(storeNoTopic);
                            f.WithQualityOfServiceLevel(MQTTnet.Protocol.MqttQualityOfServiceLevel.ExactlyOnce);
                        })
                        .Build();

                    await _mqttClient.SubscribeAsync(options, CancellationToken.None);
                    LogUtil.Info("mqtt 订阅成功");
                }
                catch (Exception ex)
                {
                    // Any failure in connect or subscribe ends up here. The client is torn down so
                    // the next run starts from a new one.
                    LogUtil.Error("连接mqtt失败！", ex);
                    Console.WriteLine($"连接mqtt失败！{ex}");
                    try
                    {
                        if (_mqttClient != null)
                        {
                            if (_mqttClient.IsConnected)
                            {
                                await _mqttClient.DisconnectAsync();
                            }

                            // Dispose and null happen even when the client was never connected,
                            // which makes the next _start create a new client and attach the
                            // handler again.
                            _mqttClient.Dispose();
                            _mqttClient = null;
                        }
                    }
                    catch (Exception ex1)
                    {
                        // Cleanup errors are caught separately so they cannot escape before the
                        // finally resets _isConnecting.
                        LogUtil.Error("回收mqtt失败！", ex1);
                        Console.WriteLine($"回收mqtt失败！{ex1}");
                    }
                }
                finally
                {
                    _isConnecting = false;
                }
            }
        }

        /// <summary>
        /// 消息接收事件
        /// </summary>
        /// <param name="e">消息</param>
        /// <returns></returns>
        private Task _mqttClient_ApplicationMessageReceivedAsync(MqttApplicationMessageReceivedEventArgs e)
        {
            // Processing is moved to the thread pool. The returned task completes only when
            // OnReceivedMessage finishes, including any wait on the semaphore.
            return Task.Run(async () =>
            {
                string topic = e.ApplicationMessage.ResponseTopic;
                // The payload is expected to be UTF-8 text holding a JSON MqttData object.
                string body = Encoding.UTF8.GetString(e.ApplicationMessage.Payload);
                Console.WriteLine("接收Mqtt消息，topic:" + topic + "，body:" + body);
                await OnReceivedMessage(topic, body);
            });
        }

        /// <summary>
        /// 处理消息数据
        /// </summary>
        /// <param name="topic"></param>
        /// <param name="body"></param>
        private async Task OnReceivedMessage(string topic, string body)
        {
            // Empty bodies return before the semaphore is taken, so they never wait behind other
            // messages.
            if (body.IsNullOrEmpty())
                return;

            // The lock is held through the whole dispatch, including the network calls of
            // auto-accept, so a slow order makes later messages wait.
            await _mqttLock.WaitAsync();

            try
            {
                var msg = Newtonsoft.Json.JsonConvert.DeserializeObject<MqttData>(body);
                // Messages that fail to deserialize, or whose Type does not parse into
                // MqttNotifyTypeEnum, are dropped silently. Deserialization errors go to the catch
                // below.
                if (msg != null && Enum.TryParse<MqttNotifyTypeEnum>(msg.Type, out var type))
                {
                    switch (type)
                    {
                        case MqttNotifyTypeEnum.更新价格:
                            //有价格方案信息变化
                            DownloadDataBusiness dataBusiness = new DownloadDataBusiness();
                            await dataBusiness.StartDownloadForIncrement(msg);
                            break;
                        case MqttNotifyTypeEnum.门店消息:
                            await SendNotifyMsg(msg);
                            break;
                        case MqttNotifyTypeEnum.微店订单:
                            // Only SubType "1" (new order) and "11" (return request) are acted on.
                            // Any other subtype falls through without effect.
                            switch (msg.SubType)
                            {
                                case "1":
                                    //新订单，做来单处理
                                    await WeidianOrderAccept(msg);
                                    break;
                                case "11":
                                    //退货申请
                                    WeidianOrderReturn(msg);
                                    break;
                            }
                            break;
                        default:
                            // Returning inside try still runs the finally, so the semaphore is
                            // released.
                            return;
                    }
                }
            }
            catch (Exception e)
            {
                // Errors from JSON parsing, date parsing or order handling are logged as warnings,
                // and the message is dropped.
                LogUtil.Warn($"Mqtt消处处理异常，异常信息：{e}");
            }
            finally
            {
                _mqttLock.Release();
            }
        }

        /// <summary>
        /// The store:notify event is raised only when Data is non-empty. The message text itself is
        /// not passed along with the event.
        /// </summary>
        private static async Task SendNotifyMsg(MqttData msg)
        {
            string systemMsg = msg.Data;
            try
            {
                if (!string.IsNullOrEmpty(systemMsg))
                {
                    await EventsManager.MsgEvent.Send("store:notify", null, null);
                    LogUtil.Info("发送门店消息通知成功");
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "门店消息通知异常");
            }

            await Task.CompletedTask;
        }

        /// <summary>
        /// A message older than 10 minutes, by the minute difference DateTimeUtil reports between
        /// now and SendDate, is dropped. If SendDate cannot be parsed, DateTime.Parse throws and
        /// OnReceivedMessage logs the error. Data must be a JSON array of string dictionaries, each
        /// with "status" and "id" keys.
        /// </summary>
        private static async Task WeidianOrderAccept(MqttData msg)
        {
            //判断时效性
            if (DateTimeUtil.TotalMinutesDiff(DateTime.Now, DateTime.Parse(msg.SendDate)) > 10)
            {
                LogUtil.Info($"收到15分钟前发送的微店订单消息，放弃处理。消息内容:{Newtonsoft.Json.JsonConvert.SerializeObject(msg)}");
                return;
            }

            //订单内容
            if (string.IsNullOrEmpty(msg.Data))
            {
                LogUtil.Info($"收到内容为空的微店订单消息，放弃处理。消息内容:{Newtonsoft.Json.JsonConvert.SerializeObject(msg)}");
                return;
            }

            var dataList = JsonUtils.Deserialize<List<Dictionary<string, string>>>(msg.Data);
            if (dataList.Count > 0)
            {
                //是否配置自动接单
                if (!BusinessDataCache.Cache.GlobalConfigBoolValue("weidian_confirm_auto"))
                {
                    LogUtil.Info("微店新订单播放语音...");

                    // The sound task is started without awaiting, so the notice below is not
                    // delayed by audio playback.
                    Task.Factory.StartNew(async () =>
                    {
                        if (DeviceInfo.Platform == DevicePlatform.Android)
                        {
                            await Utils.VoicePlayerUtils.PlayWaimaiSound(WaimaiSoundEnum.收到新订单单笔);
                        }
                    });
                    EventsManager.MsgEvent.Send("msgNotify", new VModels.MsgNotifyVModel
                    {
                        NotifyType = VModels.MsgNotifyType.Info,
                        Data = $"有新的微店订单，请处理！"
                    });
                }
                else
                {
                    LogUtil.Info("微店订单自动接单...");
                    // Starts at the number of items and drops by one for each order the server
                    // accepts. It is only logged; for example, 3 items with 1 accepted logs 2.
                    int handOrderCount = dataList.Count;
                    foreach (var item in dataList)
                    {
                        TakeoutOrderStatus status = TakeoutOrderStatus.NeedHandle;
                        // If parsing fails, TryParse sets status to the enum's default value
                        // rather than the NeedHandle assigned above. A missing "status" or "id"
                        // key throws and aborts the remaining items.
                        Enum.TryParse(item["status"], out status);

                        if (status == TakeoutOrderStatus.NeedHandle)
                        {
                            var orderId = item["id"];
                            if (!string.IsNullOrEmpty(orderId))
                            {
                                string tips = ">>>>>>>>>>>>>>>>> 微店订单 自动接单 ";

                                //查询微店订单
                                TakeoutApi takeoutApi = new TakeoutApi();
                                // The order is fetched again from the server because the message
                                // may be stale. An order another POS already accepted is skipped.
                                var resData = await takeoutApi.TakeoutOrder(orderId);

                                if (resData.ListData.Count > 0)
                                {
                                    //微店订单
                                    VModels.Api.TakeoutOrder order = resData.ListData[0];
                                    if (order.OrderStatus != TakeoutOrderStatus.NeedHandle)
                                    {
                                        LogUtil.Error("微店订单[" + order.TradeNo + "]在其他POS已接单,无需重复处理");
                                        continue;
                                    }

                                    //检查本地订单是否已存在
                                    var locaOrder = await OrderBusiness.Instance.GetOrderByTradeNo(order.TradeNo);
                                    if (locaOrder.Count > 0)
                                    {
                                        LogUtil.Info("微店订单[" + order.TradeNo + "]在本地已存在");
                                        continue;
                                    }

                                    //调接单接口
                                    var arrRes = await takeoutApi.TakeoutOrderReceive(orderId);
                                    // The receive API signals success with status "1". Any other
                                    // value logs its "message" field and moves on to the next
                                    // item.
                                    if (arrRes["status"].ToString().Equals("1"))
                                    {
                                        handOrderCount -= 1;
                                        LogUtil.Info(tips + " 成功  查询微店订单  准备入库");

                                        //订单入库
                                        var res = await TakeoutOrderBusiness.ConvertToOrder(order);

                                        if (res.Item1)
                                        {
                                            //取出入库的单据信息
                                            OrderObject orderObject = res.Item3;
                                            LogUtil.Info(tips + " 成功  订单入库");

                                            //微店来单处理
                                            TakeoutOrderBusiness takeoutOrderBusiness = new TakeoutOrderBusiness();
                                            var takeoutRes = await takeoutOrderBusiness.TakeoutOrderFinished(orderObject, order);

                                            if (takeoutRes.Item1)
                                            {
                                                LogUtil.Info(tips + " 成功  刷新数据和角标 handOrderCount:" + handOrderCount);

                                                EventsManager.MsgEvent.Send("msgNotify", new VModels.MsgNotifyVModel
                                                {
                                                    NotifyType = VModels.MsgNotifyType.Success,
                                                    Data = $"微店订单[" + order.TradeNo + "]已自动接单"
                                                });
                                                LogUtil.Error(tips + "成功 tradeNo:" + orderObject.TradeNo);
                                            }
                                            else
                                            {
                                                LogUtil.Error(tips + "异常 tradeNo:" + orderObject.TradeNo + "  异常原因: " + takeoutRes.Item2);
                                            }
                                        }
                                        else
                                        {
                                            LogUtil.Error(tips + "异常 订单入库失败 orderId:" + orderId + "  异常原因: " + res.Item2);
                                        }
                                    }
                                    else
                                    {
                                        LogUtil.Error(tips + "异常 orderId:" + orderId + "  异常原因: " + arrRes["message"]);
                                    }
                                }

                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Applies the same age and empty-Data checks as WeidianOrderAccept, then raises an
        /// Error-type notice. It runs synchronously inside the semaphore.
        /// </summary>
        private static void WeidianOrderReturn(MqttData msg)
        {
            //判断时效性
            if (DateTimeUtil.TotalMinutesDiff(DateTime.Now, DateTime.Parse(msg.SendDate)) > 10)
            {
                LogUtil.Info($"收到15分钟前发送的微店订单消息，放弃处理。消息内容:{Newtonsoft.Json.JsonConvert.SerializeObject(msg)}");
                return;
            }

            //订单内容
            if (string.IsNullOrEmpty(msg.Data))
            {
                LogUtil.Info($"收到内容为空的微店订单消息，放弃处理。消息内容:{Newtonsoft.Json.JsonConvert.SerializeObject(msg)}");
                return;
            }
            
            var dataList = JsonUtils.Deserialize<List<Dictionary<string, string>>>(msg.Data);
            
            //显示提示
            EventsManager.MsgEvent.Send("msgNotify", new VModels.MsgNotifyVModel
            {
                NotifyType = VModels.MsgNotifyType.Error,
                Data = $"有新的退货申请，请处理！"
            });
        }

        /// <summary>
        /// Unsubscribe and disconnect are started but not awaited, so base.Stop runs before they
        /// finish. Only topics recorded in this instance's _topics are unsubscribed.
        /// </summary>
        public override void Stop()
        {
            if (_mqttClient != null && _mqttClient.IsConnected)
            {
                foreach (var topic in _topics)
                {
                    _mqttClient.UnsubscribeAsync(topic);
                }
                _mqttClient.DisconnectAsync();    
            }
            base.Stop();
        }
    }
    
}
