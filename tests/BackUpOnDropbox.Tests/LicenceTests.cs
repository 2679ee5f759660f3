/*
 * Checks GenuineValidator over the LicenseGate above, which answers NotGenuine, loads no key and
 * counts no uses: the status is Invalid, activation fails, a pasted key throws ExceptionDialog,
 * and the connection test throws.
 */
using System;
using Xunit;

public class LicenceTests
{
    [Fact]
    public void TheLicenceIsNotGenuineAndLeavesNoUses()
    {
        Assert.Equal(GenuineValidator.LicenseStatus.Invalid, GenuineValidator.GetGenuineStatus());
        Assert.False(GenuineValidator.HasValidLicense());
        Assert.Equal(0u, GenuineValidator.GetUsageCount());
        // The gate's GetHardwareId throws, yet an empty string is expected back here.
        Assert.Equal(string.Empty, GenuineValidator.GetHardwareId());
    }

    [Fact]
    public void EveryKeyIsRefused()
    {
        Assert.False(GenuineValidator.ActivateLicense("AAAA-BBBB-CCCC-DDDD"));
        Assert.Throws<ExceptionDialog>(() => GenuineValidator.ApplyKey("chiave di prova incollata"));
        Assert.ThrowsAny<Exception>(() => GenuineValidator.TestConnection());
    }
}
