// Stand-in for Mono.Android's Android.Net.Uri: a content or file address.
namespace Android.Net
{
    public class Uri
    {
        private readonly string _uriString;

        private Uri(string uriString)
        {
            _uriString = uriString;
        }

        /// <summary>
        /// Null is stored here; Android's Uri.parse throws.
        /// </summary>
        public static Uri Parse(string uriString) => new Uri(uriString);

        public static Uri FromFile(Java.IO.File file) => new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri);

        public override string ToString() => _uriString;
    }
}
