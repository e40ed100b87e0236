/*
 * Resolves a licence for a private test type that has no key anywhere, and checks that the result
 * is not valid while its status still reads Issued.
 */
using C1.Util.Licensing;
using Xunit;

namespace C1Flash.Tests
{
    public class LicensingTests
    {
        private class Licensed
        {
        }

        [Fact]
        public void NoKeyAnywhereGivesALicenceThatIsNotValid()
        {
            ComponentLicense license = RuntimeLicenseProvider.ResolveLicense(typeof(Licensed), new Licensed());
            Assert.False(license.IsValid());
            Assert.Equal(LicenseStatus.Issued, license.GetStatus());
        }
    }
}
