// Stand-in for Mono.Android's Android.Resource: the framework's resource ids the apps read.
namespace Android
{
    public sealed class Resource
    {
        public sealed class Id
        {
            /// <summary>
            /// The window's content area, android.R.id.content.
            /// </summary>
            public const int Content = 16908290;
        }
    }
}
