using ADWindows = System.Windows;
using VstoInstaller.Installer.Components;

namespace VstoInstaller.Installer
{
    public partial class MainWindow : ADWindows.Window
    {
        /// <summary>
        /// InitializeComponent must run before DataContext is set, so the named controls exist when
        /// bindings against MainWindowViewModel resolve.
        /// </summary>
        public MainWindow()
        {
            this.InitializeComponent();
            this.DataContext = new MainWindowViewModel();
        }
    }
}
