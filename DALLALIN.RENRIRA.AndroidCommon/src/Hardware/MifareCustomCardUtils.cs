/*
 * Reads and initializes M1 cards using a per-site sector layout, delegating all reader I/O to
 * MifareCardUtils. Block 1 holds the first 16 bytes of the card number. Block 2 holds either the
 * rest of the number (mode 2 or more) or the tenant ID. Block 3 is the sector trailer holding the
 * keys. InitEmptyCard writes blocks 1, 2 and 3 in that order with the old key, so the key change
 * comes last and an earlier failure leaves the sector writable with the old key.
 */
using System.Text;

namespace DALLALIN.RENRIRA.AndroidCommon
{
    /// <summary>
    /// 按单独设置（扇区、读卡区、密码）读写M1卡
    /// 卡号写在扇区的第1块（读卡区为2时，第1、2块），商户号写在第2块（读卡区为1时）
    /// </summary>
    public static class MifareCustomCardUtils
    {
        /// <summary>
        /// 寻卡
        /// </summary>
        public static Tuple<int, string> Card(int handle)
        {
            return MifareCardUtils.Card(handle);
        }

        /// <summary>
        /// 读卡号
        /// </summary>
        /// <param name="handle">句柄</param>
        /// <param name="keyMode">密码类型：0为A密码</param>
        /// <param name="mode">读卡区：1为一块，2为两块</param>
        /// <param name="sector">扇区</param>
        /// <param name="key">扇区密码</param>
        public static Tuple<int, string> Read(int handle, int keyMode, int mode, int sector, byte[] key)
        {
            var first = MifareCardUtils.ReadBlock(handle, keyMode, sector, 1, key);
            // Mode below 2 stops after block 1. A failed read returns that block's status with an
            // empty string.
            if (first.Item1 != 0 || mode < 2)
            {
                return first;
            }
            var second = MifareCardUtils.ReadBlock(handle, keyMode, sector, 2, key);
            if (second.Item1 != 0)
            {
                return second;
            }
            // Each block's NULs are trimmed before joining, so a 20-character number reads back as
            // 16 + 4 characters.
            return new Tuple<int, string>(0, first.Item2 + second.Item2);
        }

        /// <summary>
        /// 初始化空白卡：写入卡号、商户号，并把扇区密码由oldpass改为newpass
        /// </summary>
        public static Tuple<int, string> InitEmptyCard(byte[] oldpass, byte[] newpass, int handle, string cardNo, string tenantId, int mode, int sector)
        {
            var search = Card(handle);
            if (search.Item1 != 0)
            {
                return new Tuple<int, string>(search.Item1, "未找到卡片");
            }
            var cardBytes = Encoding.ASCII.GetBytes(cardNo ?? string.Empty);
            // Mode 2 or more allows 32 ASCII bytes across two blocks; otherwise the limit is 16.
            int maxLength = mode >= 2 ? 32 : 16;
            if (cardBytes.Length > maxLength)
            {
                return new Tuple<int, string>(-3, $"卡号超过{maxLength}位");
            }
            // Writes here use key mode 0 (the A key).
            int result = MifareCardUtils.WriteBlock(handle, 0, sector, 1, oldpass, cardBytes.Take(16).ToArray());
            if (result == 0)
            {
                // In mode 2 or more, block 2 gets the bytes after the first 16. A number of 16
                // bytes or fewer leaves nothing, so the block is written as 16 zeros.
                var block2 = mode >= 2 ? cardBytes.Skip(16).ToArray() : Encoding.ASCII.GetBytes(tenantId ?? string.Empty);
                result = MifareCardUtils.WriteBlock(handle, 0, sector, 2, oldpass, block2);
            }
            if (result == 0)
            {
                // 控制块：A密码 + 控制位FF078069 + B密码
                var trailer = newpass.Concat(new byte[] { 0xff, 0x07, 0x80, 0x69 }).Concat(newpass).ToArray();
                // With a 6-byte newpass the trailer is 6 + 4 + 6 = 16 bytes, one full block.
                result = MifareCardUtils.WriteBlock(handle, 0, sector, 3, oldpass, trailer);
            }
            return new Tuple<int, string>(result, result == 0 ? "写卡成功" : "写卡失败");
        }

        /// <summary>
        /// 蜂鸣
        /// </summary>
        public static int Beep(int handle, int msec)
        {
            return MifareCardUtils.Beep(handle, msec);
        }

        /// <summary>
        /// 卡片休眠
        /// </summary>
        public static int Halt(int handle)
        {
            return MifareCardUtils.Halt(handle);
        }
    }
}
