/*
 * Carries one received chunk per event and defines the reader delegate that sets how many bytes a
 * single read may take.
 */
namespace DALLALIN.RENRIRA.AndroidCommon
{
    /// <summary>
    /// 串口数据接收事件参数
    /// </summary>
    public class SerialPortEventArgs : EventArgs
    {
        public SerialPortEventArgs(byte[] receivedBytes)
        {
            ReceivedBytes = receivedBytes;
        }

        /// <summary>
        /// 本次收到的数据
        /// </summary>
        public byte[] ReceivedBytes { get; }
    }

    /// <summary>
    /// 串口读取方法：用read把数据读入缓冲区（返回读到的字节数），返回本次读到的数据
    /// </summary>
    public delegate byte[] SerialPortReader(Func<byte[], int> read);
}
