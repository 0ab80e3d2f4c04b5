using System.Windows;
using System.Windows.Controls;
using VstoInstaller.Models;
using VstoInstaller.RepairUtils;
using System.Timers;
using VstoInstaller.Resources;

namespace VstoInstaller.Installer.Components
{
    /// <summary>
    /// Interaction logic for PreInstallView.xaml
    /// Used for rendering the Pre Install logic in the intaller shell
    /// </summary>
    public partial class PreInstallView : UserControl
    {
        public PreInstallView()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// ViewModel for controlling the PreInstall UI
    /// </summary>
    public class PreInstallViewModel : BaseViewModel
    {
        /// <summary>
        /// While Outlook is running, we will poll to see if it is closed.
        /// OUTLOOK_POLL_INTERVAL currently set to 500 ms
        /// </summary>
        private static readonly int OUTLOOK_POLL_INTERVAL = 500;

        /// <summary>
        /// While Outlook is running, this timer will fire every OUTLOOK_POLL_INTERVAL
        /// to check if Outlook process has ended 
        /// </summary>
        private readonly Timer _outlookProcessPoller;

        /// <summary>
        /// Bool to determine if user skipped warning about closing Outlook.
        /// If true, don't show warning again. 
        /// </summary>
        private bool _skipCloseOutlook;

        /// <summary>
        /// Reference to main app view model
        /// </summary>
        private MainWindowViewModel _parentVM;

        /// <summary>
        /// Used as a control for this ViewModel's view visibility. Set to true if 
        ///  the user has Outlook running during installation, otherwise false.
        /// If true:   Allows user to skip to next action when ready
        /// If false:  Auto starts next action when this view is shown
        /// </summary>
        private bool _isOutlookRunning;

        #region Commands
        /// <summary>
        /// Unlatches user from the "close outlook" warning screen - will be leapfrogged to 
        /// next installer action as soon as the installer detects Outlook is closed
        /// </summary>
        private System.Windows.Input.ICommand _skipCloseOutlookCommand;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public PreInstallViewModel ()
        {  
            // Skipping only sets a flag; the next timer tick, up to 500 ms later, is what clears
            // IsOutlookRunning.
            SkipOutlookCommand = new RelayCommand(parm => SkipOutlookCommand_Execute());

            // set up polling for closed Outlook
            IsOutlookRunning = SystemUtils.CheckIsOutlookRunning();
            // Timer exists only when Outlook was running at construction; otherwise
            // _outlookProcessPoller stays null and the poll handler never runs.
            if (IsOutlookRunning)
            {
                // System.Timers.Timer raises Elapsed on a thread-pool thread, so IsOutlookRunning
                // is set off the UI thread; WPF marshals the resulting property change
                // notifications for simple bindings.
                _outlookProcessPoller = new Timer()
                {
                    Interval = OUTLOOK_POLL_INTERVAL,
                    AutoReset = true
                };
                _outlookProcessPoller.Elapsed += OutlookProcessPoller_Elapsed;
                // Polls every 500 ms until the Elapsed handler sees Outlook closed or skipped.
                _outlookProcessPoller.Start();
            }
        }

        public MainWindowViewModel ParentVM
        {
            get
            {
                return _parentVM;
            }
            set
            {
                _parentVM = value;
                OnPropertyChanged("ParentVM");
            }
        }

        /// <summary>
        /// Used as a control for this ViewModel's view visibility. Set to true if 
        ///  the user has Outlook running during installation, otherwise false.
        /// If true:   Allows user to skip to next action when ready
        /// If false:  Auto starts next action when this view is shown
        /// </summary>
        public bool IsOutlookRunning
        {
            get
            {
                return _isOutlookRunning;
            }
            private set
            {
                _isOutlookRunning = value;
                // Both visibility properties derive from this flag, so each must be notified
                // whenever it changes; IsOutlookRunning itself raises no notification of its own.
                this.OnPropertyChanged("CloseOutlookVisibility");
                this.OnPropertyChanged("ActivityOptionVisibility");
            }
        }

        public Visibility CloseOutlookVisibility
        {
            get
            {
                // The two panels are exact complements: the close-Outlook panel shows while
                // Outlook runs and the activity-feed panel shows otherwise.
                return IsOutlookRunning ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility ActivityOptionVisibility
        {
            get
            {
                return IsOutlookRunning ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public System.Windows.Input.ICommand SkipOutlookCommand
        {
            get
            {
                return _skipCloseOutlookCommand;
            }
            set
            {
                _skipCloseOutlookCommand = value;
                OnPropertyChanged("SkipOutlookCommand");
            }
        }

        /// <summary>
        /// Sets val to bypass check for closed Outlook and move on to next installer action
        /// </summary>
        public void SkipOutlookCommand_Execute()
        {
            // Not read until the next timer tick; with no timer running this has no effect.
            _skipCloseOutlook = true;
        }

        /// <summary>
        /// Timer is executed every OUTLOOK_POLL_INTERVAL until Outlook is closed
        /// </summary>
        private void OutlookProcessPoller_Elapsed(object sender, ElapsedEventArgs e)
        {
            // A skip forces the flag false without querying the process, ending polling just as if
            // Outlook had closed.
            IsOutlookRunning = _skipCloseOutlook ? false : SystemUtils.CheckIsOutlookRunning();

            if (!this.IsOutlookRunning)
            {
                // Stop then Dispose ends polling for good; a tick already queued before the stop
                // can still run and call these again on the disposed timer.
                _outlookProcessPoller.Stop();
                _outlookProcessPoller.Dispose();
            }
        }

        #endregion
    }
}
