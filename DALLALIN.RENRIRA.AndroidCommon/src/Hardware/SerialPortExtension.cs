/*
 * Opens a SerialPort from string settings and forwards its received data through ReceiveDataEvent,
 * with this object as the sender. Only the port name and baud rate are used to open the port; the
 * other settings are only logged. Open closes any previous port first, so an instance holds at
 * most one port.
 */
using DALLALIN.RENRIRA.SELVITIA.Common;

namespace DALLALIN.RENRIRA.AndroidCommon
{
    /// <summary>
    /// 串口（参数以字符串给出的打开方式），收到的数据经ReceiveDataEvent通知
    /// </summary>
    public class SerialPortExtension
    {
        private SerialPort _serialPort;

        /// <summary>
        /// 收到数据
        /// </summary>
        public event EventHandler<SerialPortEventArgs> ReceiveDataEvent;

        /// <summary>
        /// 是否已打开
        /// </summary>
        public bool IsOpen => _serialPort != null && _serialPort.IsOpen;

        /// <summary>
        /// 打开串口
        /// </summary>
        /// <param name="port">串口，如 /dev/ttyS1</param>
        /// <param name="baudRate">波特率</param>
        /// <param name="dataBits">数据位</param>
        /// <param name="stopBits">停止位</param>
        /// <param name="flags">打开标志</param>
        /// <param name="parity">校验位：None/Odd/Even/Mark/Space</param>
        /// <param name="reader">读取方法</param>
        /// <returns>是否打开成功</returns>
        public bool Open(string port, string baudRate, string dataBits, string stopBits, string flags, string parity, SerialPortReader reader)
        {
            Close();
            // A baud rate that converts to zero or less, such as "0", is rejected before any port
            // is opened.
            int baud = baudRate.ToInt();
            if (string.IsNullOrWhiteSpace(port) || baud <= 0)
            {
                LogUtil.Error($"串口参数错误：{port},{baudRate}");
                return false;
            }
            LogUtil.Info($"打开串口：{port},{baudRate},{dataBits},{stopBits},{flags},{parity}");
            _serialPort = new SerialPort(port, baud, true, reader);
            if (!_serialPort.IsOpen)
            {
                // Clearing the field keeps IsOpen false and leaves Close nothing to release.
                _serialPort = null;
                return false;
            }
            // The receive loop already started in the SerialPort constructor, and chunks raised
            // before this subscription are not forwarded.
            _serialPort.OnReceived += SerialPort_OnReceived;
            return true;
        }

        /// <summary>
        /// 发送数据，串口未打开或写入失败时返回false
        /// </summary>
        public bool Send(byte[] data)
        {
            if (!IsOpen)
            {
                return false;
            }
            try
            {
                // Write throws when the port is not open; that and other errors are logged and
                // returned as false.
                _serialPort.Write(data, data.Length);
                return true;
            }
            catch (Exception ex)
            {
                LogUtil.Error("串口发送数据失败", ex);
                return false;
            }
        }

        /// <summary>
        /// 清空输出缓冲：数据写入时立即发出，没有待发送的数据
        /// </summary>
        public void DiscardOutBuffer()
        {
        }

        /// <summary>
        /// 关闭串口
        /// </summary>
        public void Close()
        {
            if (_serialPort != null)
            {
                // Unsubscribing first stops late chunks from reaching ReceiveDataEvent during and
                // after the close.
                _serialPort.OnReceived -= SerialPort_OnReceived;
                _serialPort.Close();
                _serialPort = null;
            }
        }

        private void SerialPort_OnReceived(object sender, SerialPortEventArgs e)
        {
            ReceiveDataEvent?.Invoke(this, e);
        }
    }
}
