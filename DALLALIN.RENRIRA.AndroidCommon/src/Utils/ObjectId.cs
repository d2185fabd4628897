/*
 * Builds 12-byte identifiers rendered as 24 lowercase hex characters. They hold a big-endian
 * Unix-seconds timestamp, five random bytes fixed for the process, and a three-byte counter that
 * starts at a random value.
 */
using System.Security.Cryptography;

namespace DALLALIN.RENRIRA.AndroidCommon
{
    /// <summary>
    /// 24位16进制的唯一编号：4字节秒级时间戳 + 5字节随机数（进程内不变） + 3字节计数
    /// </summary>
    public static class ObjectId
    {
        private static readonly byte[] _random = RandomNumberGenerator.GetBytes(5);
        private static int _counter = RandomNumberGenerator.GetInt32(0x1000000);

        public static string GenerateNewStringId()
        {
            var bytes = new byte[12];
            uint timestamp = (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            bytes[0] = (byte)(timestamp >> 24);
            bytes[1] = (byte)(timestamp >> 16);
            bytes[2] = (byte)(timestamp >> 8);
            bytes[3] = (byte)timestamp;
            Array.Copy(_random, 0, bytes, 4, 5);
            // Interlocked gives concurrent calls distinct counters. The mask keeps the low 24
            // bits, so the counter wraps after 16,777,216 ids, and it also stays in range when the
            // int overflows to negative.
            int counter = Interlocked.Increment(ref _counter) & 0xFFFFFF;
            bytes[9] = (byte)(counter >> 16);
            bytes[10] = (byte)(counter >> 8);
            bytes[11] = (byte)counter;
            return Convert.ToHexStringLower(bytes);
        }
    }
}
