// Stand-in for Mono.Android's Java.IO.IOException: a failed input or output operation.
namespace Java.IO
{
    public class IOException : Java.Lang.Throwable
    {
        public IOException()
        {
        }

        public IOException(string message) : base(message)
        {
        }
    }
}
