/*
 * Named application exit codes; the cancel value is the same -500 used in MsiExecCodes.
 */
namespace VstoInstaller.RepairUtils
{
    // https://msdn.microsoft.com/en-us/library/system.windows.application.exitcode.aspx
    class ProcessExitCodes
    {
        internal const int SUCCESS = 0;
        internal const int VSTO_CANCEL = -500;
    }
}
