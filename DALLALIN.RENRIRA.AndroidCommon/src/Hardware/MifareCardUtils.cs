/*
 * Drives an M1 card reader over a serial port with a framed request/response protocol. Init opens
 * the port and registers it under a new positive handle in a shared concurrent map. Other calls
 * look up that handle, and Exit removes and closes it. Every card operation goes through Command,
 * which builds the frame, waits up to one second for a complete reply, and checks the reply's
 * start byte, end byte and BCC. ReadBlock and WriteBlock authenticate the sector first, so a
 * rejected key stops the operation and its status is returned.
 */
using System.Collections.Concurrent;
using System.Text;
using DALLALIN.RENRIRA.SELVITIA.Common;

namespace DALLALIN.RENRIRA.AndroidCommon
{
    /// <summary>
    /// M1（Mifare）卡读卡器（串口）
    /// 指令帧：02 | 长度 | 指令 | 数据 | BCC | 03，长度 = 1 + 数据长度，BCC为长度、指令、数据的异或
    /// 应答帧：02 | 长度 | 状态 | 数据 | BCC | 03，状态0为成功
    /// 返回值：0为成功，非0为失败；Init返回大于0的句柄，失败返回负数
    /// </summary>
    public static class MifareCardUtils
    {
        private const byte CMD_BEEP = 0x01;
        private const byte CMD_VERSION = 0x02;
        private const byte CMD_CARD = 0x10;
        private const byte CMD_AUTH = 0x11;
        private const byte CMD_READ = 0x12;
        private const byte CMD_WRITE = 0x13;
        private const byte CMD_HALT = 0x14;

        /// <summary>
        /// 出厂密码
        /// </summary>
        public static readonly byte[] DefaultKey = new byte[6] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };

        /// <summary>
        /// Shared across threads, which is why registration uses a ConcurrentDictionary and
        /// Interlocked.
        /// </summary>
        private static readonly ConcurrentDictionary<int, SerialPort> _handles = new ConcurrentDictionary<int, SerialPort>();
        /// <summary>
        /// Starts at 0, so the first successful Init returns handle 1.
        /// </summary>
        private static int _lastHandle = 0;

        /// <summary>
        /// 连接读卡器
        /// </summary>
        /// <param name="port">串口号，0对应/dev/ttyS0</param>
        /// <param name="baud">波特率</param>
        /// <returns>大于0为句柄，失败返回-1</returns>
        public static int Init(short port, int baud)
        {
            var serialPort = new SerialPort($"/dev/ttyS{port}", baud, true, null);
            // The SerialPort constructor does not throw when the open fails; it leaves IsOpen
            // false. The check here therefore keeps a failed port from getting a handle.
            if (!serialPort.IsOpen)
            {
                return -1;
            }
            // Incrementing before storing means concurrent Init calls never get the same handle.
            int handle = Interlocked.Increment(ref _lastHandle);
            _handles[handle] = serialPort;
            return handle;
        }

        /// <summary>
        /// 断开读卡器
        /// </summary>
        public static int Exit(int handle)
        {
            if (_handles.TryRemove(handle, out var serialPort))
            {
                serialPort.Close();
                return 0;
            }
            return -1;
        }

        /// <summary>
        /// 蜂鸣
        /// </summary>
        /// <param name="handle">句柄</param>
        /// <param name="msec">时长（10毫秒为单位）</param>
        public static int Beep(int handle, int msec)
        {
            // The duration is cast to a single byte, so values above 255 wrap; 300 is sent as 44.
            return Command(handle, CMD_BEEP, new[] { (byte)msec }).Item1;
        }

        /// <summary>
        /// 读卡器版本
        /// </summary>
        public static string GetVersion(int handle)
        {
            var result = Command(handle, CMD_VERSION, Array.Empty<byte>());
            // A non-zero status gives an empty string instead of the reply bytes.
            return result.Item1 == 0 ? Encoding.ASCII.GetString(result.Item2) : string.Empty;
        }

        /// <summary>
        /// 寻卡
        /// </summary>
        /// <returns>Item1：0为找到卡；Item2：卡序列号（16进制）</returns>
        public static Tuple<int, string> Card(int handle)
        {
            var result = Command(handle, CMD_CARD, Array.Empty<byte>());
            // The serial number is the reply data as uppercase hex, so bytes 0A 1B 2C 3D give
            // "0A1B2C3D".
            return new Tuple<int, string>(result.Item1, result.Item1 == 0 ? Convert.ToHexString(result.Item2) : string.Empty);
        }

        /// <summary>
        /// 用出厂密码验证后读块
        /// </summary>
        /// <param name="handle">句柄</param>
        /// <param name="keyMode">密码类型：0为A密码，4为B密码</param>
        /// <param name="sector">扇区</param>
        /// <param name="block">扇区内的块号</param>
        /// <returns>Item1：0为成功；Item2：块内容（去掉结尾的0）</returns>
        public static Tuple<int, string> Read(int handle, int keyMode, int sector, int block)
        {
            return ReadBlock(handle, keyMode, sector, block, DefaultKey);
        }

        /// <summary>
        /// 卡片休眠
        /// </summary>
        public static int Halt(int handle)
        {
            return Command(handle, CMD_HALT, Array.Empty<byte>()).Item1;
        }

        /// <summary>
        /// 验证扇区密码后读块
        /// </summary>
        internal static Tuple<int, string> ReadBlock(int handle, int keyMode, int sector, int block, byte[] key)
        {
            int auth = Authentication(handle, keyMode, sector, key);
            if (auth != 0)
            {
                return new Tuple<int, string>(auth, string.Empty);
            }
            // The absolute block number is sector × 4 + block; sector 2, block 1 is block 9.
            var result = Command(handle, CMD_READ, new[] { (byte)(sector * 4 + block) });
            if (result.Item1 != 0)
            {
                return new Tuple<int, string>(result.Item1, string.Empty);
            }
            // Trailing NUL padding left by WriteBlock is stripped, so a 10-character number
            // written to a block reads back as 10 characters.
            return new Tuple<int, string>(0, Encoding.ASCII.GetString(result.Item2).TrimEnd('\0'));
        }

        /// <summary>
        /// 验证扇区密码后写块（16字节，不足补0）
        /// </summary>
        internal static int WriteBlock(int handle, int keyMode, int sector, int block, byte[] key, byte[] data)
        {
            int auth = Authentication(handle, keyMode, sector, key);
            if (auth != 0)
            {
                return auth;
            }
            // Data is zero-padded or cut to 16 bytes; a 20-byte input keeps its first 16.
            var blockData = new byte[16];
            Array.Copy(data, blockData, Math.Min(16, data.Length));
            // The payload is the block number plus 16 data bytes, so the frame's length byte is
            // 18.
            return Command(handle, CMD_WRITE, new[] { (byte)(sector * 4 + block) }.Concat(blockData).ToArray()).Item1;
        }

        /// <summary>
        /// 验证扇区密码
        /// </summary>
        internal static int Authentication(int handle, int keyMode, int sector, byte[] key)
        {
            // The payload is key mode, sector, then the key; with a 6-byte key the length byte is
            // 9.
            return Command(handle, CMD_AUTH, new[] { (byte)keyMode, (byte)sector }.Concat(key).ToArray()).Item1;
        }

        /// <summary>
        /// 发送指令并等待应答（1秒）
        /// </summary>
        /// <returns>Item1：状态，-1为读卡器未连接或无应答；Item2：应答数据</returns>
        private static Tuple<int, byte[]> Command(int handle, byte cmd, byte[] data)
        {
            // -1 covers both an unknown handle and a port that has since been closed.
            if (!_handles.TryGetValue(handle, out var serialPort) || !serialPort.IsOpen)
            {
                return new Tuple<int, byte[]>(-1, Array.Empty<byte>());
            }
            // The length byte counts the command plus data. The BCC covers everything after the
            // 0x02 start byte. For Halt the frame is 02 01 14 15 03, since 01 XOR 14 = 15.
            var frame = new List<byte> { 0x02, (byte)(data.Length + 1), cmd };
            frame.AddRange(data);
            frame.Add(Bcc(frame.Skip(1)));
            frame.Add(0x03);

            var received = new List<byte>();
            using var done = new ManualResetEventSlim(false);
            // Runs on the port's read thread. A reply may arrive in pieces, so bytes are
            // accumulated until there are length + 4 of them: start, length, BCC and end, plus the
            // status and data counted by the length byte.
            EventHandler<SerialPortEventArgs> onReceived = (s, e) =>
            {
                lock (received)
                {
                    received.AddRange(e.ReceivedBytes);
                    if (received.Count >= 2 && received.Count >= received[1] + 4)
                    {
                        done.Set();
                    }
                }
            };
            // Subscribing before the write keeps a fast reply from being missed. The finally block
            // removes the handler even after a timeout.
            serialPort.OnReceived += onReceived;
            try
            {
                serialPort.Write(frame.ToArray(), frame.Count);
                // A timeout reports -1, the same as a missing reader.
                if (!done.Wait(1000))
                {
                    return new Tuple<int, byte[]>(-1, Array.Empty<byte>());
                }
            }
            finally
            {
                serialPort.OnReceived -= onReceived;
            }
            lock (received)
            {
                // A reply with a bad start byte, end byte or BCC returns -2. Bytes past length + 4
                // are ignored.
                int len = received[1];
                if (received[0] != 0x02 || received[len + 3] != 0x03 || Bcc(received.Skip(1).Take(len + 1)) != received[len + 2])
                {
                    return new Tuple<int, byte[]>(-2, Array.Empty<byte>());
                }
                // The status is the third byte, and the data is the length − 1 bytes after it.
                // Reply 02 05 00 AA BB CC DD xx 03 gives status 0 and four data bytes.
                return new Tuple<int, byte[]>(received[2], received.Skip(3).Take(len - 1).ToArray());
            }
        }

        /// <summary>
        /// XOR of all bytes; an empty sequence gives 0.
        /// </summary>
        private static byte Bcc(IEnumerable<byte> bytes)
        {
            byte bcc = 0;
            foreach (var b in bytes)
            {
                bcc ^= b;
            }
            return bcc;
        }
    }
}
