/*
 * Checks which screen the main window opens on for a given registry state, and how the
 * compatibility panels give way to the pre-install screen once skipped. Each test starts from
 * MachineState's compatible machine (IE 11, Outlook from its own setup), changes one value and
 * only then builds a MainWindowViewModel.
 */
using VstoInstaller.Installer;
using Xunit;

namespace VstoInstaller.Tests
{
    public class ScreenFlowTests
    {
        [Fact]
        public void CompatibleMachineGoesStraightToPreInstall()
        {
            using (new MachineState())
            {
                var window = new MainWindowViewModel();

                Assert.False(window.ShowCompatibilityChecks);
                Assert.True(window.ShowPreInstall);
                Assert.False(window.PreInstallVM.IsOutlookRunning);
                // The pre-install view model keeps the window as its parent.
                Assert.Same(window, window.PreInstallVM.ParentVM);
            }
        }

        [Fact]
        public void OldIEShowsItsPanelUntilSkipped()
        {
            using (var machine = new MachineState())
            {
                // Major version 10 is below 11, so IE needs an update.
                machine.SetValue(MachineState.IEKey, "svcVersion", "10.0.9200.16384");
                var window = new MainWindowViewModel();
                var checks = window.CompatibilityChecksVM;

                Assert.True(window.ShowCompatibilityChecks);
                Assert.False(window.ShowPreInstall);
                Assert.True(checks.NeedsIEUpdate);

                // Skipping clears the only failed check, so the window moves on to pre-install.
                checks.SkipIEUpdateCommand.Execute(null);

                Assert.False(checks.NeedsIEUpdate);
                Assert.False(window.ShowCompatibilityChecks);
                Assert.True(window.ShowPreInstall);
            }
        }

        [Fact]
        public void StoreOutlookPanelShowsOnlyOnceIEIsCleared()
        {
            using (var machine = new MachineState())
            {
                // With no IE key, IE counts as incompatible, while the Outlook path under
                // WindowsApps marks a Store install.
                machine.DeleteKey(MachineState.IEKey);
                machine.SetValue(MachineState.OutlookKey, null, @"C:\Program Files\WindowsApps\Microsoft.Office.Desktop.Outlook_16051.12827.20470.0_x86__8wekyb3d8bbwe\Office16\OUTLOOK.EXE");
                var window = new MainWindowViewModel();
                var checks = window.CompatibilityChecksVM;

                Assert.True(checks.NeedsIEUpdate);
                // The Store Outlook check stays hidden while the IE check is pending.
                Assert.False(checks.NeedsOutlookVersionTroubleshoot);

                checks.SkipIEUpdateCommand.Execute(null);

                Assert.True(checks.NeedsOutlookVersionTroubleshoot);
                Assert.True(window.ShowCompatibilityChecks);

                // Once both checks are skipped, the compatibility screen closes.
                checks.SkipOutlookVersionTroubleshootCommand.Execute(null);

                Assert.False(window.ShowCompatibilityChecks);
                Assert.True(window.ShowPreInstall);
            }
        }

        [Fact]
        public void IE11ReportsItsVersionInSvcVersion()
        {
            using (var machine = new MachineState())
            {
                // svcVersion is read before Version, so the 11.x svcVersion set by MachineState
                // still decides and this Version is ignored.
                machine.SetValue(MachineState.IEKey, "Version", "9.11.17763.0");

                Assert.False(new MainWindowViewModel().ShowCompatibilityChecks);

                // Now svcVersion's major is 9, below 11, so the checks screen shows.
                machine.SetValue(MachineState.IEKey, "svcVersion", "9.0.8112.16421");

                Assert.True(new MainWindowViewModel().ShowCompatibilityChecks);
            }
        }
    }
}
