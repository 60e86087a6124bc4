/*
 * Tests licence checking and usage logging against the Access log database that Host.Log opens.
 * Each test first resets process state with Host.FreshProcess, then drives
 * LicenseIntf.CheckLicense or ampLicensing.StoreLog and reads the alcInstallationInfo and alcLog
 * rows back. Dialogs raised during a call are answered through Host.User, which collects each form
 * it handles so a test can count them. FillLog and LastCode seed and inspect the log table
 * directly.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Licensing.Tests
{
    public class AmpLicensingTests
    {
        /// <summary>
        /// Inserts exactly `entries` rows with session 'earlier', InfoId 1 and code 'L', using a
        /// recursive query that counts i from 1 up to entries; for example, 1001 gives 1001 rows.
        /// </summary>
        private static void FillLog(int entries)
        {
            Host.Log().ExecScript("WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < " + entries +
                ") INSERT INTO alcLog (SessionId, InfoId, Code) SELECT 'earlier', 1, 'L' FROM n", null);
        }
        private static string LastCode()
        {
            // Returns the code of the row with the highest ID; Rows[0] throws if the table is
            // empty.
            return Host.Log().CreateAndLoadDatatable("alcLog", "Select Code From alcLog Order By ID Desc").Rows[0]["Code"].ToString();
        }

        [Fact]
        public void CheckLicenseSetsProductModulesAndLogsTheUse()
        {
            Host.FreshProcess();
            // Seeds a row for this machine's MachineId under another InstallationId, so the row
            // written by the check is expected at ID 2.
            Host.Log().ExecScript("Insert Into alcInstallationInfo (InstallationId, MachineId) Values ('other', '" +
                new Activatar.ProductLicenseManager().MachineId + "')", null);
            Assert.True(new LicenseIntf().CheckLicense("ApplicationName=ampSSExtraxion;HaspId=77;Mdl34=1"));
            var controller = LicenseController.LicCtrl;
            Assert.Equal("ampSSExtraxion", controller.PrdctInfo.Product);
            Assert.Equal("77", controller.PrdctInfo.SerialNumber);
            Assert.NotEmpty(controller.PrdctInfo.MachineHash);
            Assert.True(controller.IsModuleLicensed(lncModules.dwg));
            Assert.True(controller.IsModuleLicensed(lncModules.Mdl34));
            var installations = Host.Log().CreateAndLoadDatatable("i", "Select * From alcInstallationInfo Where ID = 2");
            // The expected InstallationId is "SS_" followed by the HaspId, 77.
            Assert.Equal("SS_77", installations.Rows[0]["InstallationId"]);
            var log = Host.Log().CreateAndLoadDatatable("l", "Select * From alcLog");
            Assert.Equal(1, log.Rows.Count);
            Assert.Equal("L", log.Rows[0]["Code"]);
            // The single log entry must point at the installation row written by the check.
            Assert.Equal(installations.Rows[0]["ID"], log.Rows[0]["InfoId"]);
        }

        [Fact]
        public void InvalidHaspIdIsRefusedAndAnImportIsNotLogged()
        {
            Host.FreshProcess();
            var shown = new List<Form>();
            // The empty callback leaves the dialog to be closed by Host.User, and collecting it in
            // shown lets Assert.Single prove that exactly one window appeared.
            using (Host.User(dialog => { }, shown))
                Assert.False(new LicenseIntf().CheckLicense("ApplicationName=ampExtraxion;HaspId=-1"));
            Assert.Single(shown);
            // With ImportingProject=1, the same HaspId of -1 is expected to pass without creating
            // the log file that FreshProcess deleted.
            Assert.True(new LicenseIntf().CheckLicense("ApplicationName=ampExtraxion;HaspId=-1;ImportingProject=1"));
            Assert.False(File.Exists(Host.LogFile));
        }

        [Fact]
        public void FullLogBlocksOnceAProcessAndAWrongKeyChangesNothing()
        {
            Host.FreshProcess();
            FillLog(1001);
            var shown = new List<Form>();
            string entries = null, key = null;
            // The callback reads the blocking text and the key shown, types a wrong unlock key and
            // presses OK.
            using (Host.User(dialog =>
            {
                entries = Host.Find<Control>(dialog, "lblEntries").Text;
                key = Host.Find<TextBox>(dialog, "teKey").Text;
                Host.Find<TextBox>(dialog, "teUnlockKey").Text = "not-a-key";
                Host.Find<Button>(dialog, "sbOK").PerformClick();
            }, shown))
            {
                // Two writes in one process are expected to raise only one dialog and one message.
                ampLicensing.StoreLog("L", "inst", false);
                ampLicensing.StoreLog("L", "inst", false);
            }
            Assert.Single(shown);
            Assert.StartsWith("Access is blocked", entries);
            Assert.NotEmpty(key);
            Assert.Single(Host.Messages);
            Assert.True(ampLicensing.AccessBlocked);
            Assert.Equal("AB", LastCode());
            // The 1001 seeded rows plus two more give the expected 1003.
            Assert.Equal(1003, Host.Log().CreateAndLoadDatatable("l", "Select * From alcLog").Rows.Count);
        }

        [Fact]
        public void StandaloneInstallationSkipsTheCap()
        {
            Host.FreshProcess();
            FillLog(1001);
            // Passing true is expected to bypass the cap even with 1001 rows already present.
            ampLicensing.StoreLog("S", "inst", true);
            Assert.False(ampLicensing.AccessBlocked);
            Assert.Equal("S", LastCode());
        }
    }
}
