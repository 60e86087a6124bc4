/*
 * Serves as a COM-visible entry point: CheckLicense reads a semicolon-style token string, prepares
 * the resource manager and application, and dispatches on the application name. The AMP and
 * typical handlers build license state in memory through LicenseController.Init and
 * SetModuleAsActive without loading a saved license. The CXN handler runs the real license check
 * and writes a summary to flag. The flag property carries text results back to the COM caller.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Activatar;
using ILVSLib;
using ILStandardLIB;
using RsrcMngr;

namespace Licensing
{
    [ComVisible(true), Guid("602524E2-45EF-4711-961D-0567B6686BE5"), ClassInterface(ClassInterfaceType.None), ComDefaultInterface(typeof(ILicenseIntf))]
    public class LicenseIntf : ILicenseIntf
    {
        /// <summary>
        /// Output channel to the COM caller: an error text for an invalid id, or the CXN license
        /// summary.
        /// </summary>
        public string flag
        {
            get { return mflag; }
            set { mflag = value; }
        }
        private string mflag = "";

        /// <summary>
        /// Null until LicenseController.Init runs; after that it is the controller's freshly
        /// constructed ProductInfo.
        /// </summary>
        private ProductInfo m_ProductInfo
        {
            get { return LicenseController.IsActive ? LicenseController.LicCtrl.PrdctInfo : null; }
        }
        public bool test(string param)
        {
            return true;
        }
        /// <summary>
        /// Reads the HaspId token and falls back to ProductSerialNumber when it is empty.
        /// </summary>
        private string AMPHaspId(string param)
        {
            string haspId = ilLIB.ReadToken("HaspId", param); if (haspId == "") haspId = ilLIB.ReadToken("ProductSerialNumber", param);
            return haspId;
        }
        /// <summary>
        /// Returns early if a controller already exists, so repeated calls keep the first state.
        /// When not importing a project, an id of "-1" is rejected with a message. The variant
        /// prefix applied below goes only to StoreLog; the stored serial is re-read from param
        /// without it.
        /// </summary>
        private bool HandleAMPLicensing(string param)
        {
            if (m_ProductInfo != null) return true;
            bool importingProject = ilLIB.ReadToken("ImportingProject", param) == "1";
            string haspId = AMPHaspId(param);
            if (!importingProject)
            {
                if (haspId == "-1")
                {
                    flag = "HaspId is not valid-2";
                    MessageBox.Show(flag);
                    return false;
                }
                if (ilStandardLIB.ApplicationName == "ampSSExtraxion") haspId = "SS_" + haspId;
                else if (ilStandardLIB.ApplicationName == "ampSAExtraxion") haspId = "SA_" + haspId;
                else if (ilStandardLIB.ApplicationName == "ampSASSExtraxion") haspId = "SASS_" + haspId;
            }
            // Init must come before any use of m_ProductInfo, which is null until the controller
            // exists.
            LicenseController.Init();
            m_ProductInfo.Product = ilStandardLIB.ApplicationName;
            m_ProductInfo.SerialNumber = AMPHaspId(param);
            LicenseController.LicCtrl.SetModuleAsActive(lncModules.dwg, 1);
            string path = ilStandardLIB.ReadToken(LicenseController.Mdl34, param);
            // A Mdl34 token that parses to a positive integer also activates Mdl34;
            // Convert.ToInt32 throws on non-numeric text.
            if (!string.IsNullOrEmpty(path) && Convert.ToInt32(path) > 0) LicenseController.LicCtrl.SetModuleAsActive(lncModules.Mdl34, 1);

            var licMngr = new ProductLicenseManager();
            m_ProductInfo.MachineHash = ilStandardLIB.StrToByteArr(licMngr.MachineId);

            if (!importingProject) ampLicensing.StoreLog("L", haspId, false);
            return true;
        }
        /// <summary>
        /// Unlike the other handlers, this one always re-initializes and checks the saved license
        /// without opening the activation form.
        /// </summary>
        private bool HandleCXNLicensing(string param)
        {
            LicenseController.Init();
            if (!LicenseController.LicCtrl.CheckLicense(false))
            {
                ilLIB.MsgBoxRsrc("NoOnLineActivation");
                return false;

            }
            string cxnFeatures = "";
            // Entries like "cxnmdl01=1" with a positive quantity contribute "mdl01", with the
            // "cxn" prefix removed; the results are joined with "/".
            foreach (string feature in m_ProductInfo.ProductModules)
            {
                string featureQnt = feature;
                string key = ilStandardLIB.StrUpToToken(ref featureQnt, "=");
                if (ilStandardLIB.s2i(featureQnt, 0) > 0 && feature.IndexOf("cxn", StringComparison.InvariantCultureIgnoreCase) == 0) cxnFeatures = cxnFeatures + (cxnFeatures == "" ? "" : "/") + key.Substring(3, key.Length - 3);
            }

            flag = (string.Format("ActivationDate={0};ConcurrentUsersNo={1};DBServerName={2};Product={3};ProductFamily={4};ProductFeatures={5};TrialDays={6};IsTrial={7};SerialNo={8};Flags=[{9}]",
                                   m_ProductInfo.ActivationDate.ToString(), m_ProductInfo.GetConcurrentUsersNo(), m_ProductInfo.GetDBServerName(), m_ProductInfo.Product,
                                   m_ProductInfo.ProductFamily, cxnFeatures, m_ProductInfo.TrialDays,
                                   LicenseController.LicCtrl.IsTrial, LicenseController.LicCtrl.SerialNo,
                                   string.IsNullOrEmpty(m_ProductInfo.Flags) ? "" : m_ProductInfo.Flags));
            return true;
        }
        /// <summary>
        /// Returns early when already initialized. Otherwise it uses a fresh random GUID as the
        /// serial and activates only dwg.
        /// </summary>
        private bool HandleTypicalLicensing(string param)
        {
            if (m_ProductInfo != null) return true;
            LicenseController.Init();
            m_ProductInfo.Product = ilStandardLIB.ApplicationName;
            m_ProductInfo.SerialNumber = Guid.NewGuid().ToString();
            LicenseController.LicCtrl.SetModuleAsActive(lncModules.dwg, 1);
            var licMngr = new ProductLicenseManager();
            m_ProductInfo.MachineHash = ilStandardLIB.StrToByteArr(licMngr.MachineId);
            return true;
        }
        private bool HandleAceLicensing(string param)
        {
            return HandleTypicalLicensing(param);
        }
        private bool HandleBzprcLicensing(string param)
        {
            return HandleTypicalLicensing(param);
        }
        private bool HandlePrjvLicensing(string param)
        {
            return HandleTypicalLicensing(param);
        }

        /// <summary>
        /// The resource manager is created only once. Three embedded application names clear
        /// standAloneApp. The four AMP names pass mode 2 to InitializeApplication and every other
        /// name passes -1. Constraxion is matched as a case-insensitive substring, the others
        /// exactly. An unmatched name returns false.
        /// </summary>
        public bool CheckLicense(string param)
        {
            if (ilStandardLIB.RsrcMngr == null)
                ilStandardLIB.RsrcMngr = new ResourceMngr();
            ilStandardLIB.ApplicationName = ilLIB.ReadToken("ApplicationName", param);
            bool standAloneApp = (
                string.Compare(ilStandardLIB.ApplicationName, "aceExtraxion") != 0 &&
                string.Compare(ilStandardLIB.ApplicationName, "bzprcExtraxion") != 0 &&
                string.Compare(ilStandardLIB.ApplicationName, "prjvExtraxion") != 0);
            bool amp =
               (
               (string.Compare(ilStandardLIB.ApplicationName, "ampExtraxion") == 0) ||
               (string.Compare(ilStandardLIB.ApplicationName, "ampSSExtraxion") == 0) ||
               (string.Compare(ilStandardLIB.ApplicationName, "ampSAExtraxion") == 0) ||
               (string.Compare(ilStandardLIB.ApplicationName, "ampSASSExtraxion") == 0));
            ilLIB.InitializeApplication(standAloneApp, ilLIB.ReadToken("Lang", param), amp ? 2 : -1);
            if (amp) return HandleAMPLicensing(param);
            if (ilStandardLIB.ApplicationName.IndexOf("Constraxion", StringComparison.InvariantCultureIgnoreCase) >= 0) return HandleCXNLicensing(param);
            if (string.Compare(ilStandardLIB.ApplicationName, "aceExtraxion") == 0) return HandleAceLicensing(param);
            if (string.Compare(ilStandardLIB.ApplicationName, "bzprcExtraxion") == 0) return HandleBzprcLicensing(param);
            if (string.Compare(ilStandardLIB.ApplicationName, "prjvExtraxion") == 0) return HandlePrjvLicensing(param);

            return false;
        }

        /// <summary>
        /// Encrypts with the shared password key held by ilLIB.
        /// </summary>
        public string EncryptPassword(string password)
        {
            return ilStandardLIB.Encrypt(password, ilLIB.pswrdEncryptionKey);
        }

    }
}
