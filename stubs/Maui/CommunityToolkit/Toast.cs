// Stand-in for the CommunityToolkit.Maui package (not served): a short message shown over the app.
// There is no screen here, so showing it writes the text to the console (the host's log).
using CommunityToolkit.Maui.Core;

namespace CommunityToolkit.Maui.Alerts
{
    public class Toast : IToast
    {
        public string Text { get; init; } = string.Empty;

        public ToastDuration Duration { get; init; }

        public double TextSize { get; init; }

        /// <summary>
        /// A toast with that text, shown for that long in that font size.
        /// </summary>
        public static IToast Make(string message, ToastDuration duration = ToastDuration.Short, double textSize = 14)
        {
            return new Toast { Text = message, Duration = duration, TextSize = textSize };
        }

        public Task Show(CancellationToken token = default)
        {
            Console.WriteLine($"[Toast] {Text}");
            return Task.CompletedTask;
        }
    }
}
