/*
 * Network status helpers. One picks the first IPv4 unicast address on an active non-loopback
 * interface; the other defers to AndroidHelper for connectivity.
 */
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Android.Content;

namespace DALLALIN.RENRIRA.SELVITIA.Common
{
    /// <summary>
    /// 网络工具
    /// </summary>
    public static class NetworkUtils
    {
        /// <summary>
        /// 取本机内网IPv4地址，没有时返回空字符串
        /// </summary>
        public static string GetIntranetIPAddress(Context context)
        {
            // Interface order decides the result when several adapters are up, for example Wi-Fi
            // and mobile data. IPv6 addresses are skipped, and finding none gives an empty string.
            var address = NetworkInterface.GetAllNetworkInterfaces()
                .Where(o => o.OperationalStatus == OperationalStatus.Up && o.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .SelectMany(o => o.GetIPProperties().UnicastAddresses)
                .Select(o => o.Address)
                .FirstOrDefault(o => o.AddressFamily == AddressFamily.InterNetwork);
            return address?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// 是否联网（同AndroidHelper.NetIsConnected）
        /// </summary>
        public static bool IsConnectedToInternet()
        {
            return AndroidHelper.NetIsConnected();
        }
    }
}
