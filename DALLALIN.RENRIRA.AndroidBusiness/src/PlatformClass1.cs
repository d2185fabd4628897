/*
 * Declares an empty class with only a parameterless constructor and no state.
 */
namespace DALLALIN.RENRIRA.AndroidBusiness
{
    public class PlatformClass1
    {
        public PlatformClass1()
        {
        }
    }
}
