/*
 * Defines a MAUI platform permission covering storage, phone state and camera, and checks or
 * requests it in one call. CheckAndRequestPermission checks the current status first and asks the
 * user only when the permission is not already granted.
 */
using Android;
using Android.OS;
using Microsoft.Maui.ApplicationModel;
using DALLALIN.RENRIRA.AndroidCommon;
using static Microsoft.Maui.ApplicationModel.Permissions;

namespace DALLALIN.RENRIRA.AndroidBusiness.Utils;

public class SFAIPermission
{
    public class FilePermissions : BasePlatformPermission
    {
        public virtual (string androidPermission, bool isRuntime)[] RequiredPermissions
        {
            get => GetRequiredPermissions();
        }

        /// <summary>
        /// 存储权限
        /// </summary>
        /// <returns></returns>
        private (string androidPermission, bool isRuntime)[] GetRequiredPermissions()
        {
            List<string> permissionList = new List<string>();
            // Below API level 23 the list stays empty; from 23 these four are added, and from 30
            // ManageExternalStorage as well.
            if ((int)Build.VERSION.SdkInt >= 23)
            {
                permissionList.Add(Manifest.Permission.ReadExternalStorage);
                permissionList.Add(Manifest.Permission.WriteExternalStorage);
                permissionList.Add(Manifest.Permission.ReadPhoneState);
                permissionList.Add(Manifest.Permission.Camera);
            }

            if ((int)Build.VERSION.SdkInt >= 30)
            {
                permissionList.Add(Manifest.Permission.ManageExternalStorage);
            }

            List<(string androidPermission, bool isRuntime)> result = new();
            foreach (var item in permissionList)
            {
                // Every entry is marked as a runtime permission.
                result.Add((item, true));
            }

            return result.ToArray();
        }
    }

    public static async Task<bool> CheckAndRequestPermission()
    {
        try
        {
            var readPermissions = await CheckStatusAsync<FilePermissions>();
            if (readPermissions == PermissionStatus.Granted)
                return true;

            var isReadGranted = await RequestAsync<FilePermissions>();
            if (isReadGranted == PermissionStatus.Granted)
                return true;
        }
        catch (Exception ex)
        {
            LogUtil.Error(ex, "检查文件读取权限错误");
        }

        // Reached when the request is not granted or an exception was logged, and it still returns
        // true, so the returned value does not reflect the permission status.
        return true;
    }
}
