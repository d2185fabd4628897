// Stand-in for the CommunityToolkit.Maui package (not served): how long a toast stays.
namespace CommunityToolkit.Maui.Core
{
    public enum ToastDuration
    {
        Short,
        Long
    }
}
