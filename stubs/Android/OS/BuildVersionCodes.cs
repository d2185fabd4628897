// Stand-in for Mono.Android's Android.OS.BuildVersionCodes: Android API levels.
namespace Android.OS
{
    /// <summary>
    /// Lists fewer levels than Mono.Android's enum.
    /// </summary>
    public enum BuildVersionCodes
    {
        Kitkat = 19,
        Lollipop = 21,
        M = 23,
        N = 24,
        O = 26,
        P = 28,
        Q = 29,
        R = 30,
        S = 31,
        Tiramisu = 33,
        UpsideDownCake = 34,
        VanillaIceCream = 35,
        Baklava = 36
    }
}
