/*
 * Device identity and screen-scale helpers. GetMacAddress takes the first active, non-loopback
 * interface that has a physical address. The width and height rates are computed on first use from
 * the display size and cached in static fields.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Common
{
    public static partial class AndroidHelper
    {
        /// <summary>
        /// 设备序列号
        /// </summary>
        public static string GetDeviceSn()
        {
            return GetDeviceId();
        }

        /// <summary>
        /// 本机网卡MAC地址（AA:BB:CC:DD:EE:FF），没有时返回空字符串
        /// </summary>
        public static string GetMacAddress()
        {
            var address = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()
                .Where(o => o.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up && o.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Loopback)
                .Select(o => o.GetPhysicalAddress().GetAddressBytes())
                .FirstOrDefault(o => o.Length > 0);
            // Each byte becomes two uppercase hex digits; for example, bytes 0A 1B become "0A:1B".
            return address == null ? string.Empty : string.Join(":", address.Select(b => b.ToString("X2")));
        }

        /// <summary>
        /// 宽度比例：显示宽度相对设计宽度（360）
        /// </summary>
        public static double GetWidthRate()
        {
            // 0 marks "not computed"; for example, a width of 1080 gives 3.0.
            if (_widthRate == 0) _widthRate = GetDisplayWidth() / 360d;
            return _widthRate;
        }

        /// <summary>
        /// 高度比例：显示高度相对设计高度（640）
        /// </summary>
        public static double GetHeightRate()
        {
            // For example, a height of 1920 gives 3.0.
            if (_heightRate == 0) _heightRate = GetDisplayHeight() / 640d;
            return _heightRate;
        }
    }
}
