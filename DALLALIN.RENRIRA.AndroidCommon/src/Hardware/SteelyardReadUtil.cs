namespace DALLALIN.RENRIRA.AndroidCommon
{
    /// <summary>
    /// 电子秤串口读取方法
    /// 每次读取最多一帧的字节数，帧的拼接与解析由接收方完成
    /// </summary>
    public static class SteelyardReadUtil
    {
        /// <summary>
        /// 顶尖PS1X：01 02 ... 03 04，共15字节
        /// </summary>
        public static byte[] PS1XReader(Func<byte[], int> read) => SerialPortReaders.ReadChunk(read, 15);

        /// <summary>
        /// 凯士PRPLUS（404）：每帧25字节
        /// </summary>
        public static byte[] CasPRPLUS404Reader(Func<byte[], int> read) => SerialPortReaders.ReadChunk(read, 25);

        /// <summary>
        /// 凯士PRPLUS（216）：每帧7字节
        /// </summary>
        public static byte[] CasPRPLUS216Reader(Func<byte[], int> read) => SerialPortReaders.ReadChunk(read, 7);

        /// <summary>
        /// 顶尖PBX：3C开头，8字节以上
        /// </summary>
        public static byte[] PBXReader(Func<byte[], int> read) => SerialPortReaders.ReadChunk(read, 32);

        /// <summary>
        /// 大华ACS：02开头，11字节
        /// </summary>
        public static byte[] DHACSReader(Func<byte[], int> read) => SerialPortReaders.ReadChunk(read, 11);

        /// <summary>
        /// 大华（0A 0D），22字节
        /// </summary>
        public static byte[] DHReader(Func<byte[], int> read) => SerialPortReaders.ReadChunk(read, 22);

        /// <summary>
        /// 大华DB：77开头0A结尾，13字节
        /// </summary>
        public static byte[] DHDBReader(Func<byte[], int> read) => SerialPortReaders.ReadChunk(read, 13);

        /// <summary>
        /// ADSP：01开头的重量帧，7E开头的指令回复
        /// </summary>
        public static byte[] ADSPReader(Func<byte[], int> read) => SerialPortReaders.ReadChunk(read, 32);

        /// <summary>
        /// 友声：55 AA开头，10或18字节
        /// </summary>
        public static byte[] YTReader(Func<byte[], int> read) => SerialPortReaders.ReadChunk(read, 18);

        /// <summary>
        /// 顶尖ACS-G：8字节
        /// </summary>
        public static byte[] DBASCGReader(Func<byte[], int> read) => SerialPortReaders.ReadChunk(read, 8);
    }
}
