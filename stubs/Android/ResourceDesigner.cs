// Stand-in for the Android build's generated resource designer base: no Android resources exist here, so it is empty.
namespace _Microsoft.Android.Resource.Designer
{
    public class Resource
    {
    }
}
