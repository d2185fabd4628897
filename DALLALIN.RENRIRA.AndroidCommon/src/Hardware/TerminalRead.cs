namespace DALLALIN.RENRIRA.AndroidCommon
{
    /// <summary>
    /// 支付终端串口读取方法
    /// </summary>
    public static class TerminalRead
    {
        /// <summary>
        /// RF卡支付终端：一次读取一个应答包（最多512字节）
        /// </summary>
        public static byte[] RFCardTerminalReader(Func<byte[], int> read) => SerialPortReaders.ReadChunk(read, 512);
    }
}
