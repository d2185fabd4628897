// Stand-in for Mono.Android's Android.Content.IDialogInterfaceOnClickListener: a dialog button's click handler.
namespace Android.Content
{
    public interface IDialogInterfaceOnClickListener
    {
        void OnClick(IDialogInterface dialog, int which);
    }
}
