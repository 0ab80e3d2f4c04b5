using System.Windows;
using System.Threading.Tasks;
using VstoInstaller.Constants;
using VstoInstaller.Installer.Components;
using VstoInstaller.Models;
using VstoInstaller.RepairUtils;

namespace VstoInstaller.Installer
{
    public partial class MainWindow : Window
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

    /// <summary>
    /// View model for the installer window: creates the screens' view models and shows one screen at a time
    /// </summary>
    public class MainWindowViewModel : BaseViewModel
    {
        private bool _showCompatibilityChecks;
        private bool _showRepairInstall;
        private ActivityOptions _activityOption;

        /// <summary>
        /// Null until the install has ended, then whether it completed
        /// </summary>
        private bool? _installResult;

        public MainWindowViewModel()
        {
            CompatibilityChecksVM = new CompatibilityChecksViewModel();
            CompatibilityChecksVM.CompatibilityChecksComplete += (sender, e) => ShowCompatibilityChecks = false;
            ShowCompatibilityChecks = CompatibilityChecksVM.HasCompatibilityIssues();

            PreInstallVM = new PreInstallViewModel() { ParentVM = this };
            RepairInstallVM = new RepairInstallViewModel() { ParentVM = this };

            StartInstallCommand = new RelayCommand(async param => await StartInstall());
            ChromeExtensionCommand = new RelayCommand(param => SystemUtils.OpenWebpageInDefaultBrowser(KnowledgeBaseArticles.TORBEREL_CHROME_EXTENSION_INSTALL));
            ShowLogCommand = new RelayCommand(param => SystemUtils.OpenWebpageInDefaultBrowser(RepairInstallViewModel.LogFile));
            CloseCommand = new RelayCommand(param => Application.Current.Shutdown(ExitCode));
        }

        /// <summary>
        /// Shows the install screen in place of the pre-install one and runs the install
        /// </summary>
        public async Task StartInstall()
        {
            ShowRepairInstall = true;
            InstallResult = await RepairInstallVM.Run();
        }

        #region Properties

        public CompatibilityChecksViewModel CompatibilityChecksVM { get; }

        public PreInstallViewModel PreInstallVM { get; }

        public RepairInstallViewModel RepairInstallVM { get; }

        public System.Windows.Input.ICommand StartInstallCommand { get; }

        public System.Windows.Input.ICommand ChromeExtensionCommand { get; }

        public System.Windows.Input.ICommand ShowLogCommand { get; }

        public System.Windows.Input.ICommand CloseCommand { get; }

        /// <summary>
        /// The compatibility screen shows while an issue remains; the pre-install screen follows it.
        /// </summary>
        public bool ShowCompatibilityChecks
        {
            get
            {
                return _showCompatibilityChecks;
            }
            private set
            {
                _showCompatibilityChecks = value;
                OnPropertyChanged("ShowCompatibilityChecks");
                OnPropertyChanged("ShowPreInstall");
            }
        }

        public bool ShowPreInstall
        {
            get
            {
                return !ShowCompatibilityChecks && !ShowRepairInstall;
            }
        }

        public bool ShowRepairInstall
        {
            get
            {
                return _showRepairInstall;
            }
            private set
            {
                _showRepairInstall = value;
                OnPropertyChanged("ShowRepairInstall");
                OnPropertyChanged("ShowPreInstall");
            }
        }

        public bool? InstallResult
        {
            get
            {
                return _installResult;
            }
            private set
            {
                _installResult = value;
                OnPropertyChanged("InstallResult");
                OnPropertyChanged("InstallEnded");
                OnPropertyChanged("ShowChromeExtensionInstall");
            }
        }

        /// <summary>
        /// Show log and Close appear once the install has ended
        /// </summary>
        public bool InstallEnded
        {
            get
            {
                return InstallResult.HasValue;
            }
        }

        /// <summary>
        /// After a completed install with Chrome chosen, the window links to the extension's store listing
        /// </summary>
        public bool ShowChromeExtensionInstall
        {
            get
            {
                return InstallResult == true && ActivityOption == ActivityOptions.Chrome;
            }
        }

        /// <summary>
        /// The program's exit code when the window is closed
        /// </summary>
        public int ExitCode
        {
            get
            {
                return InstallResult == true ? ProcessExitCodes.SUCCESS : ProcessExitCodes.VSTO_CANCEL;
            }
        }

        /// <summary>
        /// How activity notifications arrive; set through PreInstallView's radio buttons.
        /// </summary>
        public ActivityOptions ActivityOption
        {
            get
            {
                return _activityOption;
            }
            set
            {
                _activityOption = value;
                OnPropertyChanged("ActivityOption");
                OnPropertyChanged("IsChromeActivityOption");
                OnPropertyChanged("IsTrayAppActivityOption");
            }
        }

        public bool IsChromeActivityOption
        {
            get
            {
                return ActivityOption == ActivityOptions.Chrome;
            }
            set
            {
                if (value)
                {
                    ActivityOption = ActivityOptions.Chrome;
                }
            }
        }

        public bool IsTrayAppActivityOption
        {
            get
            {
                return ActivityOption == ActivityOptions.TrayApp;
            }
            set
            {
                if (value)
                {
                    ActivityOption = ActivityOptions.TrayApp;
                }
            }
        }

        #endregion
    }
}
