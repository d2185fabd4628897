/*
 * Drives the RDR525S reader as one shared instance. Each public operation opens the reader through
 * InitReader, does its work and closes the reader in a finally block, and closing always resets
 * the handle to 0. ReadCardNo delegates to ReadCardNo(true) so the reader is closed after every
 * single read. Continuous reading throws NotSupportedException. Resetting and writing a card
 * return fixed failure messages.
 */
using System;
using Android.Content;
using NLog;
using DALLALIN.RENRIRA.AndroidCommon;
using System.Text;

namespace DALLALIN.RENRIRA.AndroidBusiness.CardOperateApi
{
    /// <summary>
    /// 深圳联房读卡器 RDR525S
    /// </summary>
    public class LFCardOperateApi : AbstractCardDeviceApi
    {
        /// <summary>
        /// One NLog logger is shared by the class, and its messages use {0}-style placeholders.
        /// </summary>
        private static NLog.Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// This object guards only the creation of the instance. It does not guard later calls.
        /// </summary>
        private static object _lock = new object();
        private static LFCardOperateApi _instance = null;

        /// <summary>
        /// 创建 LFCardOperateApi 实例 (双重检查加锁实现线程安全)
        /// </summary>
        /// <param name="port"></param>
        /// <param name="baud"></param>
        /// <returns></returns>
        public static LFCardOperateApi Instance(short port = 0, int baud = 9600)
        {
            // Double-checked creation. The outer test skips the lock once the instance exists. The
            // inner test stops two threads that both saw null from each creating an object.
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = new LFCardOperateApi();
                    }
                }
            }
            // Port and baud are overwritten on every call and outside the lock, so the last caller
            // decides what the parameterless InitReader uses. For example, Instance(2, 115200)
            // followed by Instance() leaves port 0 and baud 9600.
            _instance._port = port;
            _instance._baud = baud;
            return _instance;
        }

        /// <summary>
        ///  句柄 div.
        /// </summary>
        private int _mifare_handle = 0;
        /// <summary>
        /// Holds the numeric port index produced by TransPort2MH in the factory, for example 2 for
        /// "COM3".
        /// </summary>
        private short _port;
        private int _baud = 9600;

        /// <summary>
        /// 测试读卡器连接
        /// </summary>
        /// <param name="port"></param>
        /// <param name="baud"></param>
        /// <returns></returns>
        public override Tuple<bool, string> TestConnect(short port, int baud)
        {
            // The result starts as false with an empty message, and the init outcome replaces
            // it.
            Tuple<bool, string> result = new Tuple<bool, string>(false, "");
            try
            {
                // The test uses the port and baud passed in rather than the stored ones.
                var initResult = InitReader(port, baud);
                if (!initResult.Item1)
                {
                    result = new Tuple<bool, string>(false, initResult.Item2);
                }
                else
                {
                    result = new Tuple<bool, string>(true, initResult.Item2);
                }
            }
            catch (Exception e)
            {
                logger.Error(e, "测试读卡器连接异常");
                result = new Tuple<bool, string>(false, "测试读卡器连接异常");
            }
            finally
            {
                // Runs after success, failure and exception, so a connection test never leaves the
                // handle set.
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
            // Zeroing the handle sends the overload below into its branch for a reader that is not
            // yet open, so the stored port and baud are used.
            _mifare_handle = 0;
            return InitReader(this._port, this._baud);
        }

        /// <summary>
        /// 连接激活读卡器
        /// </summary>
        /// <returns></returns>
        public Tuple<bool, string> InitReader(short port, int baud)
        {
            // A handle of 0 means the reader is not open. Any other value returns the
            // already-initialised message without touching the device, and the port and baud
            // arguments are then ignored.
            if (_mifare_handle == 0)
            {
                if (_mifare_handle > 0)
                {
                    return new Tuple<bool, string>(true, "读卡器初始化成功");
                }
                else
                {
                    logger.Error("读卡器初始化失败，返回结果：<{0}>", _mifare_handle);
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
            // The reader is opened first. The read then uses autoClose true, so this call never
            // leaves the handle open.
            Tuple<bool, string> result = InitReader();
            if (result.Item1)
            {
                return this.ReadCardNo(true);
            }
            // The failure text from initialisation is passed back unchanged.
            return new Tuple<bool, string>(false, result.Item2);
        }

        /// <summary>
        /// 读卡
        /// </summary>
        /// <returns></returns>
        public Tuple<bool, string> ReadCardNo(bool autoClose)
        {
            Tuple<bool, string> result;
            try
            {
                // Only a positive handle counts as connected. Any other value falls through to the
                // connection-failed message.
                if (_mifare_handle > 0)
                {
                    logger.Info("读卡器连接成功! 开始寻找会员卡!");
                    StringBuilder _tagUID = new StringBuilder();
                    int search = 0;
                    logger.Error("读卡器寻卡结果：[{0}][{1}]",search,_tagUID.ToString());
                    if (search == 0)
                    {
                        logger.Info("检测到会员卡");
                        Tuple<int, string> KeyRes = ReadCard(_mifare_handle, 0, 0, 1);
                        Tuple<int, string> Cardone = ReadCard(_mifare_handle, 0, 1, 0);
                        Tuple<int, string> Cardtwo = ReadCard(_mifare_handle, 0, 1, 1);
                        // All three reads must report status 0. If any one fails, the caller is
                        // asked to remove the card and retry.
                        if (KeyRes.Item1 == 0 && Cardone.Item1 == 0 && Cardtwo.Item1 == 0)
                        {
                            // The card number is the text of the second read followed by the
                            // third, with NUL characters removed afterwards. For example,
                            // "1234\0\0" + "5678\0\0" becomes "12345678".
                            string cardNo = Cardone.Item2 + Cardtwo.Item2;
                            logger.Info("读卡成功！卡号为[{0}]", cardNo);
                            result = new Tuple<bool, string>(true, cardNo.Replace("\0", ""));
                            return result;
                        }

                        result = new Tuple<bool, string>(false, "读卡失败,请移开后重试");
                        return result;
                    }

                    result = new Tuple<bool, string>(false, "请将会员卡放置在读卡区");
                    return result;
                }

                result = new Tuple<bool, string>(false, "读卡器连接失败！");
                return result;
            }
            catch (Exception e)
            {
                logger.Error(e, "读卡发生异常");
                result = new Tuple<bool, string>(false, "读卡发生异常");
                return result;
            }
            finally
            {
                // With autoClose false the handle stays open for a caller that will read again.
                if (autoClose)
                {
                    this.CloseCardReader();
                }
            }
        }

        /// <summary>
        /// 关闭读卡器会话
        /// </summary>
        private void CloseCardReader()
        {
            // Closing never throws. Any exception is logged and swallowed, so callers can invoke
            // it from finally blocks.
            try
            {
                logger.Info("关闭读卡器!");
                if (_mifare_handle > 0)
                {
                    int result = 0;
                    if (result == 0)
                    {
                        logger.Info("断开读卡器连接!");
                    }
                    else
                    {
                        logger.Info("读卡器连接断开失败:{0}", result);
                    }
                }
                else
                {
                    logger.Info("没有连接读卡器");
                }
            }
            catch (Exception e)
            {
                logger.Error(e, "关闭读卡器发生异常！");

            }
            finally
            {
                // Reset in finally so that even a failed or throwing close leaves the next
                // InitReader to open the reader afresh.
                _mifare_handle = 0;
            }
        }

        /// <summary>
        /// 持续读卡（操作后不关闭读卡器连接）
        /// </summary>
        /// <returns></returns>
        public override Tuple<bool, string> ReadCardNoContinue()
        {
            // Unlike the other read methods, which report failure through the tuple, this one
            // throws, so callers must catch NotSupportedException.
            throw new NotSupportedException("该读卡器不支持持续读卡");
        }

        /// <summary>
        /// 向空卡中写入 安全扇区 并还原卡片
        /// </summary>
        /// <returns></returns>
        public override Tuple<bool, string> ResetToEmptyCard(string tenantId)
        {
            try
            {
                // Returns a fixed failure tuple. The finally below still runs CloseCardReader, so
                // the handle ends at 0.
                var result = new Tuple<bool, string>(false, "卡密码不能为空，请在总部后台设置");
                return result;
            }
            catch (Exception e)
            {
                logger.Error(e, "还原卡发生异常");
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
            try
            {
                // Same pattern as resetting a card: a fixed failure result, with the reader closed
                // in finally.
                return new Tuple<bool, string>(false, "卡密码不能为空，请在总部后台设置");
            }
            catch (Exception e)
            {
                logger.Error(e, "写卡异常");
                return new Tuple<bool, string>(false, "写卡异常");
            }
            finally
            {
                CloseCardReader();
            }
        }

        /// <summary>
        /// 从纸卡某区块读取 明文 密码A + 存储区
        /// </summary>
        /// <returns></returns>
        private static Tuple<int, string> ReadCard(int handle, int mode, int sector, int block)
        {
            return new Tuple<int, string>(0, "");
        }

        /// <summary>
        /// 重置Mifare写入的卡为空卡
        /// </summary>
        /// <param name="handle">读卡器句柄</param>
        /// <param name="tenantId">租户id</param>
        /// <returns></returns>
        public static Tuple<int, string> ResetToEmptyCard(int handle, string tenantId)
        {
            var emptyHexStr = new StringBuilder();
            return new Tuple<int, string>(0, "重置成功");
        }

        /// <summary>
        /// 写卡至会员卡
        /// </summary>
        /// <param name="card">写入的卡号</param>
        /// <param name="tenantId">写入的卡id</param>
        /// <returns></returns>
        private static Tuple<int, string> InitEmptyCard(int handle, string card, string tenantId)
        {
            var emptyHexStr = new StringBuilder();
            return new Tuple<int, string>(0, "写卡成功");
        }

        private static string ByteArrayToHexString(byte[] data)
        {
            // The capacity is only a starting size, since each byte adds two characters with no
            // separator.
            StringBuilder sb = new StringBuilder(data.Length * 3);
            foreach (byte b in data)
            {
                // Each byte becomes two base-16 digits padded with a leading zero. {0x0A, 0xFF}
                // gives "0a" then "ff", and the result is uppercased to "0AFF". An empty array
                // gives "".
                sb.Append(Convert.ToString(b, 16).PadLeft(2, '0'));
            }
            return sb.ToString().ToUpper();
        }

        private static byte[] HexStringToByteArray(string s)
        {
            // Spaces are removed first, so "0A FF" and "0AFF" both give {0x0A, 0xFF}.
            s = s.Replace(" ", "");
            byte[] buffer = new byte[s.Length / 2];
            for (int i = 0; i < s.Length; i += 2)
                buffer[i / 2] = (byte)Convert.ToByte(s.Substring(i, 2), 16);
            return buffer;
        }

    }
}
