// Stand-in for MAUI's Android platform part of the file picker. On plain net10.0, FilePicker, the predefined
// FilePickerFileType values and FileResult.OpenReadAsync throw "not implemented in the portable version". This gives
// FilePicker.Default a picker that hands back the files placed in one folder, newest first, as a user's choice in
// Android's picker would (none there: the user cancelled). The predefined types and reading a picked file have no
// hook in Essentials, so they get their platform part through Harmony patches of the portable methods.
using System.Reflection;
using HarmonyLib;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;

namespace HostPlatform
{
    internal static class FilePickerPlatform
    {
        /// <summary>
        /// The MIME types of the predefined file types, by the portable method that makes each.
        /// </summary>
        private static readonly Dictionary<string, string[]> PredefinedTypes = new()
        {
            ["PlatformImageFileType"] = ["image/png", "image/jpeg"],
            ["PlatformPngFileType"] = ["image/png"],
            ["PlatformJpegFileType"] = ["image/jpeg"],
            ["PlatformVideoFileType"] = ["video/*"],
            ["PlatformPdfFileType"] = ["application/pdf"],
        };

        private static readonly Dictionary<string, string> ContentTypes = new(StringComparer.OrdinalIgnoreCase)
        {
            [".png"] = "image/png",
            [".jpg"] = "image/jpeg",
            [".jpeg"] = "image/jpeg",
            [".gif"] = "image/gif",
            [".bmp"] = "image/bmp",
            [".webp"] = "image/webp",
            [".mp4"] = "video/mp4",
            [".pdf"] = "application/pdf",
        };

        private static bool _patched;

        public static void Init(string pickDir)
        {
            Directory.CreateDirectory(pickDir);
            typeof(FilePicker).GetMethod("SetDefault", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)!.Invoke(null, new object[] { new FilePickerPart(pickDir) });
            if (_patched)
            {
                return;
            }
            _patched = true;
            var harmony = new Harmony("HostPlatform.FilePicker");
            foreach (var method in typeof(FilePickerFileType).GetMethods(BindingFlags.Static | BindingFlags.NonPublic).Where(o => PredefinedTypes.ContainsKey(o.Name)))
            {
                harmony.Patch(method, prefix: new HarmonyMethod(typeof(FilePickerPlatform), nameof(PredefinedType)));
            }
            harmony.Patch(typeof(FileBase).GetMethod("PlatformOpenReadAsync", BindingFlags.Instance | BindingFlags.NonPublic),
                prefix: new HarmonyMethod(typeof(FilePickerPlatform), nameof(OpenRead)));
        }

        private static bool PredefinedType(MethodBase __originalMethod, ref FilePickerFileType __result)
        {
            __result = new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>>
            {
                [DeviceInfo.Current.Platform] = PredefinedTypes[__originalMethod.Name],
            });
            return false;
        }

        private static bool OpenRead(FileBase __instance, ref Task<Stream> __result)
        {
            __result = Task.FromResult<Stream>(File.OpenRead(__instance.FullPath));
            return false;
        }

        private class FilePickerPart(string pickDir) : IFilePicker
        {
            public async Task<FileResult> PickAsync(PickOptions options = null) => (await PickMultipleAsync(options)).FirstOrDefault();

            /// <summary>
            /// The folder's files of the asked types (a "type/*" entry takes any subtype), newest first.
            /// </summary>
            public Task<IEnumerable<FileResult>> PickMultipleAsync(PickOptions options = null)
            {
                var types = options?.FileTypes?.Value?.ToList() ?? [];
                var files = new DirectoryInfo(pickDir).GetFiles()
                    .Where(o => !o.Name.StartsWith('.'))
                    .OrderByDescending(o => o.LastWriteTimeUtc)
                    .Select(o => new FileResult(o.FullName, ContentTypes.GetValueOrDefault(o.Extension, "application/octet-stream")))
                    .Where(o => types.Count == 0 || types.Any(t => t == o.ContentType || (t.EndsWith("/*") && o.ContentType.StartsWith(t[..^1]))))
                    .ToList();
                return Task.FromResult<IEnumerable<FileResult>>(files);
            }
        }
    }
}
