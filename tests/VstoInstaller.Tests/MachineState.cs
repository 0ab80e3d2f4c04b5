using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VstoInstaller.Tests
{
    /// <summary>
    /// Sets what the installer reads of this machine (Mono's registry, a process named OUTLOOK)
    /// and takes it away again when disposed.
    /// </summary>
    public sealed class MachineState : IDisposable
    {
        public const string IEKey = @"SOFTWARE\Microsoft\Internet Explorer";
        public const string OutlookKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\OUTLOOK.EXE";

        private Process _outlook;

        /// <summary>
        /// A compatible machine: IE 11 and Outlook installed from its own setup.
        /// </summary>
        public MachineState()
        {
            SetValue(IEKey, "svcVersion", "11.1790.17763.0");
            SetValue(OutlookKey, null, @"C:\Program Files\Microsoft Office\root\Office16\OUTLOOK.EXE");
        }

        public void SetValue(string key, string name, string value)
        {
            using (var subKey = Registry.LocalMachine.CreateSubKey(key))
            {
                subKey.SetValue(name, value);
            }
        }

        public void DeleteKey(string key)
        {
            Registry.LocalMachine.DeleteSubKeyTree(key, false);
        }

        /// <summary>
        /// Starts a copy of sleep named OUTLOOK (the copy keeps its mode), which the installer takes
        /// for a running Outlook.
        /// </summary>
        public void StartOutlook()
        {
            var path = Path.Combine(Path.GetTempPath(), "OUTLOOK");
            File.Copy("/bin/sleep", path, true);
            _outlook = Process.Start(path, "60");
        }

        public void StopOutlook()
        {
            _outlook.Kill();
            _outlook.WaitForExit();
            _outlook = null;
        }

        public static void WaitUntil(Func<bool> condition)
        {
            var deadline = DateTime.Now.AddSeconds(10);
            while (!condition() && DateTime.Now < deadline)
            {
                Thread.Sleep(50);
            }
            Assert.True(condition());
        }

        public void Dispose()
        {
            if (_outlook != null)
            {
                StopOutlook();
            }
            DeleteKey(IEKey);
            DeleteKey(OutlookKey);
        }
    }
}
