// Stand-in for Mono.Android's Java.Lang.RuntimeException: an unchecked Java exception.
namespace Java.Lang
{
    public class RuntimeException : Throwable
    {
        public RuntimeException(string message) : base(message)
        {
        }
    }
}
