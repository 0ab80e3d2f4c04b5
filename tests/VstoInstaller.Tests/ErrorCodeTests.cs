/*
 * Checks the VSTO installer exit-code lookup: -203 has its own message, -100 and -101 share one,
 * and an unknown code such as 7 falls back to the generic message, which must not be empty.
 */
using VstoInstaller.Constants;
using VstoInstaller.Resources;
using Xunit;

namespace VstoInstaller.Tests
{
    public class ErrorCodeTests
    {
        [Fact]
        public void VstoInstallerCodesMapToTheirMessages()
        {
            Assert.Equal(Strings.ErrorVSTOInstallErrorError203, VSTOInstallerErrorCodes.GetVSTOInstallerErrorFromCode(-203));
            Assert.Equal(VSTOInstallerErrorCodes.GetVSTOInstallerErrorFromCode(-100), VSTOInstallerErrorCodes.GetVSTOInstallerErrorFromCode(-101));
            Assert.Equal(Strings.ErrorVSTOInstallErrorGeneric, VSTOInstallerErrorCodes.GetVSTOInstallerErrorFromCode(7));
            Assert.False(string.IsNullOrEmpty(Strings.ErrorVSTOInstallErrorGeneric));
        }
    }
}
