/*
 * Tests the LicenseIntf entry point: application names in the parameter string, refusal messages
 * and password encryption. Parallel test runs are disabled for the whole assembly because every
 * test class shares the statics that Host resets.
 */
using System;
using ILStandardLIB;
using ILVSLib;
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
            Assert.True(new LicenseIntf().CheckLicense("ApplicationName=aceExtraxion;Lang=en"));
            Guid serial;
            // A typical application is expected to receive a GUID as its serial number.
            Assert.True(Guid.TryParse(LicenseController.LicCtrl.PrdctInfo.SerialNumber, out serial));
            Assert.True(LicenseController.LicCtrl.IsModuleLicensed(lncModules.dwg));
        }

        [Fact]
        public void UnlicensedOrUnknownApplicationIsRefused()
        {
            Host.FreshProcess();
            Assert.False(new LicenseIntf().CheckLicense("ApplicationName=Constraxion;Lang=en"));
            // The refused Constraxion check reports why through ilLIB.ShowMessage.
            Assert.Equal(new[] { "The product is not activated on line." }, Host.Messages);
            Assert.False(new LicenseIntf().CheckLicense("ApplicationName=otherApplication"));
        }

        [Fact]
        public void EncryptedPasswordDecryptsWithTheSameKey()
        {
            string encrypted = new LicenseIntf().EncryptPassword("secret");
            Assert.NotEqual("secret", encrypted);
            // The round trip holds only with ilLIB.pswrdEncryptionKey as the key.
            Assert.Equal("secret", ilStandardLIB.Decrypt(encrypted, ilLIB.pswrdEncryptionKey));
        }
    }
}
