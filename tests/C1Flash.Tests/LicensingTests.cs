using System;
using System.ComponentModel;
using System.Reflection;
using C1.Util.Licensing;
using Xunit;

namespace C1Flash.Tests
{
    public class LicensingTests
    {
        private class Licensed
        {
        }

        private class KeyContext : LicenseContext
        {
            public override string GetSavedLicenseKey(Type type, Assembly resourceAssembly)
            {
                return "any key";
            }
        }

        [Fact]
        public void NoKeyAnywhereGivesALicenceThatIsNotValid()
        {
            ComponentLicense license = RuntimeLicenseProvider.ResolveLicense(typeof(Licensed), new Licensed());
            Assert.False(license.IsValid());
            Assert.Equal(LicenseStatus.Issued, license.GetStatus());
        }

        [Fact]
        public void AKeyThatIsFoundIsStillRefused()
        {
            ComponentLicense license = RuntimeLicenseProvider.LicenseFromFiles(typeof(Licensed), new KeyContext());
            Assert.False(license.IsValid());
            Assert.Equal(LicenseStatus.Unlicensed, license.GetStatus());
        }
    }
}
