using System;
using System.Diagnostics;
using Microsoft.Win32;

namespace VstoInstaller.RepairUtils
{
    public static class SystemUtils
    {
        public static bool CheckIsOutlookRunning()
        {
            return Process.GetProcessesByName("OUTLOOK").Length > 0;
        }

        /// <summary>
        /// Outlook from the Microsoft Store is installed under a WindowsApps folder.
        /// </summary>
        public static bool CheckIsOutlookStoreVersion()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\OUTLOOK.EXE"))
            {
                var path = key?.GetValue(null) as string;
                return path != null && path.IndexOf(@"\WindowsApps\", StringComparison.OrdinalIgnoreCase) >= 0;
            }
        }

        /// <summary>
        /// Opens the address through the shell, so the default browser (or the file's own program) shows it.
        /// </summary>
        public static void OpenWebpageInDefaultBrowser(string url)
        {
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
    }
}
