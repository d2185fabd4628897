using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.Options;

namespace DALLALIN.RENRIRA.AndroidClient.Data;

/// <summary>
/// 应用层数据管理中心
/// </summary>
public class BusinessDataService
{
    /// <summary>
    /// The static initializer builds a ThemeInfo only to read its folder name, so the theme name
    /// starts as "Default".
    /// </summary>
    public static string CurrentThemeNane { get; set; } = ThemeStaticConst().ThemeFolderName;
    /// <summary>
    /// Returns a new ThemeInfo on each call, with ThemeFolderName set to "Default".
    /// </summary>
    static ThemeInfo ThemeStaticConst()
    {
        ThemeInfo themeInfo = new ThemeInfo();
        themeInfo.ThemeFolderName = "Default";
        return themeInfo;
    }
}
