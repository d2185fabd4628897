// Stand-in for Mono.Android's Android.Manifest: the names of the Android permissions the apps ask for.
namespace Android
{
    public sealed class Manifest
    {
        public sealed class Permission
        {
            public const string Camera = "android.permission.CAMERA";

            public const string ManageExternalStorage = "android.permission.MANAGE_EXTERNAL_STORAGE";

            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";

            public const string ReadPhoneState = "android.permission.READ_PHONE_STATE";

            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}
