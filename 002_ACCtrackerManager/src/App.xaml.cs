using System.Windows;

namespace ACCtrackerManager
{
    /// <summary>
    /// The Manager's start: StartupUri in App.xaml opens MainWindow.
    /// </summary>
    public partial class App : Application
    {
    }
}
