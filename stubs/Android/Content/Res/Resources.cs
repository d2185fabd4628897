// Stand-in for Mono.Android's Android.Content.Res.Resources: the app's resources. None exist here.
namespace Android.Content.Res
{
    public class Resources
    {
        /// <summary>
        /// The id of the named resource; 0: not found.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            return 0;
        }

        public int GetDimensionPixelSize(int id)
        {
            throw new NotFoundException($"Resource ID #0x{id:x}");
        }

        public class NotFoundException(string message) : Exception(message)
        {
        }
    }
}
