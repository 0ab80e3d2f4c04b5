using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using VstoInstaller.Constants;
using VstoInstaller.Installer;
using VstoInstaller.Installer.Components;
using VstoInstaller.RepairUtils;
using VstoInstaller.Resources;
using Xunit;

namespace VstoInstaller.Tests
{
    /// <summary>
    /// Runs the install as the window starts it, downloading from file:// addresses and installing
    /// through the stand-ins in stubs/.
    /// </summary>
    public class InstallTests : IDisposable
    {
        /// <summary>
        /// Found once for the class, and finding it also puts stubs first on PATH, so a bare
        /// msiexec launched during the install is looked up there first.
        /// </summary>
        private static readonly string Stubs = FindStubs();

        /// <summary>
        /// The 101 progress messages for 0 to 100 percent, so index 100 holds the text built from
        /// "100"; they are used to filter steps and to check that a download finished.
        /// </summary>
        private static readonly string[] DownloadProgress = Enumerable.Range(0, 101)
            .Select(percent => Strings.InstallationStepsDownloadProgress.ToDownloadProgress(percent.ToString())).ToArray();

        private readonly MachineState _machine = new MachineState();
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "VstoInstallerTests");
        private readonly string _calls;
        private readonly List<string> _steps = new List<string>();
        private readonly MainWindowViewModel _window;
        private readonly RepairInstallViewModel _install;

        public InstallTests()
        {
            // The folder path is fixed and shared by every test; the two source files are
            // rewritten each time.
            Directory.CreateDirectory(_folder);
            File.WriteAllText(Path.Combine(_folder, "addin.vsto"), "add-in");
            File.WriteAllText(Path.Combine(_folder, "trayapp.msi"), "tray app");
            _calls = Path.Combine(_folder, "calls");
            // Deleted so that a test in which no installer runs leaves no calls file, as
            // FailedDownloadShowsItsErrorAndLink asserts; the log is cleared so it holds only this
            // test's lines.
            File.Delete(_calls);
            File.Delete(RepairInstallViewModel.LogFile);
            // Child processes inherit these variables; clearing STUB_EXIT_CODE undoes the 7 set by
            // AddInInstallerExitCodeShowsItsMessage.
            Environment.SetEnvironmentVariable("STUB_CALLS", _calls);
            Environment.SetEnvironmentVariable("STUB_EXIT_CODE", null);

            _window = new MainWindowViewModel();
            _install = _window.RepairInstallVM;
            // The add-in and tray app files exist in _folder, but vstor_redist.exe is never
            // written there, so any runtime download fails.
            _install.VstoInstallerPath = Path.Combine(Stubs, "VSTOInstaller.exe");
            _install.VstoRuntimeDownloadUrl = FileUrl("vstor_redist.exe");
            _install.AddInDownloadUrl = FileUrl("addin.vsto");
            _install.TrayAppDownloadUrl = FileUrl("trayapp.msi");
            // The lock keeps Steps() from reading the list while this handler adds to it.
            _install.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "InstallStep")
                {
                    lock (_steps)
                    {
                        _steps.Add(_install.InstallStep);
                    }
                }
            };
        }

        [Fact]
        public async Task TrayAppInstallRunsEveryStep()
        {
            await _window.StartInstall();

            Assert.Equal(new[]
            {
                Strings.InstallationStepsPrerequisite,
                Strings.InstallationStepsAddInDownload,
                Strings.InstallationStepsAddInInstall,
                Strings.InstallationStepsTrayAppDownload,
                Strings.InstallationStepsTrayAppInstall,
                Strings.InstallationStepsComplete,
                Strings.InstallationStepsTrayAppInstallInstructions,
            }, Steps());
            // Steps() hides percentages, so this checks separately that a download reported 100
            // percent.
            Assert.Contains(DownloadProgress[100], _steps);
            Assert.Equal(100, _install.InstallProgress);

            var temp = Path.GetTempPath();
            // Downloads land in the temp folder under fixed names, and the add-in installer runs
            // before msiexec; each line is one recorded command.
            Assert.Equal(new[]
            {
                "VSTOInstaller.exe /install " + Path.Combine(temp, "AddIn.vsto") + " /silent",
                "msiexec /i " + Path.Combine(temp, "TrayApp.msi") + " /qn",
            }, File.ReadAllLines(_calls));
            Assert.Equal("tray app", File.ReadAllText(Path.Combine(temp, "TrayApp.msi")));

            var log = File.ReadAllText(RepairInstallViewModel.LogFile);
            Assert.All(Steps(), step => Assert.Contains(step, log));

            // A successful run ends with the pre-install screen hidden, no Chrome extension link
            // and exit code 0.
            Assert.True(_window.InstallEnded);
            Assert.False(_window.ShowPreInstall);
            Assert.False(_window.ShowChromeExtensionInstall);
            Assert.Equal(0, _window.ExitCode);
        }

        [Fact]
        public async Task ChromeInstallSkipsTrayAppAndLinksTheExtension()
        {
            _window.IsChromeActivityOption = true;

            await _window.StartInstall();

            Assert.Equal(new[]
            {
                Strings.InstallationStepsPrerequisite,
                Strings.InstallationStepsAddInDownload,
                Strings.InstallationStepsAddInInstall,
                Strings.InstallationStepsComplete,
            }, Steps());
            // Only the add-in installer ran; the Chrome option leaves out msiexec.
            Assert.Single(File.ReadAllLines(_calls));
            Assert.True(_window.ShowChromeExtensionInstall);
        }

        [Fact]
        public async Task FailedDownloadShowsItsErrorAndLink()
        {
            // No such file exists in _folder, so the add-in download fails before any installer
            // starts.
            _install.AddInDownloadUrl = FileUrl("missing.vsto");

            await _window.StartInstall();

            AssertFailed(Strings.ErrorAddInDownloadTitle, Strings.ErrorAddInDownloadTroubleshoot, KnowledgeBaseArticles.TORBEREL_ADDIN_INSTALL_TROUBLESHOOT);
            // No calls file means nothing was launched.
            Assert.False(File.Exists(_calls));
            Assert.Contains(Strings.ErrorAddInDownloadTroubleshoot, File.ReadAllText(RepairInstallViewModel.LogFile));
        }

        [Fact]
        public async Task AddInInstallerExitCodeShowsItsMessage()
        {
            // 7 is an unmapped code, so the generic message from the exit-code lookup is what the
            // screen shows.
            Environment.SetEnvironmentVariable("STUB_EXIT_CODE", "7");

            await _window.StartInstall();

            AssertFailed(Strings.ErrorAddInInstallTitle, Strings.ErrorVSTOInstallErrorGeneric, KnowledgeBaseArticles.TORBEREL_ADDIN_INSTALL_ERROR);
        }

        [Fact]
        public async Task MissingRuntimeIsDownloadedFirst()
        {
            // _folder holds no VSTOInstaller.exe, so the runtime download comes right after the
            // prerequisite step and fails on the never-written vstor_redist.exe.
            _install.VstoInstallerPath = Path.Combine(_folder, "VSTOInstaller.exe");

            await _window.StartInstall();

            Assert.Equal(Strings.InstallationStepsVSTODownload, Steps()[1]);
            AssertFailed(Strings.ErrorVSTODownloadTitle, Strings.ErrorVSTODownloadTroubleshoot, KnowledgeBaseArticles.MS_VSTO_INSTALL);
        }

        /// <summary>
        /// A failure leaves its title in InstallStep beside the troubleshoot text and link, and
        /// sets exit code -500.
        /// </summary>
        private void AssertFailed(string message, string troubleshoot, string url)
        {
            Assert.False(_window.InstallResult);
            Assert.Equal(message, _install.InstallStep);
            Assert.Equal(troubleshoot, _install.InstallStepTroubleshoot);
            Assert.Equal(url, _install.InstallStepTroubleshootUrl);
            Assert.True(_window.InstallEnded);
            Assert.Equal(-500, _window.ExitCode);
        }

        /// <summary>
        /// The steps shown, without the download percentages
        /// </summary>
        private string[] Steps()
        {
            lock (_steps)
            {
                // Filters against all 101 percentage texts, so only named steps remain, in the
                // order they were raised.
                return _steps.Where(step => !DownloadProgress.Contains(step)).ToArray();
            }
        }

        private string FileUrl(string name)
        {
            return new Uri(Path.Combine(_folder, name)).AbsoluteUri;
        }

        /// <summary>
        /// stubs/ lies at the top of the checkout, above the test's build output
        /// </summary>
        private static string FindStubs()
        {
            // Walks up from the build output one parent at a time until a folder contains stubs.
            var folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(folder.FullName, "stubs")))
            {
                folder = folder.Parent;
            }
            var stubs = Path.Combine(folder.FullName, "stubs");
            // Prepended, so the stubs win over any program of the same name elsewhere on PATH.
            Environment.SetEnvironmentVariable("PATH", stubs + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            return stubs;
        }

        public void Dispose()
        {
            // Only the machine state is undone; the temp files stay and the next constructor
            // resets them.
            _machine.Dispose();
        }
    }
}
