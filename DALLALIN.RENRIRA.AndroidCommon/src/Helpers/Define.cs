using DALLALIN.RENRIRA.SELVITIA.Common;

namespace DALLALIN.RENRIRA.AndroidCommon.Helpers
{
    /// <summary>
    /// 客户端定义
    /// </summary>
    public static class Define
    {
        /// <summary>
        /// 日志目录（LogUtil写入的目录）
        /// </summary>
        public static string LogPath => LogUtil.LogPath;

        /// <summary>
        /// 标签打印默认精度（203dpi，8点/毫米）
        /// </summary>
        public const int DefaultDpi = 203;

        /// <summary>
        /// 商品列表每页行数
        /// </summary>
        public const int ProductPagerSize = 5;

        /// <summary>
        /// 字体样式
        /// </summary>
        public static string FontStyle { get; set; } = "normal";

        /// <summary>
        /// 图片样式
        /// </summary>
        public static string ImageStyle { get; set; } = "normal";

        /// <summary>
        /// 系统设置
        /// </summary>
        public static SystemConfig SystemConfig { get; } = new SystemConfig();
    }

    /// <summary>
    /// 系统设置
    /// </summary>
    public class SystemConfig
    {
        /// <summary>
        /// 隐藏价格
        /// </summary>
        public bool HidePrice { get; set; } = false;

        /// <summary>
        /// 显示条码
        /// </summary>
        public bool ShowBarcode { get; set; } = true;

        /// <summary>
        /// 显示市斤
        /// </summary>
        public bool ShowUsejin { get; set; } = false;

        /// <summary>
        /// 显示重量
        /// </summary>
        public bool ShowWeight { get; set; } = true;

        /// <summary>
        /// 显示单位
        /// </summary>
        public bool ShowUnit { get; set; } = true;

        /// <summary>
        /// 显示图片
        /// </summary>
        public bool ShowPicture { get; set; } = false;

        /// <summary>
        /// 商品排序方式，空为不排序
        /// </summary>
        public string ProductOrderByType { get; set; } = string.Empty;

        /// <summary>
        /// 商品列表每行个数
        /// </summary>
        public int ProductGridColumns { get; set; } = 4;

        /// <summary>
        /// AI识别区域
        /// </summary>
        public int RectX { get; set; } = 0;

        public int RectY { get; set; } = 0;

        public int RectHeight { get; set; } = 0;

        public int RectWidth { get; set; } = 0;

        /// <summary>
        /// 客显波特率
        /// </summary>
        public string CustomDisplayBaudRate { get; set; } = "2400";

        /// <summary>
        /// 客显串口
        /// </summary>
        public string CustomDisplayDevice { get; set; } = string.Empty;

        /// <summary>
        /// 客显类型
        /// </summary>
        public string CustomDisplayType { get; set; } = "数字客显";

        /// <summary>
        /// 电子秤品牌
        /// </summary>
        public string SteelyardBrand { get; set; } = string.Empty;

        /// <summary>
        /// 电子秤波特率
        /// </summary>
        public string SteelyardBaudRate { get; set; } = "9600";

        /// <summary>
        /// 电子秤串口
        /// </summary>
        public string SteelyardDevice { get; set; } = string.Empty;
    }
}
