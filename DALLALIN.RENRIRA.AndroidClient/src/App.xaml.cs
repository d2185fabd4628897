/*
 * Application entry: loads XAML resources, then opens one window hosting MainPage.
 */
namespace DALLALIN.RENRIRA.AndroidClient;

public partial class App : Application
{
	public App()
	{
		InitializeComponent();
	}

	protected override Window CreateWindow(IActivationState? activationState)
	{
		return new Window(new MainPage());
	}
}
