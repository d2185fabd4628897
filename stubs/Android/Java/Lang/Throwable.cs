// Stand-in for Mono.Android's Java.Lang.Throwable: a Java exception, seen from .NET as an Exception.
namespace Java.Lang
{
    public class Throwable : System.Exception
    {
        public Throwable()
        {
        }

        public Throwable(string message) : base(message)
        {
        }

        public Throwable(string message, System.Exception innerException) : base(message, innerException)
        {
        }
    }
}
