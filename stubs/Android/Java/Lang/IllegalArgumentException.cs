// Stand-in for Mono.Android's Java.Lang.IllegalArgumentException: a call given an argument it cannot take.
namespace Java.Lang
{
    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException(string message) : base(message)
        {
        }
    }
}
