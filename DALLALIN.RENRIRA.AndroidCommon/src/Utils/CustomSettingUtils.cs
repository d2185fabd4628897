/*
 * Reads per-device settings from an INI file in the app data directory through one lazily created
 * shared instance. Each GetValue call rereads the whole file, so edits take effect on the next
 * call. A missing file, section or key all give an empty string.
 */
using Microsoft.Maui.Storage;

namespace DALLALIN.RENRIRA.AndroidCommon
{
    /// <summary>
    /// 设备单独设置
    /// 应用数据目录下的custom_setting.ini，格式：[节] 换行 键=值
    /// </summary>
    public class CustomSettingUtils
    {
        private static readonly Lazy<CustomSettingUtils> _instance = new Lazy<CustomSettingUtils>(() => new CustomSettingUtils());

        public static CustomSettingUtils Instance => _instance.Value;

        /// <summary>
        /// 设置文件
        /// </summary>
        public static string SettingFile => Path.Combine(FileSystem.AppDataDirectory, "custom_setting.ini");

        private CustomSettingUtils()
        {
        }

        /// <summary>
        /// 读取设置，没有设置时返回空字符串
        /// </summary>
        public string GetValue(string section, string key)
        {
            if (!File.Exists(SettingFile))
            {
                return string.Empty;
            }
            string currentSection = string.Empty;
            foreach (var rawLine in File.ReadAllLines(SettingFile))
            {
                var line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith(";") || line.StartsWith("#"))
                {
                    continue;
                }
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    // Keys that appear before any [section] line belong to the empty section name.
                    currentSection = line.Substring(1, line.Length - 2).Trim();
                    continue;
                }
                int index = line.IndexOf('=');
                // index > 0 skips lines with no = or with an empty key. Section and key match
                // case-insensitively, and the first match in the file wins.
                if (index > 0 && string.Equals(currentSection, section, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(line.Substring(0, index).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    // Everything after the first = is the value, so "Width = a=b " yields "a=b".
                    return line.Substring(index + 1).Trim();
                }
            }
            return string.Empty;
        }
    }
}
