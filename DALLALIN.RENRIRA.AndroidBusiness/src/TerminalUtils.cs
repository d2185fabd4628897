/*
 * Drives a serial-attached customer display and card terminal through static state: a singleton,
 * the serial settings in param, the enableKx switch, the open port, and the pending command with
 * its callback. ExecuteCommand opens a port, BuildCommand formats a hex frame for a charge, cancel
 * or refund, and the bytes are written. When the reply arrives, SerialPort_OnReceived closes the
 * port, BuildResponse judges success, and CommandAction gets the result. Display data travels
 * separately: EnqueueData queues comma-separated byte strings, and each BeginDequeueData call
 * sends one through SendData on a freshly opened port.
 */
using DALLALIN.RENRIRA.AndroidModel.VModels;
using System;
using System.Collections.Concurrent;
using System.Text;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    public class TerminalUtils
    {
        /// <summary>
        /// Built from global config by RefreshInstance. While the terminal is disabled, the
        /// Instance getter replaces it with a bare instance.
        /// </summary>
        private static TerminalUtils _instance;

        /// <summary>
        /// 是否禁用客显
        /// </summary>
        private static bool enableKx = false;

        //串口对象
        private static SerialPort serialPort = null;
        /// <summary>
        /// 客显初始参数
        /// </summary>
        private static TerminalItem param;
        /// <summary>
        /// 客显对象
        /// </summary>
        public static TerminalUtils Instance
        {
            // The first access loads config. Whenever enableKx is false (config off, missing,
            // unparsable or failing), every access returns a new parameterless instance whose
            // queue methods return immediately.
            get
            {
                if (_instance == null)
                {
                    RefreshInstance();
                }

                if (!enableKx)
                {
                    enableKx = false;
                    _instance = new TerminalUtils();
                }

                return _instance;
            }
        }

        /// <summary>
        /// 初始化客显参数
        /// </summary>
       public static async Task<TerminalUtils> GetTempInstance(string _spPortName, int _spBaudRate
         , string _spStopBits, int _spDataBits, TerminalItem config)
        {
           // Builds an instance from explicit settings without touching _instance, and enables the
           // terminal in test mode. param is only filled if still null, so an earlier config
           // remains the one SendData uses. Construction errors are logged and rethrown to the
           // caller.
           try
           {
               var kx = new TerminalUtils(_spPortName, _spBaudRate,
                   _spStopBits,
                   _spDataBits, config);

               enableKx = true;
               isTest = true;
               return kx;
           }
           catch (Exception e)
           {
               await LogUtil.Error(e, "初始化客显异常");
               throw;
           }
        }

        /// <summary>
        /// Flags and instance are reset first, so any failure below leaves the terminal disabled.
        /// param is not reset, so a value from an earlier load stays. The terminal is enabled only
        /// when terminalEnable is true and terminalParameter deserializes into a TerminalItem.
        /// </summary>
        public static void RefreshInstance()
        {
            try
            {
                isTest = false;
                enableKx = false;
                _instance = null;

                if (BusinessDataCache.Cache.GlobalConfigBoolValue("terminalEnable"))
                {
                    //读取客显配置信息
                    var p = BusinessDataCache.Cache.GlobalConfigStringValue("terminalParameter");

                    if (!string.IsNullOrEmpty(p))
                    {
                        param = JsonUtils.Deserialize<TerminalItem>(p);

                        if (param != null)
                        {
                            _instance = new TerminalUtils(param.Port, param.Parameter.Baud, param.Parameter.StopNum.ToString(),
                                param.Parameter.DataNum,param);

                            enableKx = true;
                        }
                    }
                   
                }
                LogUtil.Info(enableKx ? "启用终端" : "不启用终端");
            }
            catch (Exception e)
            {
                LogUtil.Error(e, "初始化终端异常");
            }
        }
        
        #region 终端机模式
        /// <summary>
        /// 是否为测试
        /// </summary>
        private static bool isTest = false;
        /// <summary>
        /// 取消指令回调
        /// </summary>
        public static Action<ReceiveBase> CommandAction = null;
        /// <summary>
        /// 指令类型
        /// </summary>
        private static RFCardCommand commandType = RFCardCommand.None;

        /// <summary>
        /// Port used by ExecuteCommand. When it is null, param.Port and param's baud rate are used
        /// instead.
        /// </summary>
        public string spPortName;
        /// <summary>
        /// Read only when spPortName is set. Otherwise ExecuteCommand takes the baud rate from
        /// param.
        /// </summary>
        private int spBaudRate ;
        private int spDataBits ;
        /// <summary>
        /// 发起交易的TradeNo暂存起来，作为NFC客显查询交易方法的快捷参数
        /// </summary>
        public static string TradeNo = string.Empty;
        
        /// <summary>
        /// 串口数据接收处理
        /// </summary>
        private void SerialPort_OnReceived(object sender, SerialPortEventArgs e)
        {
            // The shared port is closed on the first reply, so each command yields one response.
            // Parsing runs on the thread pool, and CommandAction receives the result even when it
            // is a failure.
            byte[] data = e.ReceivedBytes;
            serialPort?.Close();
            serialPort = null;
            //异步执行数据解析
            Task.Run(async () =>
            {
                try
                {
                    Tuple<bool, ReceiveBase> result = await BuildResponse(data);
                    CommandAction?.Invoke(result.Item2);

                    if (!result.Item1)
                    {
                        await LogUtil.Error("构建响应数据异常：" + result.Item2.ResultMsg);
                    }
                }
                catch (Exception exception)
                {
                    await LogUtil.Error("串口接收数据异常：" + exception.Message);
                }
            });
        }
        /// <summary>
        /// 构造方法
        /// </summary>
        private TerminalUtils()
        {
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="_spPortName">端口名称</param>
        /// <param name="_spBaudRate">波特率</param>
        /// <param name="_spStopBits">停止位</param>
        /// <param name="_spDataBits">数据位</param>
        /// <param name="config">客显参数</param>
        /// <returns></returns>
        public TerminalUtils(string _spPortName, int _spBaudRate, string _spStopBits, int _spDataBits,TerminalItem config)
        {
            // Only stores settings; no port is opened here. The first config seen becomes the
            // shared param that SendData and ExecuteCommand fall back on.
            this.spBaudRate = _spBaudRate;
            this.spDataBits = _spDataBits;
            this.spPortName = _spPortName;
            this._config = config;

            if (param == null)
            {
                param = config;
            }
        }

        /// <summary>
        /// 构建请求终端数据
        /// </summary>
        /// <param name="command">指令</param>
        /// <param name="amountFen">金额分</param>
        /// <param name="tradeNo">交易单号</param>
        /// <returns></returns>
        private async Task<Tuple<bool, string>> BuildCommand(RFCardCommand command, int amountFen = 0, string tradeNo = "")
        {
            //记录发起交易的TradeNo用于查询交易使用
            TradeNo = tradeNo;
            // TradeNo is stored before validation, so even a rejected call overwrites it. Commands
            // outside the switch leave cmd empty and return success with an empty string, which
            // ExecuteCommand then reports as an error.
            if (command == RFCardCommand.None)
            {
                return new Tuple<bool, string>(false, "请求执行终端机命令参数错误");
            }

            string cmd = string.Empty;
            switch (command)
            {
                case RFCardCommand.请求消费:
                    if (amountFen == 0)
                    {
                       return new Tuple<bool, string>(false, "发送金额不能为0");
                    }
                    // The amount in fen is padded to 10 digits and sent as ASCII hex. For example,
                    // 1234 becomes "0000001234", then 30 30 30 30 30 30 31 32 33 34, followed by
                    // the hex of the compressed trade number.
                    cmd = $"1B 31 {AsciiToHex(amountFen.ToString().PadLeft(10, '0'))} {ConvertOrderNoToHex(tradeNo)} 0D 0A";
                    break;
                case RFCardCommand.撤消请求:
                    cmd = "1B 32 0D 0A";
                    break;
                case RFCardCommand.退款请求:
                    cmd = "1B 33 " + ConvertOrderNoToHex(tradeNo) + " 0D 0A";
                    break;
            }

            await LogUtil.Info("发送请求指令：" +cmd);
            // The frame is assembled as space-separated hex for the log. Spaces are removed here
            // because HexStringToByteArray reads plain pairs.
            return new Tuple<bool, string>(true,cmd.Replace(" ",""));
        }
        /// <summary>
        /// 解析串口返回数据
        /// </summary>
        /// <param name="receiveData">请求指令</param>
        /// <returns></returns>
        private async Task<Tuple<bool, ReceiveBase>> BuildResponse(byte[] receiveData)
        {
            try
            {
                if (receiveData == null || receiveData.Length < 1)
                {
                    return new Tuple<bool, ReceiveBase>(false, new ReceiveBase() {ResultMsg = "终端响应数据为空"});
                }

                // 显示所有响应字节
                List<string> result = ByteArrayToHex(receiveData);
                await LogUtil.Info("终端响应结果：" + string.Join(" ", result));
                if (result.Count <= 1)
                {
                    return new Tuple<bool, ReceiveBase>(false, new ReceiveBase() { ResultMsg = $"{commandType}响应结果异常:{String.Join(" ",result)}"});
                }
                // 判断响应是否包含特定状态码
                ResultEnum resultEnum = ResultEnum.异常;
                if (result.Contains("41"))
                {
                    resultEnum = ResultEnum.成功;
                }
                if (resultEnum != ResultEnum.成功)
                {
                    return new Tuple<bool, ReceiveBase>(false, new ReceiveBase() { ResultMsg = resultEnum.ToString(), resultEnum = resultEnum });
                }

                return new Tuple<bool, ReceiveBase>(true, new ReceiveBase() { resultEnum = resultEnum });
            }
            catch (Exception e)
            {
                await LogUtil.Error(e, "接收数据异常");
            }

            return new Tuple<bool, ReceiveBase>(false, new ReceiveBase());
        }


        /// <summary>
        /// 异步执行命令
        /// </summary>
        public async Task ExecuteCommand(RFCardCommand command, Action<ReceiveBase> action, int amountFen = 0,
            string tradeNo = "",
            bool isTest = false)
        {
            // With param set, each call rebuilds the singleton and opens a new port, closing the
            // previous one. If param is null, no port is opened here, and the write uses whatever
            // port is left.
            if (param != null)
            {
                _instance = new TerminalUtils(param.Port, param.Parameter.Baud, param.Parameter.StopNum.ToString(),
                    param.Parameter.DataNum,param);
                enableKx = true;
                // 先关闭现有串口
                serialPort?.Close();
                serialPort = null;
                
                serialPort = new SerialPort(spPortName ?? param.Port, spPortName != null ? spBaudRate : param.Parameter.Baud, true,TerminalRead.RFCardTerminalReader);
                // Removing before adding keeps exactly one subscription of the handler on this
                // port.
                serialPort.OnReceived -= SerialPort_OnReceived;
                serialPort.OnReceived += SerialPort_OnReceived;
            }
            // Both are static, so a second command sent before the first reply replaces the first
            // callback.
            commandType = command;
            CommandAction = action;
            
            var buildReqData = await BuildCommand(command, amountFen, tradeNo);
            // Build failures reach the caller through action rather than through an exception.
            if (!buildReqData.Item1 || string.IsNullOrWhiteSpace(buildReqData.Item2))
            {
                action?.Invoke(new ReceiveBase() {resultEnum = ResultEnum.异常, ResultMsg = buildReqData.Item2});
                return;
            }

            bool isSucc = true;
            try
            {
                if (!string.IsNullOrEmpty(buildReqData.Item2))
                {
                    var data = HexStringToByteArray(buildReqData.Item2);
                    // The method returns right after writing. The reply arrives later through
                    // SerialPort_OnReceived.
                    serialPort.Write(data, data.Length);
                }
            }
            catch (Exception e)
            {
                isSucc = false;
                await LogUtil.Error(e, "终端发送数据异常");
            }

            if (!isSucc)
            {
                action?.Invoke(new ReceiveBase() {resultEnum = ResultEnum.异常, ResultMsg = "串口发送命令执行错误"});
            }
        }
        
        /// <summary>
        /// 执行命令(红外测试)
        /// </summary>
        public async Task SendCommand(Action<bool, string> action, RFCardCommand command, int amountFen = 0, string tradeNo = "",
           bool isTest = false)
        {
            try
            {
                // The wrapper clears CommandAction once a reply arrives and reports true only for
                // a successful charge command. A successful cancel or refund is reported as false,
                // with the reply message.
                await ExecuteCommand(command, async receiveData =>
                {
                    CommandAction = null;
                    await LogUtil.Info($"{command}指令返回结果：{JsonUtils.Serialize(receiveData)}");
                    action?.Invoke(receiveData.resultEnum == ResultEnum.成功 && command == RFCardCommand.请求消费, receiveData.ResultMsg);
                }, amountFen, tradeNo, isTest);
            }
            catch (Exception e)
            {
                action?.Invoke(false, "发起支付异常");
                await LogUtil.Error("发起支付异常：" + e.Message);
            }
        }

        /// <summary>
        /// ASCII码与字符串的转换
        /// </summary>
        /// <param name="str">字符串</param>
        /// <returns></returns>
        private static string AsciiToHex(string str)
        {
            // Encodes the string as UTF-8 and joins the bytes as uppercase hex pairs with spaces;
            // for example, "12" gives "31 32".
            return BitConverter.ToString(System.Text.Encoding.UTF8.GetBytes(str)).Replace("-", " ");
        }
        /// <summary>
        /// Strips spaces, dashes and colons, then maps each hex pair to one char. For example, "31
        /// 32" gives "12". Odd length or non-hex characters throw ArgumentException.
        /// </summary>
        public static string HexToAscii(string hexString)
        {
            if (string.IsNullOrEmpty(hexString))
                return string.Empty;

            // 移除空格和其他分隔符
            string cleanHex = hexString.Replace(" ", "").Replace("-", "").Replace(":", "");

            if (cleanHex.Length % 2 != 0)
                throw new ArgumentException("HEX字符串长度必须为偶数");

            try
            {
                // 将每两个HEX字符转换为一个ASCII字符
                StringBuilder asciiString = new StringBuilder();
                for (int i = 0; i < cleanHex.Length; i += 2)
                {
                    string hexByte = cleanHex.Substring(i, 2);
                    char asciiChar = (char)Convert.ToByte(hexByte, 16);
                    asciiString.Append(asciiChar);
                }
                return asciiString.ToString();
            }
            catch (FormatException)
            {
                throw new ArgumentException("HEX字符串包含无效字符");
            }
        }

        
        /// <summary>
        /// 将字节数组转换为16进制字符列表
        /// </summary>
        private static List<string> ByteArrayToHex(byte[] bytes)
        {
            // One uppercase two-digit string per byte; for example, bytes 0x0D, 0x0A give
            // ["0D","0A"]. BuildResponse searches this list for "41".
            List<string> hexList = new List<string>(bytes.Length *2);
            foreach (byte b in bytes)
            {
               
                hexList.Add(b.ToString("X2")); // X2 表示大写的2位16进制
            }
     
            return hexList;
        }

        /// <summary>
        /// 16进制字符串转字节数组
        /// </summary>
        private static byte[] HexStringToByteArray(string hex)
        {
            // Expects hex pairs with no separators. An odd trailing char is dropped by the integer
            // division, and non-hex input throws FormatException, which ExecuteCommand catches.
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                string hexByte = hex.Substring(i * 2, 2);
                bytes[i] = Convert.ToByte(hexByte, 16);
            }
            return bytes;
        }

        /// <summary>
        /// 字节数组转HEX字符串
        /// </summary>
        private static string BytesToHex(byte[] bytes)
        {
            // Unlike AsciiToHex, this emits no spaces. BuildCommand removes all spaces anyway, so
            // both encodings end up in the same frame format.
            StringBuilder hex = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
            {
                hex.AppendFormat("{0:X2}", b);
            }
            return hex.ToString();
        }
        /// <summary>
        /// 将单号压缩后转为HEX字符串
        /// </summary>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        public static string ConvertOrderNoToHex(string orderNo)
        {
            // The trade number is compressed first, and the UTF-8 bytes of the compressed text are
            // what go into the frame.
            string n =NumberCompressor.CompressTo16Base62(orderNo);
            string hex = BytesToHex(System.Text.Encoding.UTF8.GetBytes(n));
            LogUtil.Info($"原单号:{orderNo},BASE62压缩后字符:{n},实际请求HEX:{hex}");
            return hex;
        }

        #endregion


        #region 队列数据发送

        /// <summary>
        /// 终端发送队列
        /// </summary>
        private static ConcurrentQueue<String> terminaDataQueue = new ConcurrentQueue<string>();
        private TerminalItem _config;

        /// <summary>
        /// 取出队列数据
        /// </summary>
        /// <returns></returns>
        public async Task BeginDequeueData()
        {
            // Takes at most one item per call. While the terminal is disabled, the queue is left
            // as it is.
            if (!enableKx)
            {
                return;
            }

            string data;
            if (terminaDataQueue.TryDequeue(out data))
            {
                try
                {
                    // Once dequeued, an item is not requeued, even if SendData reports failure.
                    await SendData(data);
                    Console.WriteLine("终端获取队列数据：" + data);
                }
                catch (Exception e)
                {
                    await LogUtil.Error(e, "终端获取队列数据异常");
                }
            }
        }

        /// <summary>
        /// 终端发送数据
        /// </summary>
        /// <param name="data">发送数据</param>
        /// <returns></returns>
        public async Task<bool> SendData(string data)
        {
            bool isSucc = true;
            try
            {
                // A new port is opened for every item with param's settings. A null param throws
                // here and is reported as false.
                var sPort = new SerialPort(param.Port, param.Parameter.Baud);
                if (!string.IsNullOrEmpty(data))
                {
                    // Data arrives as comma-separated decimal byte values; for example, "27,64"
                    // gives bytes 27 and 64. The Latin1 round trip maps 0–255 one-to-one, so the
                    // bytes are written unchanged.
                    string escPosCommand = ParseEscPosCommand(data);
                    byte[] escPosBytes = System.Text.Encoding.Latin1.GetBytes(escPosCommand);
                    sPort.Write(escPosBytes, escPosBytes.Length);
                }

                if (sPort != null)
                {
                    sPort.Close();
                }
            }
            catch (Exception e)
            {
                isSucc = false;
                await LogUtil.Error(e, "终端发送数据异常");
            }

            return isSucc;
        }
        private static string ParseEscPosCommand(string command)
        {
            if (string.IsNullOrEmpty(command))
            {
                return string.Empty;
            }
    
            // 按逗号分割并转换为字节
            var parts = command.Split(',');
            var byteArray = new List<byte>();
    
            foreach (var part in parts)
            {
                if (part!=null && !string.IsNullOrEmpty(part.Trim()))
                {
                    // Non-numeric parts or values above 255 throw here. SendData catches the
                    // exception and returns false.
                    int byteValue = Convert.ToByte(part.Trim());
                    byteArray.Add((byte)byteValue);
                }
            }
    
            return System.Text.Encoding.Latin1.GetString(byteArray.ToArray());
        }
        /// <summary>
        /// 加入队列数据
        /// </summary>
        /// <param name="data">数据</param>
        /// <returns></returns>
        public async Task EnqueueData(string data)
        {
            try
            {
                // Data for a disabled terminal is dropped instead of queued, so the queue does not
                // grow while nothing dequeues.
                if (!enableKx)
                {
                    //不启用终端，直接返回
                    return;
                }

                Console.WriteLine("加入队列数据：" + data);
                // The queue is concurrent, so producers can enqueue while BeginDequeueData runs on
                // another thread.
                terminaDataQueue.Enqueue(data);

            }
            catch (Exception e)
            {
                await LogUtil.Error(e, "终端加入队列数据异常");
            }
        }

        #endregion

    }

    /// <summary>
    /// 返回消息
    /// </summary>
    public class ReceiveBase
    {
        /// <summary>
        /// 返回结果
        /// </summary>
        public ResultEnum resultEnum { get; set; }

        /// <summary>
        /// 返回消息内容
        /// </summary>
        public string ResultMsg { get; set; } = string.Empty;
    }
}
