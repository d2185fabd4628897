// Stand-in for the CommunityToolkit.Maui package (not served): a toast that can be shown.
namespace CommunityToolkit.Maui.Core
{
    public interface IToast
    {
        Task Show(CancellationToken token = default);
    }
}
