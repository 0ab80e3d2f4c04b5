using System.Windows;

namespace VstoInstaller
{
    public partial class App : Application
    {
    }
}
