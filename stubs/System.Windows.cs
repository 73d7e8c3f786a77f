// A plain stand-in for the Silverlight runtime and its browser plug-in, which can't be had here.
// It holds only what this program calls, under Silverlight's names and namespaces, and draws nothing.
using System;
using System.IO;
using System.Xml.Linq;

namespace System.Windows
{
  public class UIElement
  {
  }

  public class FrameworkElement : UIElement
  {
    public object DataContext { get; set; }
  }

  public class StartupEventArgs : EventArgs
  {
  }

  public delegate void StartupEventHandler(object sender, StartupEventArgs e);

  public class Application
  {
    public event StartupEventHandler Startup;

    public UIElement RootVisual { get; set; }

    // The plug-in's part: it raises Startup once the application class is created.
    public void Start()
    {
      if (Startup != null)
      {
        Startup(this, new StartupEventArgs());
      }
    }
  }
}

namespace System.Windows.Controls
{
  public class UserControl : FrameworkElement
  {
    // In place of what Silverlight's XAML compiler generates: loads the class's XAML and checks
    // that it belongs to this class.
    protected void InitializeComponent()
    {
      Type type = GetType();
      string name = type.Name + ".xaml";
      using (Stream stream = type.Assembly.GetManifestResourceStream(name))
      {
        if (stream == null)
        {
          throw new InvalidOperationException("Resource " + name + " is missing from " + type.Assembly.GetName().Name + ".");
        }
        XAttribute xClass = XElement.Load(stream).Attribute(XName.Get("Class", "http://schemas.microsoft.com/winfx/2006/xaml"));
        if (xClass == null || xClass.Value != type.FullName)
        {
          throw new InvalidOperationException(name + " has no x:Class " + type.FullName + ".");
        }
      }
    }
  }
}
