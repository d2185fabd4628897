// Stand-in for MAUI's Android platform part of Essentials. On plain net10.0 the Essentials APIs
// (FileSystem, Preferences, AppInfo, Connectivity, DeviceDisplay, DeviceInfo, MainThread, FilePicker, Permissions) have no platform
// implementation; this gives them one through the hooks they have, keeping app data in a folder.
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace HostPlatform
{
    public static class EssentialsPlatform
    {
        /// <summary>
        /// Gives Essentials their platform part. dataDir holds the app's data and preferences;
        /// packageDir holds the files the app ships (Resources/Raw, wwwroot); the file picker offers the
        /// files placed in dataDir/pick.
        /// </summary>
        public static void Init(string dataDir, string packageDir, string packageName, string version = "1.0.0")
        {
            Directory.CreateDirectory(dataDir);
            Hook(typeof(FileSystem), "SetCurrent", new FileSystemPart(dataDir, packageDir));
            Hook(typeof(Preferences), "SetDefault", new PreferencesPart(Path.Combine(dataDir, "preferences.json")));
            Hook(typeof(AppInfo), "SetCurrent", new AppInfoPart(packageName, version));
            Hook(typeof(Connectivity), "SetCurrent", new ConnectivityPart());
            Hook(typeof(DeviceDisplay), "SetCurrent", new DeviceDisplayPart());
            FilePickerPlatform.Init(Path.Combine(dataDir, "pick"));
            PermissionsPlatform.Init();
            Hook(typeof(DeviceInfo), "SetCurrent", new DeviceInfoPart());
            // There is no UI thread: work sent to the main thread runs where it is sent.
            typeof(MainThread).GetMethod("SetCustomImplementation", BindingFlags.Static | BindingFlags.NonPublic)!
                .Invoke(null, new object[] { (Func<bool>)(() => true), (Action<Action>)(action => action()) });
        }

        private static void Hook(Type type, string method, object implementation)
        {
            type.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)!.Invoke(null, new[] { implementation });
        }

        private class FileSystemPart(string dataDir, string packageDir) : IFileSystem
        {
            public string CacheDirectory => Directory.CreateDirectory(Path.Combine(dataDir, "cache")).FullName;

            public string AppDataDirectory => dataDir;

            public Task<Stream> OpenAppPackageFileAsync(string filename) => Task.FromResult<Stream>(File.OpenRead(PackageFile(filename)));

            public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(File.Exists(PackageFile(filename)));

            /// <summary>
            /// A file the app ships: the package holds Resources/Raw at its root, beside the rest.
            /// </summary>
            private string PackageFile(string filename)
            {
                var raw = Path.Combine(packageDir, "Resources", "Raw", filename);
                return File.Exists(raw) ? raw : Path.Combine(packageDir, filename);
            }
        }

        /// <summary>
        /// Preferences kept as one JSON file of strings, per shared name.
        /// </summary>
        private class PreferencesPart(string file) : IPreferences
        {
            private readonly object _locker = new();

            private Dictionary<string, string> Load() => File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) ?? new() : new();

            private void Save(Dictionary<string, string> values) => File.WriteAllText(file, JsonSerializer.Serialize(values));

            private static string Key(string key, string? sharedName) => string.IsNullOrEmpty(sharedName) ? key : $"{sharedName}/{key}";

            public bool ContainsKey(string key, string? sharedName = null)
            {
                lock (_locker) return Load().ContainsKey(Key(key, sharedName));
            }

            public void Remove(string key, string? sharedName = null)
            {
                lock (_locker)
                {
                    var values = Load();
                    if (values.Remove(Key(key, sharedName))) Save(values);
                }
            }

            public void Clear(string? sharedName = null)
            {
                lock (_locker)
                {
                    var values = Load();
                    foreach (var k in values.Keys.Where(k => string.IsNullOrEmpty(sharedName) ? !k.Contains('/') : k.StartsWith(sharedName + "/")).ToList()) values.Remove(k);
                    Save(values);
                }
            }

            public void Set<T>(string key, T value, string? sharedName = null)
            {
                lock (_locker)
                {
                    var values = Load();
                    values[Key(key, sharedName)] = JsonSerializer.Serialize(value);
                    Save(values);
                }
            }

            public T Get<T>(string key, T defaultValue, string? sharedName = null)
            {
                lock (_locker)
                {
                    return Load().TryGetValue(Key(key, sharedName), out var json) ? JsonSerializer.Deserialize<T>(json)! : defaultValue;
                }
            }
        }

        private class AppInfoPart(string packageName, string version) : IAppInfo
        {
            public string PackageName => packageName;
            public string Name => packageName;
            public string VersionString => version;
            public Version Version => Version.Parse(version);
            public string BuildString => Version.Build.ToString();
            public void ShowSettingsUI() { }
            public AppTheme RequestedTheme => AppTheme.Light;
            public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;
            public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
        }

        private class ConnectivityPart : IConnectivity
        {
            public IEnumerable<ConnectionProfile> ConnectionProfiles => new[] { ConnectionProfile.Ethernet };
            public NetworkAccess NetworkAccess => NetworkInterface.GetIsNetworkAvailable() ? NetworkAccess.Internet : NetworkAccess.None;
            public event EventHandler<ConnectivityChangedEventArgs>? ConnectivityChanged { add { } remove { } }
        }

        /// <summary>
        /// A phone-sized display: 1080 x 1920 pixels at density 3 (360 x 640 units).
        /// </summary>
        private class DeviceDisplayPart : IDeviceDisplay
        {
            public bool KeepScreenOn { get; set; }
            public DisplayInfo MainDisplayInfo => new DisplayInfo(1080, 1920, 3, DisplayOrientation.Portrait, DisplayRotation.Rotation0);
            public event EventHandler<DisplayInfoChangedEventArgs>? MainDisplayInfoChanged { add { } remove { } }
        }

        /// <summary>
        /// The Android device the apps run on (this machine's name as its model).
        /// </summary>
        private class DeviceInfoPart : IDeviceInfo
        {
            public string Model => Environment.MachineName;
            public string Manufacturer => "stand-in";
            public string Name => Environment.MachineName;
            public string VersionString => "13";
            public Version Version => new(13, 0);
            public DevicePlatform Platform => DevicePlatform.Android;
            public DeviceIdiom Idiom => DeviceIdiom.Tablet;
            public DeviceType DeviceType => DeviceType.Physical;
        }
    }
}
