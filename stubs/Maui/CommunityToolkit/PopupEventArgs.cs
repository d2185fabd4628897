// Stand-in for the CommunityToolkit.Maui package (not served): the Popup Opened/Closed event arguments.
namespace CommunityToolkit.Maui.Core
{
    public class PopupOpenedEventArgs : EventArgs
    {
        public static new PopupOpenedEventArgs Empty { get; } = new();
    }

    public class PopupClosedEventArgs(object? result, bool wasDismissedByTappingOutsideOfPopup) : EventArgs
    {
        public object? Result { get; } = result;

        public bool WasDismissedByTappingOutsideOfPopup { get; } = wasDismissedByTappingOutsideOfPopup;
    }
}
