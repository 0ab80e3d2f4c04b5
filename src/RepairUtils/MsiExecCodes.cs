/*
 * Named integer exit codes for msiexec results, including a cancel code.
 */
namespace VstoInstaller.RepairUtils
{
    class MsiExecCodes
    {
        internal const int ERROR_SUCCESS = 0;
        internal const int ERROR_SUCCESS_REBOOT_REQUIRED = 3010;
        internal const int CANCELED = -500;
    }
}
