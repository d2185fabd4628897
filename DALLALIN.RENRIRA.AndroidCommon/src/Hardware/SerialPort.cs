/*
 * Wraps an Android serial port opened through the system SerialManager. A failed open does not
 * throw from the constructor: the error is logged and IsOpen stays false, so callers must check
 * IsOpen. When receiving is requested, a background task repeatedly calls the reader delegate,
 * which calls the port's Read. Each non-empty chunk is raised through OnReceived on that task's
 * thread. Close stops the loop and releases the port, and Dispose only calls Close.
 */
using System.Text;
using Android.Content;
using DALLALIN.RENRIRA.SELVITIA.Common;

namespace DALLALIN.RENRIRA.AndroidCommon
{
    /// <summary>
    /// 串口
    /// 构造时经系统串口服务（SerialManager）打开，打开失败时IsOpen为false
    /// </summary>
    public class SerialPort : IDisposable
    {
        private Android.Hardware.SerialPort _port;
        private readonly SerialPortReader _reader;
        private CancellationTokenSource _cts;

        /// <summary>
        /// Registers the code-page encodings so that GetEncoding("GBK") in Write(string) can
        /// resolve.
        /// </summary>
        static SerialPort()
        {
            // GBK等代码页编码
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// 收到数据
        /// </summary>
        public event EventHandler<SerialPortEventArgs> OnReceived;

        /// <summary>
        /// 打开串口（只写）
        /// </summary>
        /// <param name="portName">串口，如 /dev/ttyS1</param>
        /// <param name="baudRate">波特率</param>
        public SerialPort(string portName, int baudRate) : this(portName, baudRate, false, null)
        {
        }

        /// <summary>
        /// 打开串口
        /// </summary>
        /// <param name="portName">串口，如 /dev/ttyS1</param>
        /// <param name="baudRate">波特率</param>
        /// <param name="receive">是否接收数据（收到的数据经OnReceived通知）</param>
        /// <param name="reader">读取方法，为null时按每次最多1024字节读取</param>
        public SerialPort(string portName, int baudRate, bool receive, SerialPortReader reader)
        {
            PortName = portName;
            BaudRate = baudRate;
            // A null reader falls back to reads of up to 1024 bytes.
            _reader = reader ?? SerialPortReaders.Default;
            try
            {
                var manager = (Android.Hardware.SerialManager)Android.App.Application.Context.GetSystemService(Context.SerialService);
                if (manager == null)
                {
                    throw new IOException("没有串口服务");
                }
                _port = manager.OpenSerialPort(portName, baudRate);
            }
            catch (Exception ex)
            {
                _port = null;
                LogUtil.Error($"打开串口{portName}({baudRate})失败", ex);
                // Returning here skips StartReceive, so a port that failed to open has no read
                // loop.
                return;
            }
            if (receive)
            {
                StartReceive();
            }
        }

        /// <summary>
        /// 串口
        /// </summary>
        public string PortName { get; }

        /// <summary>
        /// 波特率
        /// </summary>
        public int BaudRate { get; }

        /// <summary>
        /// 是否已打开
        /// </summary>
        public bool IsOpen => _port != null;

        /// <summary>
        /// 写入数据
        /// </summary>
        public void Write(byte[] data, int length)
        {
            if (!IsOpen)
            {
                throw new IOException($"串口{PortName}未打开");
            }
            // The length argument lets a caller send only a prefix of a larger buffer.
            _port.Write(data, length);
        }

        /// <summary>
        /// 写入字符串（GBK编码）
        /// </summary>
        public void Write(string data)
        {
            // A null string sends zero bytes.
            var bytes = Encoding.GetEncoding("GBK").GetBytes(data ?? string.Empty);
            Write(bytes, bytes.Length);
        }

        /// <summary>
        /// 关闭串口
        /// </summary>
        public void Close()
        {
            // Cancelling before closing makes the read loop treat the resulting read error or -1
            // as shutdown, so nothing is logged.
            _cts?.Cancel();
            _cts = null;
            // _port is set to null before Close is called. IsOpen turns false at once, Write
            // throws from then on, and a second Close does nothing.
            var port = _port;
            _port = null;
            try
            {
                port?.Close();
            }
            catch (Exception ex)
            {
                LogUtil.Error($"关闭串口{PortName}异常", ex);
            }
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// 后台读取，读到数据即通知
        /// </summary>
        private void StartReceive()
        {
            _cts = new CancellationTokenSource();
            var token = _cts.Token;
            // The loop keeps its own reference to the port it started with, which still works
            // after Close clears _port.
            var port = _port;
            Task.Run(() =>
            {
                while (!token.IsCancellationRequested)
                {
                    try
                    {
                        // The reader returns null once the port is closed and an empty array when
                        // nothing was read.
                        var data = _reader(buffer => port.Read(buffer));
                        if (data == null)
                        {
                            // 串口已关闭
                            break;
                        }
                        if (data.Length > 0 && !token.IsCancellationRequested)
                        {
                            OnReceived?.Invoke(this, new SerialPortEventArgs(data));
                        }
                    }
                    catch (Exception ex)
                    {
                        if (!token.IsCancellationRequested)
                        {
                            LogUtil.Error($"读取串口{PortName}异常", ex);
                        }
                        // Any exception ends the loop for good; nothing restarts it.
                        break;
                    }
                }
            }, token);
        }
    }

    /// <summary>
    /// 通用读取方法
    /// </summary>
    public static class SerialPortReaders
    {
        /// <summary>
        /// 每次最多读取1024字节
        /// </summary>
        public static byte[] Default(Func<byte[], int> read)
        {
            return ReadChunk(read, 1024);
        }

        /// <summary>
        /// 读取最多size字节；读到0字节时稍等再返回空数组，串口关闭（-1）时返回null
        /// </summary>
        public static byte[] ReadChunk(Func<byte[], int> read, int size)
        {
            // A new buffer is made on each call, so chunks handed to listeners are never reused.
            var buffer = new byte[size];
            int count = read(buffer);
            if (count < 0)
            {
                return null;
            }
            if (count == 0)
            {
                // The pause keeps the loop from spinning while the port keeps returning 0 bytes.
                Thread.Sleep(20);
                return Array.Empty<byte>();
            }
            return buffer.Take(count).ToArray();
        }
    }
}
