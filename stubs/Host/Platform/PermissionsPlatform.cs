// Stand-in for MAUI's Android platform part of the runtime permissions. On plain net10.0 every check or request of a
// Permissions.BasePlatformPermission throws "not implemented in the portable version", and Essentials has no hook for
// it: Harmony patches the two portable methods the apps call, and every permission stands granted, as for an app
// whose user has allowed what it asks for.
using HarmonyLib;
using Microsoft.Maui.ApplicationModel;

namespace HostPlatform
{
    internal static class PermissionsPlatform
    {
        private static bool _patched;

        public static void Init()
        {
            if (_patched)
            {
                return;
            }
            _patched = true;
            var harmony = new Harmony("HostPlatform.Permissions");
            foreach (var name in new[] { nameof(Permissions.BasePlatformPermission.CheckStatusAsync), nameof(Permissions.BasePlatformPermission.RequestAsync) })
            {
                harmony.Patch(typeof(Permissions.BasePlatformPermission).GetMethod(name), prefix: new HarmonyMethod(typeof(PermissionsPlatform), nameof(Granted)));
            }
        }

        private static bool Granted(ref Task<PermissionStatus> __result)
        {
            __result = Task.FromResult(PermissionStatus.Granted);
            return false;
        }
    }
}
