/*
 * Maps the negative integer codes returned by a failed VSTO install to localized message strings
 * from the Strings resources. Any code not in the table falls back to a generic message. The
 * static constructor fills the table once before first use, and GetVSTOInstallerErrorFromCode only
 * reads it.
 */
using System.Collections.Generic;
using VstoInstaller.Resources;

namespace VstoInstaller.Constants
{
    /// <summary>
    /// Class which holds constants for the known error codes that VSTO returns if it fails during the install process.
    /// More info on these errors at https://docs.microsoft.com/en-us/visualstudio/vsto/common-error-messages-for-vsto-add-ins
    /// </summary>
    public static class VSTOInstallerErrorCodes
    {
        private static Dictionary<int, string> _vstoInstallerErrorCodeMap;

        static VSTOInstallerErrorCodes()
        {
            _vstoInstallerErrorCodeMap = new Dictionary<int, string>();
            // -100 and -101 share one message. Add throws on a repeated key, so a duplicate entry
            // here would make the type fail to initialize.
            _vstoInstallerErrorCodeMap.Add(-100, Strings.ErrorVSTOInstallErrorError10x);
            _vstoInstallerErrorCodeMap.Add(-101, Strings.ErrorVSTOInstallErrorError10x);
            _vstoInstallerErrorCodeMap.Add(-200, Strings.ErrorVSTOInstallErrorError200);
            _vstoInstallerErrorCodeMap.Add(-201, Strings.ErrorVSTOInstallErrorError201);
            _vstoInstallerErrorCodeMap.Add(-202, Strings.ErrorVSTOInstallErrorError202);
            _vstoInstallerErrorCodeMap.Add(-203, Strings.ErrorVSTOInstallErrorError203);
            _vstoInstallerErrorCodeMap.Add(-300, Strings.ErrorVSTOInstallErrorError300);
            _vstoInstallerErrorCodeMap.Add(-400, Strings.ErrorVSTOInstallErrorError400);
            _vstoInstallerErrorCodeMap.Add(-401, Strings.ErrorVSTOInstallErrorError401);
            _vstoInstallerErrorCodeMap.Add(-500, Strings.ErrorVSTOInstallErrorError500); 
        }

        public static string GetVSTOInstallerErrorFromCode(int code)
        {
            // For example, -201 returns its own message, while 0 or -999 falls through to the
            // generic one.
            return _vstoInstallerErrorCodeMap.ContainsKey(code)
                ? _vstoInstallerErrorCodeMap[code]
                : Strings.ErrorVSTOInstallErrorGeneric;
        }
    }
}
