/*
 * Wraps Android and .NET MAUI device services in static helpers: the device id and name from the
 * DeviceInfo plugin, a cached intranet IP, connectivity, string preferences and files packaged
 * with the app. Most of the code computes dialog rectangles in device-independent units. The
 * display size is read once from the main display, divided by density and cached. The middle and
 * bottom positions both center a dialog horizontally. Each show/hide pair shares the same x and
 * size, and the hide rectangle is placed at the display height so the dialog lies just below the
 * screen.
 */
using Android.App;
using Microsoft.Maui.Storage;
using Plugin.Connectivity;
using Plugin.DeviceInfo;
using Rect = Microsoft.Maui.Graphics.Rect;
using Size = Microsoft.Maui.Graphics.Size;

namespace DALLALIN.RENRIRA.SELVITIA.Common
{
    public static partial class AndroidHelper
    {
        private static double _widthRate = 0;
        private static double _heightRate = 0;
        /// <summary>
        /// Display size cached in device-independent units; 0 marks a value not yet read by
        /// GetDisplayWidth or GetDisplayHeight.
        /// </summary>
        private static double _displayWidth = 0;
        private static double _displayHeight = 0;

        public static string GetDeviceId()
        {
            var result = CrossDeviceInfo.Current.Id;
            LogUtil.ConsoleLog("DeviceId：" + result);
            return result;
        }

        public static string GetDeviceName()
        {
            var result = CrossDeviceInfo.Current.DeviceName;
            LogUtil.ConsoleLog("DeviceName：" + result);
            return result;
        }
        /// <summary>
        /// Cached address; an empty value means it has not been fetched yet.
        /// </summary>
        private static string _ip = string.Empty;
        public static string GetIPAddress()
        {
            try
            {
                // Only a non-blank cached value short-circuits, so a blank result from
                // NetworkUtils is queried again on the next call.
                if (!string.IsNullOrWhiteSpace(_ip))
                {
                    return _ip;
                }
                _ip = NetworkUtils.GetIntranetIPAddress(Android.App.Application.Context);
                return _ip;
            }
            catch { }

            // Reached only when the lookup throws; the exception is swallowed and the caller gets
            // an empty string.
            return string.Empty;
        }

        public static bool NetIsConnected()
        {
            return CrossConnectivity.Current.IsConnected;
        }

        #region Preference
        public static string GetPreferenceValue(string key)
        {
            // A missing key yields an empty string rather than null, so callers cannot tell an
            // unset key from one stored as empty.
            return Preferences.Default.Get(key, string.Empty);
        }

        public static bool SetPreferenceValue(string key, string value)
        {
            Preferences.Default.Set(key, value);
            // Always returns true; nothing here reports a failed write.
            return true;
        }
        #endregion

        #region DialogResolution
        /// <summary>
        /// 计算标准化比例
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        public static Size GetStandardSize(Size size)
        {
            return GetStandardSize(size.Width, size.Height);
        }

        public static Size GetStandardSize(double width, double height)
        {
            // Returns the dimensions unchanged, so every dialog rectangle below uses the caller's
            // width and height directly as device-independent units.
            return new Size(width, height);
        }

        public static double GetIdiomWidth(double width)
        {
            // Scales a width by GetWidthRate(); for example, 100 with a rate of 1.5 gives 150.
            return width * GetWidthRate();
        }

        public static double GetIdiomHeight(double height)
        {
            return height * GetHeightRate();
        }

        public static double GetDensity()
        {
            return Microsoft.Maui.Devices.DeviceDisplay.Current.MainDisplayInfo.Density;
        }

        public static double GetCommonRate()
        {
            // Takes the smaller rate so that a uniformly scaled element fits on both axes; rates
            // of 1.2 and 0.9 give 0.9.
            return Math.Min(GetWidthRate(), GetHeightRate());
        }

        public static double GetDisplayWidth()
        {
            // Pixel width divided by density gives device-independent units; for example, 1080 px
            // at density 2.75 is about 392.7. Zero doubles as the not-computed marker, so a
            // display that reports zero width is read again on each call.
            if (_displayWidth == 0) _displayWidth = Microsoft.Maui.Devices.DeviceDisplay.Current.MainDisplayInfo.Width / Microsoft.Maui.Devices.DeviceDisplay.Current.MainDisplayInfo.Density;
            return _displayWidth;
        }

        public static double GetDisplayHeight()
        {
            if (_displayHeight == 0) _displayHeight = Microsoft.Maui.Devices.DeviceDisplay.Current.MainDisplayInfo.Height / Microsoft.Maui.Devices.DeviceDisplay.Current.MainDisplayInfo.Density;
            return _displayHeight;
        }

        /// <summary>
        /// 获取对话框中间的隐藏区域
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        public static Rect GetDialogHideRectForMiddle(Size size)
        {
            return GetDialogHideRectForMiddle(size.Width, size.Height);
        }

        public static Rect GetDialogHideRectForMiddle(double width, double height)
        {
            var size = GetStandardSize(width, height);
            // Uses the same x as the show rectangle but puts y at the display height, so the
            // dialog starts just past the bottom edge. Moving it to GetDialogShowRectForMiddle
            // brings it into the center.
            return new Rect(GetDialogMiddlePosition(width, height).X, GetDisplayHeight(), size.Width, size.Height);
        }

        /// <summary>
        /// 获取对话框中间的显示区域
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        public static Rect GetDialogShowRectForMiddle(Size size)
        {
            return GetDialogShowRectForMiddle(size.Width, size.Height);
        }

        public static Rect GetDialogShowRectForMiddle(double width, double height)
        {
            var size = GetStandardSize(width, height);
            var point = GetDialogMiddlePosition(width, height);
            return new Rect(point.X, point.Y, size.Width, size.Height);
        }

        /// <summary>
        /// 获取对话框中间的显示区域Point 
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        private static Microsoft.Maui.Graphics.Point GetDialogMiddlePosition(Size size)
        {
            return GetDialogMiddlePosition(size.Width, size.Height);
        }

        private static Microsoft.Maui.Graphics.Point GetDialogMiddlePosition(double width, double height)
        {
            var size = GetStandardSize(width, height);
            var displayWidth = GetDisplayWidth();
            var displayHeight = GetDisplayHeight();

            // Centers on both axes: a 400×800 display and a 300×200 dialog give x = 50 and y =
            // 300. A dialog larger than the display gets negative coordinates.
            var x = (displayWidth - size.Width) / 2;
            var y = (displayHeight - size.Height) / 2;

            return new Microsoft.Maui.Graphics.Point(x, y);
        }

        /// <summary>
        /// 获取对话框底部的隐藏区域
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        public static Rect GetDialogHideRectForBottom(Size size)
        {
            return GetDialogHideRectForBottom(size.Width, size.Height);
        }

        public static Rect GetDialogHideRectForBottom(double width, double height)
        {
            var size = GetStandardSize(width, height);
            // Hidden position just below the screen, matching the x and size of the bottom show
            // rectangle.
            return new Rect(GetDialogBottomPosition(width, height).X, GetDisplayHeight(), size.Width, size.Height);
        }

        /// <summary>
        /// 获取对话框底部的显示区域
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        public static Rect GetDialogShowRectForBottom(Size size)
        {
            return GetDialogShowRectForBottom(size.Width, size.Height);
        }

        public static Rect GetDialogShowRectForBottom(double width, double height)
        {
            var size = GetStandardSize(width, height);
            var point = GetDialogBottomPosition(width, height);
            return new Rect(point.X, point.Y, size.Width, size.Height);
        }

        /// <summary>
        /// 获取对话框底部的显示区域Point 
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        private static Microsoft.Maui.Graphics.Point GetDialogBottomPosition(Size size)
        {
            return GetDialogBottomPosition(size.Width, size.Height);
        }

        private static Microsoft.Maui.Graphics.Point GetDialogBottomPosition(double width, double height)
        {
            var size = GetStandardSize(width, height);
            var displayWidth = GetDisplayWidth();
            var displayHeight = GetDisplayHeight();

            var x = (displayWidth - size.Width) / 2;
            // Aligns the dialog's bottom edge with the display's: a 400×800 display and a 300×200
            // dialog give x = 50 and y = 600.
            var y = displayHeight - size.Height;

            return new Microsoft.Maui.Graphics.Point(x, y);
        }
        #endregion


        /// <summary>
        /// 读取程序包中的文件
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static async Task<string> GetAssetFileContentAsync(string file)
        {
            // Only opening the stream is awaited; the whole file is then read synchronously. The
            // stream and reader are disposed when the method returns.
            using var stream = await FileSystem.OpenAppPackageFileAsync(file);
            using var reader = new StreamReader(stream);
            return reader.ReadToEnd();
        }

        /// <summary>
        /// 读取程序包中的文件
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static async Task<string> GetAssetFileContent(string file)
        {
            // Same body as GetAssetFileContentAsync; despite its name it returns a Task and must
            // be awaited.
            using var stream = await FileSystem.OpenAppPackageFileAsync(file);
            using var reader = new StreamReader(stream);
            return reader.ReadToEnd();
        }

        /// <summary>
        /// 判断程序包含是否存在文件
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static Task<bool> ExistsAssetFile(string file)
        {
            // Lets callers check for a packaged file before asking the readers above to open it.
            return FileSystem.AppPackageFileExistsAsync(file);
        }
    }
}
