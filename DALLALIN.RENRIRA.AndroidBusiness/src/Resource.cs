/*
 * Exposes the app's generated Android resource identifiers under this project's namespace.
 */
namespace DALLALIN.RENRIRA.AndroidBusiness;

public class Resource : _Microsoft.Android.Resource.Designer.Resource
{
}
