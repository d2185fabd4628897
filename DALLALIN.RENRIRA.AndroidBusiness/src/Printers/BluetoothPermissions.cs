/*
 * Builds the list of Android Bluetooth permissions that this platform permission must request,
 * chosen by the device's major OS version. Android 12 and later get the scan and connect
 * permissions, while older versions get the legacy Bluetooth and admin pair. RequiredPermissions
 * rebuilds the array on every read, and each entry is flagged as a runtime permission.
 */
#nullable enable
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using System;
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.AndroidBusiness.Printers
{
    public class BluetoothPermissions : Permissions.BasePlatformPermission
    {
        /// <summary>
        /// Overridable, so a subclass can replace the version-based set.
        /// </summary>
        public virtual (string androidPermission, bool isRuntime)[] RequiredPermissions
        {
            get
            {
                return GetRequiredPermissions();
            }
        }

        private (string androidPermission, bool isRuntime)[] GetRequiredPermissions()
        {
            List<string> stringList = new List<string>();
            if (DeviceInfo.Version.Major >= 12)
            {
                stringList.Add("android.permission.BLUETOOTH_SCAN");
                stringList.Add("android.permission.BLUETOOTH_CONNECT");
            }
            else
            {
                stringList.Add("android.permission.BLUETOOTH");
                stringList.Add("android.permission.BLUETOOTH_ADMIN");
            }
            List<(string, bool)> valueTupleList = new List<(string, bool)>();
            foreach (string permission in stringList)
                valueTupleList.Add((permission, true));
            return valueTupleList.ToArray();
        }
    }
}
