using CommunityToolkit.Maui.Layouts;
using CommunityToolkit.Maui.Views;

namespace DALLALIN.RENRIRA.AndroidClient.Common
{
    /// <summary>
    /// Declares no members, so it holds no state of its own.
    /// </summary>
    public class BarcodeReader
    {
    }
}
