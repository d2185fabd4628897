using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidCommon;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text.Json;

namespace DALLALIN.RENRIRA.AndroidClient.Platforms.Android
{
    public class DeviceManager
    {
        /// <summary>
        /// Driver type codes as strings. The codes are not contiguous (4 and 7 to 10 are absent),
        /// so match by value, never by position. The list is static and shared by all instances.
        /// </summary>
        static List<string> mDrivers = new List<string>() {
            "0", //客显
            "1", //条码枪
            "2", //彩色液晶副屏
            "3", //一联机打
            "5", //切刀
            "6", //钱箱
            "11", //客显非标
            "13", //自定义脚本的条码枪
            "14", //ESC/POS连续打印 马生小票机
            "15", //ESC/POS切纸
            "18", //蓝牙打印机小票机
        };

    }
}
