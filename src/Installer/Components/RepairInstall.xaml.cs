using System.Windows.Controls;

namespace VstoInstaller.Installer.Components 
{
    public partial class RepairInstall : UserControl 
    {        
        /// <summary>
        /// InitializeComponent builds the progress bar and step text blocks declared in
        /// RepairInstall.xaml.
        /// </summary>
        public RepairInstall() 
        { 
            this.InitializeComponent();
        }
    }
}
