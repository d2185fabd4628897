// Stand-in for Mono.Android's Android.Content.IDialogInterface: a shown dialog.
namespace Android.Content
{
    public interface IDialogInterface
    {
    }
}
