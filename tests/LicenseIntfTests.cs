using System;
using Licensing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Licensing.Tests
{
    public class LicenseIntfTests
    {
        [Fact]
        public void TypicalApplicationGetsGuidSerialAndDwg()
        {
            Host.FreshProcess();
            var license = new LicenseIntf();
            Assert.True(license.CheckLicense("ApplicationName=aceExtraxion;Lang=en"));
            Guid serial;
            Assert.True(Guid.TryParse(LicenseController.LicCtrl.PrdctInfo.SerialNumber, out serial));
            Assert.True(LicenseController.LicCtrl.IsModuleLicensed(lncModules.dwg));
        }
    }
}
