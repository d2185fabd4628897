// Stand-in for Mono.Android's Android.Views.MetaKeyStates: the modifier keys held with a key event (KeyEvent.META_*).
namespace Android.Views
{
    [Flags]
    public enum MetaKeyStates
    {
        ShiftOn = 0x1,
        ShiftLeftOn = 0x40
    }
}
