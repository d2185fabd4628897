// Stand-in for Mono.Android's Android.OS.Build: facts about the device and its Android version.
// The device is this machine; the version is that of the platform the apps target (API 36).
using System.Runtime.InteropServices;

namespace Android.OS
{
    public static class Build
    {
        public static string Manufacturer => Environment.OSVersion.Platform.ToString();

        public static string Model => Environment.MachineName;

        public static IList<string> SupportedAbis => new[] { RuntimeInformation.OSArchitecture.ToString().ToLowerInvariant() };

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Baklava;

            public static string Release => "16";
        }
    }
}
