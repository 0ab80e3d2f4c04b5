using ADWindows = System.Windows;
using VstoInstaller.Installer.Components;
using VstoInstaller.Models;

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

    /// <summary>
    /// View model for the installer window: creates the screens' view models and shows one screen at a time
    /// </summary>
    public class MainWindowViewModel : BaseViewModel
    {
        private bool _showCompatibilityChecks;
        private ActivityOptions _activityOption;

        public MainWindowViewModel()
        {
            CompatibilityChecksVM = new CompatibilityChecksViewModel();
            CompatibilityChecksVM.CompatibilityChecksComplete += (sender, e) => ShowCompatibilityChecks = false;
            ShowCompatibilityChecks = CompatibilityChecksVM.HasCompatibilityIssues();

            PreInstallVM = new PreInstallViewModel() { ParentVM = this };
        }

        #region Properties

        public CompatibilityChecksViewModel CompatibilityChecksVM { get; }

        public PreInstallViewModel PreInstallVM { get; }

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
                return !ShowCompatibilityChecks;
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
