/*
 * Runs the POS background work on two endless loops launched by Start. InitTask registers eight
 * jobs with intervals in seconds. One loop walks that list every two seconds and calls
 * BaseJob.Run, which decides whether each job is due. The other loop polls the printer queue every
 * 100 ms for price-tag and barcode label requests, then pushes guest-display data when that
 * setting is on. Stop calls each job's Stop and lets the job loop end after its current pass; the
 * printer loop has no exit condition.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Define;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer;
using DALLALIN.RENRIRA.AndroidBusiness.Utils;
using DALLALIN.RENRIRA.AndroidModel;
using System.Text;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using TicketForPricePrintItem = DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.TicketSetting.TicketForPricePrintItem;
using GuestShowUtils = DALLALIN.RENRIRA.AndroidBusiness.GuestShowUtils;

namespace DALLALIN.RENRIRA.AndroidBusiness.Tasks
{
    public class JobManager
    {
        /// <summary>
        /// Static list read by the job loop and by GetJob; only InitTask adds to it, through
        /// AddJob.
        /// </summary>
        private static List<BaseJob> _jobs = new List<BaseJob>();
        /// <summary>
        /// Set only after both loops are launched; later Start calls return at once.
        /// </summary>
        private static bool _isStart = false;
        private static bool _isStop = false;
        private static bool IsStartedTimerTask = false;
        private static bool IsStartTask = false;
        /// <summary>
        /// 初始化任务清单
        /// </summary>
        private static void InitTask()
        {
            // Clearing first means a re-run of InitTask never leaves duplicate jobs.
            _jobs.Clear();
            // Registration order is the run order in each pass. Intervals are seconds, e.g. 5 for
            // order upload and 1800 (half an hour) for the POS status check.
            AddJob(new MqttJob(), 60);
            AddJob(new NetworkJob(), 20);
            AddJob(new OrderUploadJob(), 5);
            AddJob(new DepositOrderUpload(), 25);
            AddJob(new LowerLevelUploadJob(), 300);
            AddJob(new CheckPosStatusJob(), 1800);
            AddJob(new NormalJob(), 60);
            AddJob(new OperationLogUploadJob(), 300);
        }

        public static void Start()
        {
            if (_isStart)
            {
                return;
            }
            InitTask();
            // StartTask and StartTimerTask each keep their own started flag, so neither loop is
            // launched twice.
            StartTask();
            StartTimerTask();
            _isStart = true;
        }

        /// <summary>
        /// 启动计时器任务
        /// </summary>
        private static void StartTimerTask()
        {
            if (IsStartedTimerTask)
            {
                return;
            }

            if (IsStartedTimerTask)
            {
                return;
            }
            IsStartedTimerTask = true;
            // Fire-and-forget background loop. Each stage has its own try/catch, so a failure in
            // printing or guest display never ends the loop.
            _ = Task.Run(async () =>
              {
                  while (true)
                  {
                      try
                      {
                          var tuple = PrinterQueue.Instance.Dequeue();
                          // Only price-tag and barcode requests are handled; a null entry or any
                          // other ticket type falls through to the guest-display step.
                          if (tuple != null && tuple.Item1 is PrintTicketEnum.标价牌 or PrintTicketEnum.商品条码)
                          {
                              #region 如果是标价牌
                              if (tuple.Item1 == PrintTicketEnum.标价牌)
                              {
                                  // Item2 must be the price-tag tuple. Any other payload throws
                                  // InvalidCastException, which the outer catch logs.
                                  Tuple<TicketForPricePrintItem.PriceTicketPrinterObject, List<PrintContent>> data = (Tuple<TicketForPricePrintItem.PriceTicketPrinterObject, List<PrintContent>>)tuple.Item2;
                                  if (data != null)
                                  {
                                      List<byte[]> datalist = new List<byte[]>();
                                      foreach (var item in data.Item2)
                                      {
                                          var itemText = item.Content;
                                          // Each content line becomes one byte array encoded as
                                          // GBK, and the list goes to the printer as is.
                                          var byteArr = Encoding.GetEncoding("GBK").GetBytes(itemText.ToString());
                                          datalist.Add(byteArr);
                                      }
                                      IPrinter printer = null;
                                      // The port type picks the printer and the Data keys it
                                      // needs: "ip" for network, "device" for USB, serial and
                                      // Bluetooth, plus "baud" for serial. Any other port type
                                      // leaves printer null, and nothing is printed.
                                      if (data.Item1.PortType == PortType.网口)
                                      {
                                          printer = PrinterFactory.GetNetPrinter(data.Item1.Data["ip"]);
                                      }
                                      else if (data.Item1.PortType == PortType.USB)
                                      {
                                          printer = PrinterFactory.GetUsbPrinter(data.Item1.Data["device"]);
                                      }
                                      else if (data.Item1.PortType == PortType.串口)
                                      {
                                          printer = PrinterFactory.GetSerialPrinter(data.Item1.Data["device"], data.Item1.Data["baud"].ToInt());
                                      }
                                      else if (data.Item1.PortType == PortType.蓝牙)
                                      {
                                          printer = PrinterFactory.GetBluetoothPrinter(data.Item1.Data["device"]);
                                      }
                                      if (printer != null)
                                      {
                                          await printer.Print(datalist);
                                          // A one-second pause after each print before the loop
                                          // takes the next request.
                                          await Task.Delay(1000);
                                      }
                                  }
                              }
                              #endregion

                              #region 如果是商品条码小票
                              if (tuple.Item1 == PrintTicketEnum.商品条码)
                              {
                                  // Item2 must be the OrderItem whose package label is printed.
                                  await PrintHelper.PrintOrderItemPackageLabel(tuple.Item1, (OrderItem)tuple.Item2);
                                  await Task.Delay(1000);
                              }//打印条码
                              #endregion
                          }
                      }
                      catch (Exception e)
                      {
                          LogUtil.Error(e, "打印队列错误");
                      }
                      try
                      {
                          //客显功能，只有开启状态才传输数据
                          if (BusinessDataCache.Cache != null && BusinessDataCache.Cache.GlobalConfigBoolValue(GlobalConfigConstants.GUESTSHOW_ENABLE, false))
                          {
                              // Runs on every pass of the loop, printed or not, so display updates
                              // come roughly every 100 ms when the queue is idle.
                              GuestShowUtils.Instance.BeginDisplayData();
                          }
                      }
                      catch (Exception e)
                      {
                          LogUtil.Error(e, "客显显示异常");
                      }
                      // Limits polling to about ten passes a second; each print adds its own
                      // one-second wait.
                      await Task.Delay(100);
                  }

              });
        }

        /// <summary>
        /// 启动简易任务队列
        /// </summary>
        private static void StartTask()
        {
            if (IsStartTask)
            {
                return;
            }
            IsStartTask = true;
            _ = Task.Run(async () =>
              {
                  while (true)
                  {
                      // Jobs run one after another, each awaited, so a slow job delays the rest of
                      // the pass. An exception from one job is logged and the next job still runs.
                      foreach (var job in _jobs)
                      {
                          try
                          {
                              await job.Run();
                          }
                          catch (Exception ex)
                          {
                              LogUtil.Error("执行job错误", ex);
                          }
                      }
                      // Checked only after a full pass, so Stop takes effect once the current pass
                      // ends, without the two-second wait.
                      if (_isStop)
                      {
                          break;
                      }
                      await Task.Delay(2000);
                  }
              });
        }

        public static void Stop()
        {
            // The null-conditional call skips null entries in the list.
            _jobs.ForEach(job =>
            {
                job?.Stop();
            });
            _isStop = true;
        }

        /// <summary>
        /// The interval goes into Ticket, which BaseJob compares with elapsed seconds. The cast
        /// throws if the job is not a BaseJob.
        /// </summary>
        private static void AddJob(IJob job, int interval)
        {
            job.Ticket = interval;
            _jobs.Add((BaseJob)job);
        }

        /// <summary>
        /// 获取Job实例
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static BaseJob GetJob(Type type)
        {
            if (type == null)
            {
                return null;
            }
            // Matches on full type name and returns the first registered instance, or null if
            // none. The caller gets the very object the loop runs, so state such as LastRunTime is
            // shared with it.
            return _jobs.Find(t => t.GetType().FullName == type.FullName);
        }
    }
}
