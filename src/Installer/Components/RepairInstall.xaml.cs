/*
 * Installs an Office add-in on a user-control screen. RepairInstallViewModel.Run downloads and
 * installs the VSTO runtime when VSTOInstaller.exe is absent, then installs the add-in, then the
 * tray app when that option is chosen on ParentVM. Each step reports progress through UpdateStatus
 * and OnStatusUpdate, which set the bound InstallStep text and append a line to a shared temp log.
 * A failing step throws VstoInstallerException, which Run turns into an error status with
 * troubleshooting text and a URL. ParentVM must be set before Run is called.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Controls;
using VstoInstaller.Constants;
using VstoInstaller.Models;
using VstoInstaller.RepairUtils;
using VstoInstaller.Resources;

namespace VstoInstaller.Installer.Components 
{
    public partial class RepairInstall : UserControl 
    {        
        public RepairInstall() 
        { 
            this.InitializeComponent();
        }
    }

    /// <summary>
    /// View model for the install: the VSTO runtime when it is missing, the add-in, then the tray app when chosen
    /// </summary>
    public class RepairInstallViewModel : InstallerBaseViewModel
    {
        /// <summary>
        /// Every status update of every install is appended to this file
        /// </summary>
        public static readonly string LogFile = Path.Combine(Path.GetTempPath(), "VstoInstaller.log");

        /// <summary>
        /// Download progress arrives on other threads than the steps, so log writes take turns
        /// </summary>
        private static readonly object _logLock = new object();

        /// <summary>
        /// Backing fields for the bound properties below; each setter raises a change notification
        /// so the screen redraws.
        /// </summary>
        private int _installProgress;
        private string _installStep;
        private string _installStepTroubleshoot;
        private string _installStepTroubleshootUrl;

        public RepairInstallViewModel()
        {
            // The lambda reads InstallStepTroubleshootUrl when the command runs, not when it is
            // built, so it opens whatever URL the last failure stored.
            OpenTroubleshootUrlCommand = new RelayCommand(param => SystemUtils.OpenWebpageInDefaultBrowser(InstallStepTroubleshootUrl));
        }

        #region Settings

        /// <summary>
        /// These four settings come from the application config when the view model is constructed;
        /// ConfigurationManager gives null for a missing key, and the public setters let callers
        /// replace them before Run.
        /// </summary>
        public string VstoRuntimeDownloadUrl { get; set; } = ConfigurationManager.AppSettings["VstoRuntimeDownloadUrl"];

        public string AddInDownloadUrl { get; set; } = ConfigurationManager.AppSettings["AddInDownloadUrl"];

        public string TrayAppDownloadUrl { get; set; } = ConfigurationManager.AppSettings["TrayAppDownloadUrl"];

        /// <summary>
        /// Path of VSTOInstaller.exe; environment variables in it are expanded when it is used
        /// </summary>
        public string VstoInstallerPath { get; set; } = ConfigurationManager.AppSettings["VstoInstallerPath"];

        #endregion

        #region Properties

        /// <summary>
        /// Reference to main app view model, which holds the chosen activity option
        /// </summary>
        public MainWindowViewModel ParentVM { get; set; }

        public int InstallProgress
        {
            get
            {
                return _installProgress;
            }
            private set
            {
                _installProgress = value;
                OnPropertyChanged("InstallProgress");
            }
        }

        public string InstallStep
        {
            get
            {
                return _installStep;
            }
            private set
            {
                _installStep = value;
                OnPropertyChanged("InstallStep");
            }
        }

        public string InstallStepTroubleshoot
        {
            get
            {
                return _installStepTroubleshoot;
            }
            private set
            {
                _installStepTroubleshoot = value;
                OnPropertyChanged("InstallStepTroubleshoot");
            }
        }

        public string InstallStepTroubleshootUrl
        {
            get
            {
                return _installStepTroubleshootUrl;
            }
            private set
            {
                _installStepTroubleshootUrl = value;
                OnPropertyChanged("InstallStepTroubleshootUrl");
            }
        }

        public System.Windows.Input.ICommand OpenTroubleshootUrlCommand { get; }

        #endregion

        /// <summary>
        /// Runs the install steps in order; a failing step ends the install with its error shown
        /// </summary>
        /// <returns>Returns TRUE if the install completed</returns>
        public override async Task<bool> Run()
        {
            // Read once before any step, so changing the option during the install does not change
            // which steps run.
            var installTrayApp = ParentVM.ActivityOption == ActivityOptions.TrayApp;
            try
            {
                UpdateStatus(Strings.InstallationStepsPrerequisite);
                // The presence of VSTOInstaller.exe is taken to mean the runtime is already
                // installed. It must be installed first because InstallAddIn runs that executable.
                if (!File.Exists(Environment.ExpandEnvironmentVariables(VstoInstallerPath)))
                {
                    await InstallVstoRuntime();
                }

                await InstallAddIn();

                if (installTrayApp)
                {
                    await InstallTrayApp();
                }

                UpdateStatus(Strings.InstallationStepsComplete);
                if (installTrayApp)
                {
                    // Set after the completion message, so this text replaces it on screen while
                    // both are logged.
                    UpdateStatus(Strings.InstallationStepsTrayAppInstallInstructions);
                }
                return true;
            }
            catch (VstoInstallerException ex)
            {
                // Set before the status update so the log line written by OnStatusUpdate includes
                // this URL; exceptions of other types are not caught here and leave Run.
                InstallStepTroubleshootUrl = ex.TroubleshootUrl;
                OnStatusUpdate(new ErrorStatusUpdateEventArgs(ex.Message, ex.Troubleshoot));
                return false;
            }
        }

        #region Install steps

        private async Task InstallVstoRuntime()
        {
            UpdateStatus(Strings.InstallationStepsVSTODownload);
            var file = await Download(VstoRuntimeDownloadUrl, "vstor_redist.exe",
                Strings.ErrorVSTODownloadTitle, Strings.ErrorVSTODownloadTroubleshoot, KnowledgeBaseArticles.MS_VSTO_INSTALL);

            UpdateStatus(Strings.InstallationStepsVSTOInstall);
            // The redistributable runs quietly without restarting; exit codes that mean success
            // with a reboot pending still count as success.
            if (!IsMsiSuccess(await RunInstaller(file, "/q /norestart")))
            {
                throw new VstoInstallerException(Strings.ErrorVSTOInstallTitle, Strings.ErrorVSTOInstallTroubleshoot, KnowledgeBaseArticles.MS_VSTO_INSTALL);
            }
        }

        private async Task InstallAddIn()
        {
            UpdateStatus(Strings.InstallationStepsAddInDownload);
            var file = await Download(AddInDownloadUrl, "AddIn.vsto",
                Strings.ErrorAddInDownloadTitle, Strings.ErrorAddInDownloadTroubleshoot, KnowledgeBaseArticles.TORBEREL_ADDIN_INSTALL_TROUBLESHOOT);

            UpdateStatus(Strings.InstallationStepsAddInInstall);
            // The .vsto path is quoted so a temp folder containing spaces stays one argument.
            var code = await RunInstaller(Environment.ExpandEnvironmentVariables(VstoInstallerPath), "/install \"" + file + "\" /silent");
            // Checked before the general failure so a cancel shows the cancelled message instead
            // of an error looked up from the code.
            if (code == ProcessExitCodes.VSTO_CANCEL)
            {
                throw new VstoInstallerException(Strings.InstallationStepsCancelled);
            }
            if (code != ProcessExitCodes.SUCCESS)
            {
                // The installer's exit code is turned into readable troubleshooting text.
                throw new VstoInstallerException(Strings.ErrorAddInInstallTitle, VSTOInstallerErrorCodes.GetVSTOInstallerErrorFromCode(code), KnowledgeBaseArticles.TORBEREL_ADDIN_INSTALL_ERROR);
            }
        }

        private async Task InstallTrayApp()
        {
            UpdateStatus(Strings.InstallationStepsTrayAppDownload);
            var file = await Download(TrayAppDownloadUrl, "TrayApp.msi",
                Strings.ErrorTrayAppDownloadTitle, Strings.ErrorTrayAppDownloadTroubleshoot, KnowledgeBaseArticles.TORBEREL_TRAYAPP_INSTALL_TROUBLESHOOT);

            UpdateStatus(Strings.InstallationStepsTrayAppInstall);
            // msiexec is started by name and installs the package with no user interface (/qn).
            var code = await RunInstaller("msiexec", "/i \"" + file + "\" /qn");
            if (code == MsiExecCodes.CANCELED)
            {
                throw new VstoInstallerException(Strings.InstallationStepsCancelled);
            }
            if (!IsMsiSuccess(code))
            {
                throw new VstoInstallerException(Strings.ErrorTrayAppInstallTitle, Strings.ErrorTrayAppInstallTroubleshoot, KnowledgeBaseArticles.TORBEREL_TRAYAPP_INSTALL_TROUBLESHOOT);
            }
        }

        /// <summary>
        /// Accepts plain success and success that needs a reboot; no reboot is started here.
        /// </summary>
        private static bool IsMsiSuccess(int code)
        {
            return code == MsiExecCodes.ERROR_SUCCESS || code == MsiExecCodes.ERROR_SUCCESS_REBOOT_REQUIRED;
        }

        /// <summary>
        /// Downloads the address into the temp folder, showing its percentage as it goes
        /// </summary>
        /// <returns>The path of the downloaded file</returns>
        private async Task<string> Download(string url, string fileName, string errorTitle, string errorTroubleshoot, string kbArticle)
        {
            // The same temp path is used on every run for a given file name.
            var file = Path.Combine(Path.GetTempPath(), fileName);
            // Starts at -1 so the first event, even at 0%, is shown. For example, events reporting
            // 0, 0, 1, 1, 2 show 0, 1 and 2, one status line each.
            var shownPercentage = -1;
            using (var client = new WebClient())
            {
                // The event comes for every block read, many to a percent; each percent is shown and logged once
                client.DownloadProgressChanged += (sender, e) =>
                {
                    if (e.ProgressPercentage == shownPercentage)
                    {
                        return;
                    }
                    shownPercentage = e.ProgressPercentage;
                    // InstallProgress keeps the previous download's last value until this download
                    // reports its first percentage.
                    InstallProgress = e.ProgressPercentage;
                    UpdateStatus(Strings.InstallationStepsDownloadProgress.ToDownloadProgress(e.ProgressPercentage.ToString()));
                };
                try
                {
                    // Only WebException becomes a step error with this download's title,
                    // troubleshooting text and article; other exceptions pass through to Run's
                    // caller.
                    await client.DownloadFileTaskAsync(new Uri(url), file);
                }
                catch (WebException)
                {
                    throw new VstoInstallerException(errorTitle, errorTroubleshoot, kbArticle);
                }
            }
            return file;
        }

        private static async Task<int> RunInstaller(string fileName, string arguments)
        {
            // Waits for the process to exit, reads its exit code, then disposes it. The caller
            // decides which exit codes count as success.
            using (var process = Process.Start(fileName, arguments))
            {
                await process.ExitedAsync();
                return process.ExitCode;
            }
        }

        #endregion

        private void UpdateStatus(string message)
        {
            // Plain progress messages carry no troubleshooting text.
            OnStatusUpdate(new StatusUpdateEventArgs(message));
        }

        /// <summary>
        /// Shows the update in the install step, with its troubleshooting text if it is an error, and logs it
        /// </summary>
        private void OnStatusUpdate(StatusUpdateEventArgs e)
        {
            // InstallStepTroubleshoot is set only by error updates and is not cleared by later
            // plain ones.
            InstallStep = e.UpdateMessage;
            var error = e as ErrorStatusUpdateEventArgs;
            if (error != null)
            {
                InstallStepTroubleshoot = error.Troubleshoot;
            }

            // The lock is static, so writes from every instance take turns on the one shared log
            // file.
            lock (_logLock)
            {
                // Each line starts with a sortable local timestamp in yyyy-MM-ddTHH:mm:ss form.
                // Error lines add the troubleshooting text and the current URL after the message.
                File.AppendAllText(LogFile, DateTime.Now.ToString("s") + " " + e.UpdateMessage
                    + (error != null ? " " + error.Troubleshoot + " " + InstallStepTroubleshootUrl : "") + Environment.NewLine);
            }
        }
    }
}
