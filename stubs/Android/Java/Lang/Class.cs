// Stand-in for Mono.Android's Java.Lang.Class: the Java class of a bound .NET type.
namespace Java.Lang
{
    public sealed class Class : Object
    {
        private Class(System.Type type)
        {
            Type = type;
        }

        public System.Type Type { get; }

        public static Class FromType(System.Type type) => new Class(type);
    }
}
