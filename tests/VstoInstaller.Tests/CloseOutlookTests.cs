/*
 * Checks that the pre-install screen's Outlook-running flag clears by itself once a process named
 * OUTLOOK ends, and also clears on skip while that process still runs.
 */
using VstoInstaller.Installer;
using Xunit;

namespace VstoInstaller.Tests
{
    public class CloseOutlookTests
    {
        [Fact]
        public void ActivityOptionsFollowWhenOutlookCloses()
        {
            using (var machine = new MachineState())
            {
                machine.StartOutlook();
                var preInstall = new MainWindowViewModel().PreInstallVM;

                Assert.True(preInstall.IsOutlookRunning);

                machine.StopOutlook();

                // WaitUntil polls every 50 ms for up to 10 seconds, so the flag has to refresh
                // with no further calls from the test.
                MachineState.WaitUntil(() => !preInstall.IsOutlookRunning);
            }
        }

        [Fact]
        public void SkipLeavesOutlookRunning()
        {
            using (var machine = new MachineState())
            {
                machine.StartOutlook();
                var preInstall = new MainWindowViewModel().PreInstallVM;

                preInstall.SkipOutlookCommand.Execute(null);

                MachineState.WaitUntil(() => !preInstall.IsOutlookRunning);
            }
        }
    }
}
