// Stand-in for Mono.Android's Android.Renderscripts.AllocationUsage: what an allocation is used for.
namespace Android.Renderscripts
{
    [Flags]
    public enum AllocationUsage
    {
        Script = 1
    }
}
