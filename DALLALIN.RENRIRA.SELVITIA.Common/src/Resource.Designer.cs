namespace DALLALIN.RENRIRA.SELVITIA.Common
{
    public class Resource : _Microsoft.Android.Resource.Designer.Resource
    {
    }
}
