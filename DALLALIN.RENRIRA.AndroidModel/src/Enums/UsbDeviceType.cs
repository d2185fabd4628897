namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// USB设备类型
    /// </summary>
    public enum UsbDeviceType
    {
        /// <summary>
        /// 打印机
        /// </summary>
        Printer = 0,

        /// <summary>
        /// 扫码盒等HID设备
        /// </summary>
        Hid = 1,
    }
}
