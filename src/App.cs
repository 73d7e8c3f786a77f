using System.Windows;

namespace SilverlightApplication9
{
  // The application class that the Silverlight plug-in creates; its Startup shows the page.
  public class App : Application
  {
    public App()
    {
      this.Startup += this.Application_Startup;
    }

    private void Application_Startup(object sender, StartupEventArgs e)
    {
      this.RootVisual = new MainPage();
    }
  }
}
