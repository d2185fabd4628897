// Stand-in for Mono.Android's Android.Content.Intent: a request to start another activity.
namespace Android.Content
{
    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";

        public Intent(string action)
        {
            Action = action;
        }

        public string Action { get; }

        public ActivityFlags Flags { get; private set; }

        public Android.Net.Uri Data { get; private set; }

        public string Type { get; private set; }

        public string Package { get; private set; }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        /// <summary>
        /// The object extra of that name. The only intents read for extras here are USB broadcasts,
        /// and with no USB device none is ever sent, so there is none.
        /// </summary>
        public Java.Lang.Object GetParcelableExtra(string name)
        {
            return null;
        }

        public Java.Lang.Object GetParcelableExtra(string name, Java.Lang.Class clazz)
        {
            return GetParcelableExtra(name);
        }

        /// <summary>
        /// The boolean extra of that name; defaultValue when it has none (see GetParcelableExtra).
        /// </summary>
        public bool GetBooleanExtra(string name, bool defaultValue)
        {
            return defaultValue;
        }

        public override string ToString() => $"Intent {{ act={Action} dat={Data} typ={Type} flg=0x{(int)Flags:x} }}";
    }
}
