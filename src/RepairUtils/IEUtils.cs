using System;
using Microsoft.Win32;

namespace VstoInstaller.RepairUtils
{
    public static class IEUtils
    {
        /// <summary>
        /// Internet Explorer is compatible from version 11; svcVersion holds the real version on
        /// IE 10 and later, Version on older ones. No key or no value is not compatible.
        /// </summary>
        public static bool CheckIsIEVersionCompatible()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Internet Explorer"))
            {
                var version = (key?.GetValue("svcVersion") ?? key?.GetValue("Version")) as string;
                return version != null && new Version(version).Major >= 11;
            }
        }
    }
}
