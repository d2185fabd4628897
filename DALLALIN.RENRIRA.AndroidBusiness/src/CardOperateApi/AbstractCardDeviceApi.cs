using System;
using ZXing.Datamatrix.Encoder;

namespace DALLALIN.RENRIRA.AndroidBusiness.CardOperateApi
{
    /// <summary>
    /// 读卡器设备抽象
    /// </summary>
    public abstract class AbstractCardDeviceApi
    {
        /// <summary>
        /// 测试连接
        /// </summary>
        /// <param name="port"></param>
        /// <param name="baud"></param>
        /// <returns></returns>
        public abstract Tuple<bool,string> TestConnect(short port, int baud);

        /// <summary>
        /// 读卡
        /// </summary>
        /// <returns></returns>
        public abstract Tuple<bool, string> ReadCardNo();

        /// <summary>
        /// 持续读卡
        /// </summary>
        /// <returns></returns>
        public abstract Tuple<bool, string> ReadCardNoContinue();

        /// <summary>
        /// 写还原卡
        /// </summary>
        /// <param name="tenantId"></param>
        /// <returns></returns>
        public abstract Tuple<bool, string> ResetToEmptyCard(string tenantId);

        /// <summary>
        /// 写卡
        /// </summary>
        /// <param name="cardNo"></param>
        /// <param name="tenantId"></param>
        /// <returns></returns>
        public abstract Tuple<bool, string> WriteCard(string cardNo, string tenantId);
    }
}
