/*
 * Drives the serial card reader through MifareCardUtils, or through MifareCustomCardUtils when the
 * "m1card"/"enable" custom setting is "1". That flag is read once, when the single instance is
 * created. Each public operation opens the reader with InitReader, works on _mifare_handle and
 * closes it in a finally block, which resets the handle to 0. ReadCardNoContinue keeps the handle
 * open and polls ReadCardNo(false) once a second until a card is read or TerminationCardRead
 * raises the stop flag. WriteCard works only in custom mode, and it verifies each write by reading
 * the card back.
 */
using System;
using Android.Content;
using DALLALIN.RENRIRA.AndroidCommon;
using System.Threading;

namespace DALLALIN.RENRIRA.AndroidBusiness.CardOperateApi
{
    /// <summary>
    /// 四川迈特瑞斯科技读卡器
    /// YHJ-202010A-WGS-K1
    /// YHJ-202010A-WGS-2017
    /// </summary>
    public class MHCardOperateApi : AbstractCardDeviceApi
    {
        /// <summary>
        /// 定时器间隔时间，单位毫秒s
        /// </summary>
        private const int TIMER_INTERVAL = 1000;


        /// <summary>
        /// Created by the first Instance call without locking. Every later call reuses it.
        /// </summary>
        private static MHCardOperateApi _instance;

        /// <summary>
        /// 读卡器句柄
        /// </summary>
        private int _mifare_handle;

        /// <summary>
        /// 终止读卡
        /// </summary>
        private bool _termination = false;

        /// <summary>
        /// 自定义设置标记
        /// </summary>
        private bool _customSettingFlag = false;

        /// <summary>
        /// 正在读卡中，防止重复触发
        /// </summary>
        private bool _isUsing = false;

        /// <summary>
        /// Holds the index from TransPort2MH, 0 to 3, which is passed to MifareCardUtils.Init.
        /// </summary>
        private short _port;

        /// <summary>
        /// Overwritten by every Instance call and used by the parameterless InitReader.
        /// </summary>
        private int _baud = 9600;

        /// <summary>
        /// The custom-card flag is read only when the instance is created, so a later change to the
        /// setting does not affect the existing instance. Port and baud, by contrast, are replaced
        /// on every call.
        /// </summary>
        public static MHCardOperateApi Instance(short port = 0, int baud = 9600)
        {
            if (_instance == null)
            {
                _instance = new MHCardOperateApi();
                // Custom mode is on only when the value is exactly "1". A missing or other value
                // selects the standard MifareCardUtils path.
                _instance._customSettingFlag = CustomSettingUtils.Instance.GetValue("m1card", "enable") == "1";
            }
            _instance._port = port;
            _instance._baud = baud;
            return _instance;
        }

        /// <summary>
        /// 终止读卡
        /// </summary>
        public void TerminationCardRead()
        {
            // The stop request is kept only while a continuous read is running. Outside one it is
            // ignored, and ReadCardNoContinue also clears the flag when it starts.
            if (this._isUsing)
            {
                this._termination = true;
            }
        }

        /// <summary>
        /// 测试读卡器连接
        /// </summary>
        /// <param name="port"></param>
        /// <param name="baud"></param>
        /// <returns></returns>
        public override Tuple<bool, string> TestConnect(short port, int baud)
        {
            // On success the result text is the device version string, and a beep is sounded
            // first. CloseCardReader in finally closes the handle in every case.
            var result = new Tuple<bool, string>(false, "");
            try
            {
                // If a handle is already open, InitReader returns success without using this port
                // and baud.
                var initResult = InitReader(port, baud);
                if (initResult.Item1)
                {
                    MifareCardUtils.Beep(_mifare_handle, 25);
                    string vsersion = MifareCardUtils.GetVersion(_mifare_handle);
                    result = new Tuple<bool, string>(true, vsersion);
                }
                else
                {
                    result = new Tuple<bool, string>(false, initResult.Item2);
                }
            }
            catch (Exception e)
            {
                LogUtil.Error(e, "测试读卡器连接异常");
                result = new Tuple<bool, string>(false, "测试读卡器连接异常");
            }
            finally
            {
                CloseCardReader();
            }
            return result;
        }

        /// <summary>
        /// 连接激活读卡器
        /// </summary>
        /// <returns></returns>
        private Tuple<bool, string> InitReader()
        {
            // Clearing the handle forces the overload below to call MifareCardUtils.Init again
            // with the stored port and baud.
            _mifare_handle = 0;
            return InitReader(this._port, this._baud);
        }

        /// <summary>
        /// 连接激活读卡器
        /// </summary>
        /// <returns></returns>
        public Tuple<bool, string> InitReader(short port, int baud)
        {
            // A handle of 0 means the reader is not open. A positive value returned by Init means
            // success, and zero or a negative value is treated as failure.
            if (_mifare_handle == 0)
            {
                // The handle is stored even when it is not positive. The close step checks for a
                // value above 0 before calling Exit.
                _mifare_handle = MifareCardUtils.Init(port, baud);
                if (_mifare_handle > 0)
                {
                    return new Tuple<bool, string>(true, "读卡器初始化成功");
                }
                else
                {
                    LogUtil.Error($"读卡器初始化失败，返回结果：<{_mifare_handle}>");
                    return new Tuple<bool, string>(false, "读卡器初始化失败");
                }
            }
            return new Tuple<bool, string>(true, "读卡器已初始化成功");
        }

        /// <summary>
        /// 读卡（操作后关闭读卡器连接）
        /// </summary>
        /// <returns></returns>
        public override Tuple<bool, string> ReadCardNo()
        {
            // Opens the reader, then reads with autoClose true so this single read always ends
            // with the reader closed.
            Tuple<bool, string> result = InitReader();
            if (result.Item1)
            {
                return this.ReadCardNo(true);
            }
            return new Tuple<bool, string>(false, result.Item2);
        }

        /// <summary>
        /// 持续读卡（操作后不关闭读卡器连接）
        /// </summary>
        /// <returns></returns>
        public override Tuple<bool, string> ReadCardNoContinue()
        {
            // Rejects a second continuous read while one is running. The flag is cleared again in
            // the finally below.
            if (this._isUsing)
            {
                return new Tuple<bool, string>(false, "正在读卡，请稍后重试！");
            }
            this._isUsing = true;
            //初始化终止读卡的标记
            this._termination = false;
            // This default result is returned when the loop ends through the stop flag without
            // reading a card.
            var result = new Tuple<bool, string>(false, "读卡失败");
            try
            {
                //读卡器进行持续扫描
                InitReader();
                // The tuple from InitReader is not checked; the handle value decides whether
                // polling starts.
                if (_mifare_handle > 0)
                {
                    // The loop ends only on a successful read, a stop request or an exception.
                    // Each pass reads without closing, so one handle serves the whole poll. For
                    // example, a card placed about three seconds in is found after roughly three
                    // failed passes separated by 1000 ms sleeps.
                    while (true)
                    {
                        //当接收到终止读卡指令后，停止持续读卡动作
                        if (this._termination)
                        {
                            // The flag is checked before reading, so a stop request made during
                            // the sleep ends the loop without another read.
                            break;
                        }
                        //进行持续读卡
                        var tempResult = this.ReadCardNo(false);
                        if (tempResult.Item1)
                        {
                            //读卡成功后，退出
                            result = tempResult;
                            // Keeps the successful tuple, which holds the card number, as the
                            // result.
                            break;
                        }
                        //读卡失败后，检查终止标记
                        if (this._termination)
                        {
                            // Checking again after a failed read avoids sleeping a full second
                            // once a stop has been requested.
                            break;
                        }
                        //线程延长一秒
                        Thread.Sleep(TIMER_INTERVAL);
                    }
                }
                else
                {
                    result = new Tuple<bool, string>(false, "读卡器打开失败！");
                }
            }
            catch (Exception e)
            {
                LogUtil.Error(e, "持续读卡发生异常");
                result = new Tuple<bool, string>(false, "读卡发生异常！");
            }
            finally
            {
                // The reader is closed and both flags are cleared on every exit path, so the next
                // continuous read can start.
                this.CloseCardReader();
                //重置中断读卡的标记
                this._termination = false;
                this._isUsing = false;
            }
            return result;
        }

        /// <summary>
        /// 读卡
        /// </summary>
        /// <returns></returns>
        public Tuple<bool, string> ReadCardNo(bool autoClose)
        {
            // Both paths first search for a card and treat status 0 as card present. Custom mode
            // then reads once with the configured mode, sector and key, while standard mode makes
            // three fixed reads. On success the reader beeps and Halt is called. The finally block
            // closes the reader only when autoClose is true, which lets ReadCardNoContinue and
            // WriteCard's check read reuse an open handle.
            Tuple<bool, string> result;
            try
            {
                if (_mifare_handle > 0)
                {
                    if (_customSettingFlag)
                    {
                        LogUtil.Info("独立设置读卡器连接成功! 开始寻找会员卡!");
                        Tuple<int, string> search = MifareCustomCardUtils.Card(_mifare_handle);
                        LogUtil.Error($"独立设置读卡器读卡结果：[{search.Item1}][{search.Item2}]");
                        if (search.Item1 == 0)
                        {
                            LogUtil.Info("检测到会员卡");
                            //获取卡片信息
                            var cardInfo = GetCustomerCardInfo();
                            // These starting keys and the mode and sector values below are
                            // replaced by GetCustomerCardInfo's values. If that call fails, the
                            // method returns early.
                            var oldpass = new byte[6] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
                            var newpass = new byte[6] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
                            int mode = 1;
                            int authSec = 0;
                            //获取卡片设置参数
                            if (cardInfo.Item1)
                            {
                                oldpass = cardInfo.Item3;
                                newpass = cardInfo.Item4;
                                mode = cardInfo.Item5;
                                authSec = cardInfo.Item6;
                            }
                            else
                            {
                                result = new Tuple<bool, string>(false, cardInfo.Item2);
                                return result;
                            }
                            // Only oldpass is passed for reading, together with the configured
                            // mode and sector. Status 0 means the number was read.
                            Tuple<int, string> finalcard = MifareCustomCardUtils.Read(_mifare_handle, 0, mode.ToInt(), authSec.ToInt(), oldpass);
                            if (finalcard.Item1 == 0)//读卡成功，判断卡类型为非崩坏卡（没有足够的成功写的数据.）
                            {
                                string cardNo = finalcard.Item2;
                                LogUtil.Info("读卡成功！卡号为[" + cardNo + "]");
                                //读卡成功提示，蜂鸣器，led灯
                                MifareCustomCardUtils.Beep(_mifare_handle, 25);
                                // Halt is called after the beep on success, and also before the
                                // failure message below.
                                MifareCustomCardUtils.Halt(_mifare_handle);
                                result = new Tuple<bool, string>(true, cardNo.Replace("\0", ""));
                                return result;
                            }
                            //卡器忙停止动作卡型
                            MifareCustomCardUtils.Halt(_mifare_handle);
                            // A card was found but could not be read, so the caller is asked to
                            // move it away and try again.
                            result = new Tuple<bool, string>(false, "读卡失败,请移开后重试");
                            return result;
                        }
                        // A non-zero search status is reported as no card on the reader.
                        result = new Tuple<bool, string>(false, "请将会员卡放置在读卡区");
                        return result;
                    }
                    else
                    {
                        LogUtil.Info("读卡器连接成功! 开始寻找会员卡!");
                        Tuple<int, string> search = MifareCardUtils.Card(_mifare_handle);
                        LogUtil.Error($"读卡器读卡结果：[{search.Item1}][{search.Item2}]");
                        if (search.Item1 == 0)
                        {
                            LogUtil.Info("检测到会员卡");
                            Tuple<int, string> KeyRes = MifareCardUtils.Read(_mifare_handle, 0, 0, 1);
                            Tuple<int, string> Cardone = MifareCardUtils.Read(_mifare_handle, 0, 1, 0);
                            Tuple<int, string> Cardtwo = MifareCardUtils.Read(_mifare_handle, 0, 1, 1);
                            // All three reads must return status 0. The card number is the second
                            // read's text followed by the third's, with NUL characters stripped.
                            // For example, "1234\0\0" + "5678\0\0" gives "12345678".
                            if (KeyRes.Item1 == 0 && Cardone.Item1 == 0 && Cardtwo.Item1 == 0)
                            {
                                string cardNo = Cardone.Item2 + Cardtwo.Item2;
                                LogUtil.Info("读卡成功！卡号为[" + cardNo + "]");
                                //读卡成功提示，蜂鸣器，led灯
                                MifareCardUtils.Beep(_mifare_handle, 25);
                                MifareCardUtils.Halt(_mifare_handle);
                                result = new Tuple<bool, string>(true, cardNo.Replace("\0", ""));
                                return result;
                            }
                            //卡器忙停止动作卡型
                            MifareCardUtils.Halt(_mifare_handle);
                            result = new Tuple<bool, string>(false, "读卡失败,请移开后重试");
                            return result;
                        }
                        result = new Tuple<bool, string>(false, "请将会员卡放置在读卡区");
                        return result;
                    }

                }

                // Reached when the handle is not positive, for instance when ReadCardNo(false) is
                // called with no open reader.
                result = new Tuple<bool, string>(false, "读卡器连接失败！");
                return result;
            }
            catch (Exception e)
            {
                LogUtil.Error(e, "读卡发生异常");
                result = new Tuple<bool, string>(false, "读卡发生异常");
                return result;
            }
            finally
            {
                // With false the handle stays open, so the caller must close it later.
                if (autoClose)
                {
                    this.CloseCardReader();
                }
            }
        }

        /// <summary>
        /// 向空卡中写入 安全扇区 并还原卡片
        /// </summary>
        /// <returns></returns>
        public override Tuple<bool, string> ResetToEmptyCard(string tenantId)
        {
            // Always returns this failure text. The finally still runs CloseCardReader, leaving
            // the handle at 0.
            try
            {
                var result = new Tuple<bool, string>(false, "卡密码不能为空，请在总部后台设置");
                return result;
            }
            catch (Exception e)
            {
                LogUtil.Error(e, "还原卡发生异常");
                var result = new Tuple<bool, string>(false, "还原卡发生异常");
                return result;
            }
            finally
            {
                this.CloseCardReader();
            }
        }

        /// <summary>
        /// 向会员卡中写入卡号,安全扇区（密码+卡号） 写卡时会生成一个正确的卡号存入LocalConfig
        /// </summary>
        /// <returns></returns>
        public override Tuple<bool, string> WriteCard(string cardNo, string tenantId)
        {
            // Only custom mode writes. Other modes fall through to the fixed failure message
            // below.
            try
            {
                if (this._customSettingFlag)
                {
                    //获取卡片信息
                    var cardInfo = GetCustomerCardInfo();
                    //写入的键key 密码全F
                    var oldpass = new byte[6] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
                    var newpass = new byte[6] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
                    int mode = 1;
                    int authSec = 0;
                    //获取卡片设置参数
                    if (cardInfo.Item1)
                    {
                        // Both keys, the mode and the sector come from the custom setting. A
                        // failed lookup returns its message, such as the unset "m1card-mode".
                        oldpass = cardInfo.Item3;
                        newpass = cardInfo.Item4;
                        mode = cardInfo.Item5;
                        authSec = cardInfo.Item6;
                    }
                    else
                    {
                        return new Tuple<bool, string>(false, cardInfo.Item2);
                    }

                    //写卡耗时测试
                    var currentTime1 = DateTime.Now;
                    // Forces a fresh Init with the stored port and baud before writing.
                    InitReader();
                    if (_mifare_handle > 0)
                    {
                        // The card number is trimmed before it is written. A status of 0 counts as
                        // written and leads to the read-back check.
                        Tuple<int, string> writeResult = MifareCustomCardUtils.InitEmptyCard(oldpass, newpass, _mifare_handle, cardNo.Trim(), tenantId, mode.ToInt(), authSec.ToInt());
                        var currentTime2 = DateTime.Now;
                        //若写卡成功   
                        if (writeResult.Item1 == 0)
                        {
                            //重新读取卡号进行比对
                            Tuple<bool, string> repeatReadCardNo = this.ReadCardNo(false);
                            // The read-back uses autoClose false. The finally block of this method
                            // closes the reader afterwards.
                            if (repeatReadCardNo.Item1)
                            {
                                string readCardNo = repeatReadCardNo.Item2;
                                var currentTime3 = DateTime.Now;
                                // Logs three durations in whole milliseconds: the write, the
                                // read-back check and the total from before InitReader to after
                                // the read.
                                LogUtil.Info($"卡号[{readCardNo}],耗时统计，写卡[{(int)(currentTime2 - currentTime1).TotalMilliseconds}],重复读卡确认[{(int)(currentTime3 - currentTime2).TotalMilliseconds}],总耗时[{(int)(currentTime3 - currentTime1).TotalMilliseconds}]");
                                //二次读卡一致，判断为成功
                                if (cardNo == readCardNo)
                                {
                                    // Success is reported only when the read-back number is
                                    // exactly equal to the cardNo argument.
                                    return new Tuple<bool, string>(true, "写卡成功");
                                }
                                LogUtil.Error(string.Format("写入卡号[{0}]与重读卡号[{1}]不一致，请检查!!!!!!", cardNo, readCardNo));
                                return new Tuple<bool, string>(false, "写卡失败");
                            }
                            // The write reported status 0, but reading the card back failed, so
                            // the write is treated as failed.
                            LogUtil.Error("写卡[" + cardNo + "]成功，读卡失败");
                            return new Tuple<bool, string>(false, "写卡失败");
                        }
                        LogUtil.Error("写卡[" + cardNo + "]失败");
                        return new Tuple<bool, string>(false, "写卡失败");
                    }
                    else
                    {
                        LogUtil.Error("连接读卡器失败");
                        return new Tuple<bool, string>(false, "连接读卡器失败");
                    }
                }
                // Returned whenever custom mode is off, whatever card number is given.
                var result = new Tuple<bool, string>(false, "卡密码不能为空，请在总部后台设置");
                return result;
            }
            catch (Exception e)
            {
                LogUtil.Error(e, "写卡[" + cardNo + "]发生异常");
                var result = new Tuple<bool, string>(false, "写卡发生异常");
                return result;
            }
            finally
            {
                this.CloseCardReader();
            }
        }

        /// <summary>
        /// 关闭读卡器会话
        /// </summary>
        private void CloseCardReader()
        {
            // Never throws. Exit is called only for a positive handle, and a non-zero Exit result
            // is just logged.
            try
            {
                LogUtil.Info("关闭读卡器!");
                if (_mifare_handle > 0)
                {
                    //结果标识    result 0 成功 非0为失败
                    int result = MifareCardUtils.Exit(_mifare_handle);
                    if (result == 0)
                    {
                        LogUtil.Info("断开读卡器连接!");
                    }
                    else
                    {
                        LogUtil.Info($"读卡器连接断开失败:{result}");
                    }
                }
                else
                {
                    LogUtil.Info("没有连接读卡器");
                }
            }
            catch (Exception e)
            {
                LogUtil.Error(e, "关闭读卡器发生异常！");

            }
            finally
            {
                // The handle is reset here even if Exit fails or throws, so the next InitReader
                // always calls Init again.
                _mifare_handle = 0;
            }
        }

        /// <summary>
        /// 获取单独设置的卡片信息
        /// </summary>
        /// <returns></returns>
        private Tuple<bool, string, byte[], byte[], int, int, string> GetCustomerCardInfo()
        {
            // An empty or missing "m1card"/"mode" value gives a failure tuple with null keys,
            // which callers return before using. A value of "1000" selects mode 2 with sector 0,
            // and any other non-empty value keeps mode 1 with sector 0. The last item echoes the
            // raw setting.
            string cardInfo = CustomSettingUtils.Instance.GetValue("m1card", "mode");
            if (string.IsNullOrEmpty(cardInfo))
            {
                //没有设置卡片类型
                return new Tuple<bool, string, byte[], byte[], int, int, string>(false, "m1card-mode未配置", null, null, 0, 0, string.Empty);
            }
            //写入的键key
            var oldpass = new byte[6] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
            var newpass = new byte[6] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
            //获取读卡区
            int mode = 1;
            //获取扇区
            int authSec = 0;
            if (cardInfo == "1000")
            {
                oldpass = new byte[6] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
                newpass = new byte[6] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
                //获取读卡区
                mode = 2;
                //获取扇区
                authSec = 0;
            }
            return new Tuple<bool, string, byte[], byte[], int, int, string>(true, string.Empty, oldpass, newpass, mode, authSec, cardInfo);
        }

        /// <summary>
        /// Maps a port name to the reader's numeric index: "COM2" gives 1, "COM3" gives 2 and
        /// "COM4" gives 3. Anything else, including "COM1", null and lowercase names, gives 0.
        /// </summary>
        public static short TransPort2MH(string port)
        {
            switch (port)
            {
                case "COM2":
                    {
                        return 1;
                    }
                case "COM3":
                    {
                        return 2;
                    }
                case "COM4":
                    {
                        return 3;
                    }
                default:
                    {
                        return 0;
                    }
            }
        }

    }
}
