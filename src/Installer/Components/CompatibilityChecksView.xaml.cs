using System;
using System.Windows;
using System.Windows.Controls;
using VstoInstaller.Models;
using VstoInstaller.RepairUtils;
using VstoInstaller.Resources;

namespace VstoInstaller.Installer.Components
{
    /// <summary>
    /// Interaction logic for CompatibilityChecksView.xaml
    /// </summary>
    public partial class CompatibilityChecksView : UserControl
    {
        public CompatibilityChecksView()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// View model for the compatibility checks UI
    /// </summary>
    public class CompatibilityChecksViewModel : BaseViewModel
    {
        private readonly bool _needsIEUpdate;
        private readonly bool _needsOutlookVersionTroubleshoot;

        private bool _skipIEUpdate;
        private bool _skipStoreOutlookCheck;

        private System.Windows.Input.ICommand _iEUpdateCommand;
        private System.Windows.Input.ICommand _skipIEUpdateCommand;
        private System.Windows.Input.ICommand _outlookVersionTroubleshootCommand;
        private System.Windows.Input.ICommand _skipOutlookVersionTroubleshootCommand;

        public CompatibilityChecksViewModel()
        {
            IEUpdateCommand = new RelayCommand(param => IEUpdateCommand_Execute());
            SkipIEUpdateCommand = new RelayCommand(param => SkipIEUpdateCommand_Execute());
            OutlookVersionTroubleshootCommand = new RelayCommand(param => OutlookVersionTroubleshootCommand_Execute());
            SkipOutlookVersionTroubleshootCommand = new RelayCommand(param => SkipOutlookVersionTroubleshootCommand_Execute());

            // Both checks run once, at construction; later changes to the machine are not seen, so
            // the readonly flags only change meaning through the skip properties.
            _needsIEUpdate = !IEUtils.CheckIsIEVersionCompatible();
            _needsOutlookVersionTroubleshoot = SystemUtils.CheckIsOutlookStoreVersion();
        }

        /// <summary>
        /// Event to indicate that the compatibility checks have been cleared
        /// </summary>
        public event EventHandler CompatibilityChecksComplete;


        /// <summary>
        /// Checks whether user still has compatibility issues. Used in UI to determine whether screen is visible or not.
        /// </summary>
        /// <returns>Returns TRUE if there are compatibility issues that need developer attention</returns>
        public bool HasCompatibilityIssues()
        {
            // Reads the derived properties, not the raw flags, so a skipped check no longer counts
            // as an issue.
            return NeedsIEUpdate || NeedsOutlookVersionTroubleshoot;
        }
        #region Properties

        public bool SkipIEUpdate
        {
            get
            {
                return _skipIEUpdate;
            }
            set
            {
                _skipIEUpdate = value;
                OnPropertyChanged("SkipIEUpdate");

                //These properties reference SkipIEUpdate so UI needs to update when this is flipped
                OnPropertyChanged("NeedsIEUpdate");
                // NeedsOutlookVersionTroubleshoot depends on NeedsIEUpdate, so skipping IE can
                // make the Outlook panel appear and its binding must be refreshed too.
                OnPropertyChanged("NeedsOutlookVersionTroubleshoot");
            }
        }

        public bool SkipStoreOutlookCheck
        {
            get
            {
                return _skipStoreOutlookCheck;
            }
            set
            {
                _skipStoreOutlookCheck = value;
                OnPropertyChanged("SkipStoreOutlookCheck");

                //This property reference SkipStoreOutlookCheck so UI needs to update when this is flipped
                OnPropertyChanged("NeedsOutlookVersionTroubleshoot");
            }
        }

        public bool NeedsIEUpdate
        {
            get
            {
                // True only while IE is incompatible and the user has not skipped it.
                return  _needsIEUpdate && !SkipIEUpdate;
            }
        }

        public bool NeedsOutlookVersionTroubleshoot
        {
            get
            {
                // No point troubleshooting Outlook version if Internet Explorer is still incompatible so check !NeedsIEUpdate too
                return !NeedsIEUpdate && _needsOutlookVersionTroubleshoot && !SkipStoreOutlookCheck;
            }
        }

        public System.Windows.Input.ICommand IEUpdateCommand
        {
            get
            {
                return _iEUpdateCommand;
            }
            set
            {
                _iEUpdateCommand = value;
                OnPropertyChanged("IEUpdateCommand");
            }
        }

        public System.Windows.Input.ICommand SkipIEUpdateCommand
        {
            get
            {
                return _skipIEUpdateCommand;
            }
            set
            {
                _skipIEUpdateCommand = value;
                OnPropertyChanged("SkipIEUpdateCommand");
            }
        }

        public System.Windows.Input.ICommand OutlookVersionTroubleshootCommand
        {
            get
            {
                return _outlookVersionTroubleshootCommand;
            }
            set
            {
                _outlookVersionTroubleshootCommand = value;
                OnPropertyChanged("OutlookVersionTroubleshootCommand");
            }
        }

        public System.Windows.Input.ICommand SkipOutlookVersionTroubleshootCommand
        {
            get
            {
                return _skipOutlookVersionTroubleshootCommand;
            }
            set
            {
                _skipOutlookVersionTroubleshootCommand = value;
                OnPropertyChanged("SkipOutlookVersionTroubleshootCommand");
            }
        }

        #endregion

        #region Command Handlers
        /// <summary>
        /// Navigates user to Microsoft website to update their Internet Explorer version
        /// </summary>
        public void IEUpdateCommand_Execute()
        {
            SystemUtils.OpenWebpageInDefaultBrowser("https://support.microsoft.com/en-us/help/4028118/windows-run-the-latest-version-of-internet-explorer-11");
        }

        /// <summary>
        /// Allows user to override IE check and move onto next install steps. Typically used for testing, but leaves decision down to user.
        /// </summary>
        public void SkipIEUpdateCommand_Execute()
        {
            // Setting the property, not the field, raises the change notifications that hide the
            // IE panel and may reveal the Outlook one.
            SkipIEUpdate = true;
            // Completion fires only if nothing else remains; when the Outlook check is still
            // pending, the user stays on this screen.
            OnSkipCompatibilityCheck();
        }

        /// <summary>
        /// Navigates user to the KB website for guidance on how to properly troubleshoot Store Outlook setup
        /// </summary>
        public void OutlookVersionTroubleshootCommand_Execute()
        {
            SystemUtils.OpenWebpageInDefaultBrowser("https://knowledge.example/articles/troubleshooting-the-office-365-add-in#troubleshooting-installation-for-the-office-365-add-in");
        }

        /// <summary>
        /// Allows user to override Store Outlook check and move onto next install steps. Typically used for testing, but leaves decision down to user.
        /// </summary>
        public void SkipOutlookVersionTroubleshootCommand_Execute()
        {
            SkipStoreOutlookCheck = true;
            // Because NeedsOutlookVersionTroubleshoot is already false while IE needs updating,
            // this is only reachable once IE is cleared, so completion normally fires here.
            OnSkipCompatibilityCheck();
        }

        /// <summary>
        /// Fires an event if the user is no longer incompatible, and can proceed to next install step.
        /// </summary>
        private void OnSkipCompatibilityCheck()
        {
            // Event is raised only from the skip paths; if no issue was detected at construction,
            // it is never raised and callers must use HasCompatibilityIssues instead.
            if (!HasCompatibilityIssues())
            {
                CompatibilityChecksComplete?.Invoke(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
