/*
 * Drives a serial customer display: a shared instance is built from global configuration, display
 * requests are queued, and each BeginDisplayData call sends one queued item to the port.
 * DisplayData(type, data) only filters a request and adds it to a static queue. The three-argument
 * overload opens the port and writes a form-feed character, then the light command for the display
 * type, then the value wrapped in configured prefix and suffix bytes. The static flags enableKx
 * and isTest and the static param config are shared by every instance, so GetTempInstance and
 * RefreshInstance change how all instances behave.
 */
using NLog;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    public class GuestShowUtils
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        private static GuestShowUtils _instance;
        /// <summary>
        /// 判断是否启用客显
        /// </summary>
        private static bool enableKx = false;

        /// <summary>
        /// 客显配置
        /// </summary>
        private static GuestShowItem param;
        private static bool isTest;
        /// <summary>
        /// While the display is disabled, each read builds a fresh instance with no config; that
        /// instance's DisplayData and BeginDisplayData return at once because enableKx is false.
        /// </summary>
        public static GuestShowUtils Instance
        {
            get
            {
                if (_instance == null)
                {
                    RefreshInstance();
                }
                if (!enableKx)
                {
                    enableKx = false;
                    _instance = new GuestShowUtils();
                }
                return _instance;
            }
      
        }
        private static object _lock = new object();
        /// <summary>
        /// Builds an instance from explicit settings for testing. It sets the static enableKx and
        /// isTest flags, so the shared instance also sends and skips the Total check until
        /// RefreshInstance resets them.
        /// </summary>
        public static GuestShowUtils GetTempInstance(string _spPortName, int _spBaudRate, string _spStopBits, int _spDataBits, GuestShowItem config)
        {
            try
            {
                var instance = new GuestShowUtils(_spPortName, _spBaudRate, _spStopBits, _spDataBits, config);
                enableKx = true;
                isTest = true;
                return instance;
            }
            catch (Exception e)
            {
                logger.Error(e, "初始化客显异常");
                throw;
            }
        }

        /// <summary>
        /// Resets the shared state, then rebuilds the instance only when guestshowEnable is true
        /// and guestshowParameter deserializes to a non-null GuestShowItem. An exception while
        /// reading or deserializing the configuration is logged and leaves enableKx false.
        /// </summary>
        public static void RefreshInstance()
        {
            try
            {
                isTest = false;
                enableKx = false;
                _instance = null;
                var enabled = BusinessDataCache.Cache.GlobalConfigBoolValue("guestshowEnable", false);
                if (enabled)
                {
                    var value = BusinessDataCache.Cache.GlobalConfigStringValue("guestshowParameter");
                    if (!string.IsNullOrEmpty(value))
                    {
                        // The static param is not cleared by the reset above, so when the display
                        // is later disabled, the three-argument DisplayData can still fall back to
                        // an earlier config.
                        param = JsonUtils.Deserialize<GuestShowItem>(value);
                        if (param != null)
                        {
                            _instance = new GuestShowUtils(param.Port, param.Parameter.Baud, param.Parameter.StopNum.ToString(), param.Parameter.DataNum, param);
                            enableKx = true;
                        }
                    }
                }
                logger.Info(enableKx ? "启用客显" : "不启用客显");
            }
            catch (Exception e)
            {
                logger.Error(e, "初始化客显异常");
            }

        }
        private GuestShowUtils()
        {
        }

        public int AmountDisplayType
        {
            get
            {
                // Without a config, the display type defaults to 1.
                if (_config != null)
                {
                    return _config.DisplayType;
                }
                return 1;
            }
        }

        public string spPortName;
        private int spBaudRate;
        private int spDataBits;
        /// <summary>
        /// Static, so all instances share one queue: DisplayData(type, data) adds items and
        /// BeginDisplayData removes one item per call.
        /// </summary>
        private static ConcurrentQueue<Tuple<CustomerDisplayType, string>> displayDataQueue = new ConcurrentQueue<Tuple<CustomerDisplayType, string>>();

        /// <param name="_spPortName">串口号</param>
        /// <param name="_spBaudRate">波特率</param>
        /// <param name="_spStopBits">停止位</param>
        /// <param name="_spDataBits">数据位</param>
        /// <param name="config">客显配置</param>
        public GuestShowUtils(string _spPortName, int _spBaudRate, string _spStopBits, int _spDataBits, GuestShowItem config)
        {
            this.spBaudRate = _spBaudRate;
            this.spDataBits = _spDataBits;
            this.spPortName = _spPortName;
            this._config = config;
            // The first config passed to any constructor becomes the shared fallback param; later
            // constructors do not replace it.
            if (param == null)
            {
                param = config;
            }
        }

        private GuestShowItem _config;
        public async Task DisplayData(CustomerDisplayType displayType, string data)
        {
            try
            {
                if (!enableKx)
                {
                    return;
                }
                // Test instances skip the order check, so the real Total value is shown.
                if (!isTest)
                {
                    //判断是否能发送合计值
                    if (displayType == CustomerDisplayType.Total)
                    {
                        // When the current order may not show its total, the display receives 0.00
                        // instead.
                        if (!await OrderBusiness.Instance.CanSendTotalAmountToGuestShow())
                        {
                            System.Console.WriteLine($"【客显-修改数据】显示类型：{displayType}，显示数据：{data}->0.00");
                            //需要发送0.00
                            data = "0.00";
                        }
                    }
                }
                System.Console.WriteLine($"【客显-接收数据】显示类型：{displayType}，显示数据：{data}");
                displayDataQueue.Enqueue(new Tuple<CustomerDisplayType, string>(displayType, data));
            }
            catch (Exception e)
            {
                logger.Error(e, "客显异常");
            }
        }

        /// <summary>
        /// Sends synchronously using the config argument, or the shared param when it is null.
        /// Returns false on any error.
        /// </summary>
        public bool DisplayData(CustomerDisplayType displayType, string data, GuestShowItem config)
        {
            var result = true;
            // The local param shadows the static field. If both config and the static param are
            // null, the property access below throws and the catch returns false.
            var param = config ?? GuestShowUtils.param;
            try
            {
                var kx = new SerialPort(param.Port, param.Parameter.Baud, false, null);
                //先进入右上部
                kx.Write('\f'.ToString());
                string cmd = string.Empty;
                // Display types without a case keep an empty cmd, which ParseEscPosCommand turns
                // into an empty write.
                switch (displayType)
                {
                    case CustomerDisplayType.Clear:
                        cmd =param.Parameter.OffLightCmd;
                        break;
                    case CustomerDisplayType.Price:
                        cmd =param.Parameter.PriceLightCmd;
                        break;
                    case CustomerDisplayType.Recive:
                        cmd =param.Parameter.PaidLightCmd;
                        break;
                    case CustomerDisplayType.Total:
                        cmd =param.Parameter.TotalLightCmd;
                        break;
                    case CustomerDisplayType.Change:
                        cmd =param.Parameter.ChangeLightCmd;
                        break;
                }
                kx.Write(ParseEscPosCommand(cmd));
                
                // The value is sent only when data is non-empty and R1DisplayCmd is set, and the
                // command must split on ",d," into exactly two parts. For example, "1,2,d,3" puts
                // prefix bytes 1 and 2 before the data and suffix byte 3 after it; any other split
                // sends no value.
                if (!string.IsNullOrEmpty(data) && !string.IsNullOrEmpty(param.Parameter.R1DisplayCmd))
                {
                    var valuecmds = param.Parameter.R1DisplayCmd.Split(",d,", StringSplitOptions.RemoveEmptyEntries);
                    
                    if (valuecmds.Count() == 2)
                    {
                        var value = ParseEscPosCommand(valuecmds[0]) + data + ParseEscPosCommand(valuecmds[1]);
                        kx.Write(value);
                    }
                }
                kx?.Close();
            }
            catch (Exception e)
            {
                result = false;
                logger.Error(e, "客显显示异常");
            }
            return result;
        }
        /// <summary>
        /// Turns a comma-separated list of decimal byte values into a string and skips blank
        /// entries; a non-numeric entry or one above 255 makes Convert.ToByte throw. The bytes are
        /// decoded as UTF-8, so values below 128 map one-to-one to characters.
        /// </summary>
        private string ParseEscPosCommand(string command)
        {
            if (string.IsNullOrEmpty(command))
                return string.Empty;

            string[] strArray = command.Split(',');
            List<byte> byteList = new List<byte>();
            for (int index = 0; index < strArray.Length; ++index)
            {
                string s = strArray[index];
                if (s != null && !string.IsNullOrEmpty(s.Trim()))
                    byteList.Add(Convert.ToByte(s.Trim()));
            }
            return Encoding.UTF8.GetString(byteList.ToArray());
        }

        /// <summary>
        /// Sends at most one queued item per call, so the caller must call it repeatedly to drain
        /// the queue. The item is dequeued before sending and is not retried, and the
        /// three-argument overload returns false rather than throwing.
        /// </summary>
        public void BeginDisplayData()
        {
            if (!enableKx)
            {
                return;
            }
            Tuple<CustomerDisplayType, string> data;
            if (displayDataQueue.TryDequeue(out data))
            {
                try
                {
                    this.DisplayData(data.Item1, data.Item2, _config ?? param);
                    Console.WriteLine($"【客显-显示数据】显示类型：{data.Item1}，显示数据：{data.Item2}");
                }
                catch (Exception e)
                {
                    logger.Error(e, "客显显示异常");
                }
            }
        }
    }
}
