/*
 * Tests how LicenseController derives licensed modules and answers queries from a ProductInfo.
 * Licensed gives each test a fresh controller whose product info and status are set directly.
 * Tests then call CheckLicense(false) or the query methods and compare the results and
 * Host.Messages with expected values.
 */
using System;
using System.Data;
using Activatar;
using CloudServices.Models;
using HostServices;
using Licensing.RentLicensing;
using Xunit;

namespace Licensing.Tests
{
    public class LicenseControllerTests
    {
        /// <summary>What a host holding a licence sees: the controller with its product info and status.</summary>
        private static LicenseController Licensed(ProductInfo info, LicenseStatus status = LicenseStatus.OK)
        {
            // FreshProcess must come before Init so the controller is built from scratch.
            // PrdctInfo and LicStatus are then overwritten with the test's values.
            Host.FreshProcess();
            LicenseController.Init();
            LicenseController.LicCtrl.PrdctInfo = info;
            LicenseController.LicCtrl.LicStatus = status;
            return LicenseController.LicCtrl;
        }

        [Fact]
        public void ModulesComeFromFlagsOrFeaturesByFamily()
        {
            var controller = Licensed(new ProductInfo { ProductFamily = "ExtrAXION", Flags = "exnMdlIfc=3;Mdl34" });
            Assert.True(controller.CheckLicense(false));
            // For the ExtrAXION family, each flag becomes a module: "exnMdlIfc=3" is kept as is,
            // bare "Mdl34" gains "=1", and "dwg=1" is appended.
            Assert.Equal(new[] { "exnMdlIfc=3", "Mdl34=1", "dwg=1" }, controller.PrdctInfo.ProductModules);

            controller = Licensed(new ProductInfo { ProductFamily = "Constraxion", ProductFeatures = new[] { "mdl01", "other" } });
            Assert.True(controller.CheckLicense(false));
            // For Constraxion, features are mapped instead: "mdl01" becomes "cxnMdl01=1" and the
            // unknown "other" is dropped.
            Assert.Equal(new[] { "cxnMdl01=1", "dwg=1" }, controller.PrdctInfo.ProductModules);
        }

        [Fact]
        public void TrialLicensesEveryModuleButLimitsSome()
        {
            var controller = Licensed(new ProductInfo { ProductFamily = "ExtrAXION" }, LicenseStatus.TrialOK);
            // A trial check may open a window, which the empty callback leaves for Host.User to
            // close.
            using (Host.User(form => { }))
                Assert.True(controller.CheckLicense(false));
            // A trial is expected to grant every lncModules value except one.
            Assert.Equal(Enum.GetValues(typeof(lncModules)).Length - 1, controller.PrdctInfo.ProductModules.Length);
            Assert.False(controller.ModuleIsAvailable(lncModules.CustomMeasurements));
            Assert.True(controller.ModuleIsAvailable(lncModules.exnMdlIfc));
            // Under trial status, ModulesAvailable for appCodeExn is expected to be 3.
            Assert.Equal(3, controller.ModulesAvailable(LicenseController.appCodeExn));
            Assert.False(LicenseController.FeatureSupported(LicenseController.dwg));
            Assert.Equal("Trial version", controller.SerialNo);
        }

        [Fact]
        public void QueriesAnswerFromTheLicence()
        {
            var controller = Licensed(new ProductInfo { Product = "ampSSExtraxion", SerialNumber = "SN-9", Info = "LicenseMode=NFR" });
            // An unknown name is refused, while "custommeasurements" is expected to match its
            // module despite the different case.
            Assert.False(controller.SetModuleAsActive("unknown"));
            Assert.True(controller.SetModuleAsActive("custommeasurements", 2));
            Assert.True(controller.IsModuleLicensed(lncModules.CustomMeasurements));
            Assert.True(controller.ModuleIsAvailable(lncModules.CustomMeasurements));
            Assert.False(controller.IsModuleLicensed(lncModules.dwg));
            Assert.True(LicenseController.FeatureSupported(LicenseController.dwg));
            Assert.True(controller.IsLicenseMode(LicenseMode.NFR));
            Assert.False(controller.IsLicenseMode(LicenseMode.IN));
            // The mode follows the current Product, so changing it alone switches the answer to
            // CxnViewer.
            Assert.Equal(ApplicationMode.AmpViewerKhym, controller.GetAppModeOnLicense());
            controller.PrdctInfo.Product = "Constraxion";
            Assert.Equal(ApplicationMode.CxnViewer, controller.GetAppModeOnLicense());
            Assert.Equal("SN-9", controller.SerialNo);
        }

        [Fact]
        public void UserModulesAreSharedBySeats()
        {
            var controller = Licensed(new ProductInfo { Info = "ConcurrentUsersNo=5", Flags = "exnMdl2d=5;exnMdlIfc=2" });
            controller.SetModuleAsActive(lncModules.exnMdl2d, 5);
            controller.SetModuleAsActive(lncModules.exnMdlIfc, 2);
            var usersLogged = new DataTable();
            usersLogged.Columns.Add("Modules");
            usersLogged.Rows.Add("dwg;exnMdlIfc");
            usersLogged.Rows.Add("exnMdlIfc");
            // Worked case: the two logged-in users already hold both exnMdlIfc seats, so that
            // request is refused with a message. exnMdl2d, with five seats, is granted, and dwg is
            // put first in the result.
            Assert.Equal("dwg;exnMdl2d", controller.GetUserModules("exnMdl2d=1;exnMdlIfc=1", usersLogged, "user"));
            Assert.Equal(new[] { "All seats of these modules are taken (exnMdlIfc)" }, Host.Messages);
            Assert.True(controller.ModuleIsAvailable(lncModules.exnMdl2d));
            Assert.False(controller.ModuleIsAvailable(lncModules.exnMdlIfc));

            controller = Licensed(new ProductInfo { Version = "2", Info = "ConcurrentUsersNo=5" });
            // An empty request yields an empty string and a message.
            Assert.Equal("", controller.GetUserModules("", usersLogged, "user"));
            Assert.Equal(new[] { "No modules are assigned to this user." }, Host.Messages);
        }

        [Fact]
        public void RentStandaloneLocksOnlyARentLicence()
        {
            Host.FreshProcess();
            // No licence and a non-rent licence both give null, while a RentStandalone rent
            // licence is expected to throw InvalidOperationException.
            Assert.Null(RentStandalone.GetRentStandalone());
            Licensed(new ProductInfo { SerialNumber = "SN-1" });
            Assert.Null(RentStandalone.GetRentStandalone());
            Licensed(new ProductInfo { SerialNumber = "SN-1", IsRentLic = true, OrderType = OrderType.RentStandalone });
            Assert.Throws<InvalidOperationException>(() => RentStandalone.GetRentStandalone());
        }
    }
}
