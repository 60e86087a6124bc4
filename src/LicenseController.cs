/*
 * Keeps process-wide license state in one static LicenseController, created by Init and reached
 * through LicCtrl, and answers which modules and features may be used. IsLicenceOK loads the saved
 * license only while LicStatus is null. AdjustProductInfo then fills ProductModules with
 * "module=qty" entries for licenses that have no Version. Module checks combine dev mode, the
 * per-user list built by GetUserModules, trial rules and module quantities. CheckLicense and
 * GetLicense open the activation form, and a successful activation clears the cached status so the
 * next check reloads from disk.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Activatar;
using CloudServices.Models;
using HostServices;
using ILStandardLIB;
using ILVSLib;

namespace Licensing
{
    public class LicenseController
    {
        /// <summary>
        /// IsActive reports whether Init has run. LicCtrl goes through ThrowExceptionSNH when it
        /// has not.
        /// </summary>
        public static bool IsActive { get { return m_LicCtrl != null; } }
        public static LicenseController LicCtrl { get { if (m_LicCtrl == null) ilLIB.ThrowExceptionSNH("LicenseController is null"); return m_LicCtrl; } }
        private static LicenseController m_LicCtrl = null;

        /// <summary>
        /// Calling Init again replaces the instance and discards the cached license, product info
        /// and user module list.
        /// </summary>
        public static void Init()
        {
            m_LicCtrl = new LicenseController();
        }
        public static string ProductTitle { get { return "Syberel ExtrAXION"; } }

        #region Feature IDs
        /// <summary>
        /// Identifiers that are compared against lncModules names and used as token keys in Flags
        /// and in parameter strings.
        /// </summary>
        public static string appCodeExn = "exn";
        public static string Mdl34 = "Mdl34";
        public static string dwg = "dwg";
        public static string WPs = "WPs";
        public static string CustomMeasurements = "CustomMeasurements";
        public static string NonDrgnMeasurement = "NonDrgnMeasurement";
        public static string MultipleWPsPerMsrmnt = "MultipleWPsPerMsrmnt";
        public static string CopyMsrmnts = "CopyMsrmnts";
        public static string ExportDrgn = "ExportDrgn";
        public static string CopyMsrmnt = "CopyMsrmnt";
        public static string ZoomAndPan = "ZoomAndPan";
        public static string DrgnTools = "DrgnTools";
        public static string View3d = "View3d";
        public static string DrawingRegion = "DrawingRegion";
        public static string dwf = "AddDwf";
        public static string AuxiliaryDrawings = "AuxiliaryDrawings";

        /// <summary>
        /// Trials disable only the dwg feature, matched case-sensitively; outside a trial every
        /// feature is allowed. Init must have run, because LicCtrl is used.
        /// </summary>
        public static bool FeatureSupported(string aFeature)
        {
            if (LicCtrl.IsTrial)
                return string.Compare(aFeature, dwg) != 0;
            return true;
        }
        #endregion

        #region Licensing specific property
        public ProductInfo PrdctInfo { get; set; }
        /// <summary>
        /// Null means the license has not been loaded yet; IsLicenceOK loads it on demand.
        /// </summary>
        public LicenseStatus? LicStatus { get; set; }
        public bool IsTrial { get { return LicStatus.HasValue && (LicStatus.Value == LicenseStatus.TrialOK); } }
        /// <summary>
        /// Returns an empty string before loading, the localized trial label for TrialOK, and
        /// otherwise the serial number from PrdctInfo.
        /// </summary>
        public string SerialNo
        {
            get
            {
                return LicStatus.HasValue
                    ? (LicStatus.Value == LicenseStatus.TrialOK
                        ? ilStandardLIB.RsrcMngr.GetStrRsrc("TrialVersionLabel")
                        : PrdctInfo.SerialNumber)
                    : string.Empty;
            }
        }

        public string StatusReason { get; set; }

        /// <summary>
        /// These product checks dereference PrdctInfo, which is null between a successful
        /// activation and the next IsLicenceOK reload.
        /// </summary>
        private string m_Product { get { return PrdctInfo.Product; } }
        public bool IsAMPSAProduct { get { return m_Product == "ampSAExtraxion"; } }
        public bool IsAMPSASSProduct { get { return m_Product == "ampSASSExtraxion"; } }
        public bool IsAMPKHYMProduct { get { return m_Product == "ampSSExtraxion"; } }
        public bool IsAMPHYMProduct { get { return (m_Product == "ampExtraxion") ||
                                                   (m_Product == "ampExtraxionTrial"); } }
        public bool IsAMPProduct { get { return IsAMPHYMProduct 
                                                || IsAMPSAProduct 
                                                || IsAMPKHYMProduct 
                                                || IsAMPSASSProduct; } }

        public bool IsCxnProduct { get { return PrdctInfo.ProductFamily == "Constraxion"; } }

		public bool IsBzprcProduct { get { return m_Product == "bzprcExtraxion"; } }
		public bool IsAceProduct { get { return m_Product == "aceExtraxion"; } }

        public bool IsMuMProduct {
            get {
                return (m_Product == "QTOBooster") ||
                   (m_Product == "QTOBoosterTrial") ||
                   (m_Product == "mumExtraxion") ||
                   (m_Product == "mumExtraxionTrial");
            }
        }
        #endregion
        /// <summary>
        /// Null until GetUserModules runs, and ModuleAvailableToUser then lets every module
        /// through.
        /// </summary>
        private List<string> m_UserAvailableModules=null;

        public LicenseController()
        {
            PrdctInfo = new ProductInfo();
        }
        /// <summary>
        /// Matches the name case-insensitively against lncModules members, so "DWG" selects
        /// lncModules.dwg. Returns false and changes nothing when no member matches.
        /// </summary>
        public bool SetModuleAsActive(string mdl2set, int qnt = 1)
        {
            foreach (lncModules mdl in Enum.GetValues(typeof(lncModules)))
                if (string.Compare(mdl2set, mdl.ToString(), true) == 0)
                {
                    SetModuleAsActive(mdl, qnt);
                    return true;
                }

            return false;
        }
        /// <summary>
        /// The checks run in order: dev mode allows everything; then the per-user list; then
        /// CustomMeasurements is blocked in trials; then the module must be licensed; and finally a
        /// trial of a MuM product allows only dwg.
        /// </summary>
        public bool ModuleIsAvailable(lncModules mdl)
        {
            if (ilLIB.DevMode) return true;
            if (!ModuleAvailableToUser(mdl.ToString())) return false;
            if (mdl == lncModules.CustomMeasurements && IsTrial) return false;
            if (!IsModuleLicensed(mdl)) return false;
            if (IsTrial && IsMuMProduct) return mdl == lncModules.dwg;
            return true;
        }
        /// <summary>
        /// Counts available modules whose enum name starts with appCode, ignoring case. For
        /// example, "cxn" counts only the cxn-prefixed modules.
        /// </summary>
        public int ModulesAvailable(string appCode)
        {
            int modulesAvailable = 0;
            foreach (lncModules mdl in Enum.GetValues(typeof(lncModules)))
                if (mdl.ToString().IndexOf(appCode, StringComparison.InvariantCultureIgnoreCase) == 0 && ModuleIsAvailable(mdl))
                    modulesAvailable++;

            return modulesAvailable;
        }
        /// <summary>
        /// Does nothing if the module already has a positive quantity, or in dev mode, where
        /// IsModuleLicensed is always true. Otherwise it reuses the first empty slot or the first
        /// entry starting with the module name, so "dwg=0" becomes "dwg=qnt". If neither exists,
        /// the array grows by one.
        /// </summary>
        public void SetModuleAsActive(lncModules mdl2set, int qnt = 1)
        {
            if (IsModuleLicensed(mdl2set)) return;
            if (PrdctInfo.ProductModules == null) PrdctInfo.ProductModules = new string[0];
            for (int j = 0; j < PrdctInfo.ProductModules.Length; j++)
            {
                string l = PrdctInfo.ProductModules[j];
                if (string.IsNullOrEmpty(l) || l.StartsWith(mdl2set.ToString(), StringComparison.InvariantCultureIgnoreCase))
                {
                    PrdctInfo.ProductModules[j] = string.Format("{0}={1}", mdl2set, qnt);
                    return;
                }
            }

            string[] temp = PrdctInfo.ProductModules;
            Array.Resize(ref temp, temp.Length + 1);
            PrdctInfo.ProductModules = temp;
            PrdctInfo.ProductModules[temp.Length - 1] = string.Format("{0}={1}", mdl2set, qnt);
        }

        /// <summary>
        /// Plain substring search for "LicenseMode=&lt;value&gt;" in Info, case-sensitive; a null
        /// or empty Info gives false.
        /// </summary>
        public bool IsLicenseMode(LicenseMode licenseMode)
        {
            return ((!string.IsNullOrEmpty(PrdctInfo.Info)) && PrdctInfo.Info.IndexOf(string.Format("LicenseMode={0}", licenseMode)) >= 0);
        }
        /// <summary>
        /// Returns -1 cast to ApplicationMode when no branch matches. The Hym2mdb mode needs a
        /// command-line argument exactly equal to "mdb", because Contains compares whole array
        /// elements.
        /// </summary>
        public ApplicationMode GetAppModeOnLicense()
        {
            ApplicationMode appModeOnLicense = (ApplicationMode)(-1);
            if (PrdctInfo == null) ilLIB.ThrowExceptionSNH("Product info is not defined");
            if ((ilStandardLIB.ApplicationName == "Constraxion")
                || (PrdctInfo.Product == "Constraxion"))
                appModeOnLicense = ApplicationMode.CxnViewer;
			else if (IsAMPHYMProduct)
				if (Environment.GetCommandLineArgs().Contains("mdb"))
                    appModeOnLicense = ApplicationMode.AmpViewerHym2mdb;
                else
                    appModeOnLicense = ApplicationMode.AmpViewerHym;
            else if (IsAMPKHYMProduct) appModeOnLicense = ApplicationMode.AmpViewerKhym;
            return appModeOnLicense;
        }
        /// <summary>
        /// Licenses without a Version keep per-module user counts as tokens in Flags; versioned
        /// licenses use the quantity in ProductModules.
        /// </summary>
        private int GetModuleConcurrentUsersNo(string mdl)
        {
            if (string.IsNullOrEmpty(PrdctInfo.Version))
                return ilLIB.s2i(ilStandardLIB.ReadToken(mdl, PrdctInfo.Flags), 0);
            return PrdctInfo.ModuleQnt(mdl);
        }

        private bool ModuleAvailableToUser(string mdl)
        {
            // A license with no concurrent-user count does not restrict modules per user.
            if (PrdctInfo.GetConcurrentUsersNo() == 0) return true;
            return m_UserAvailableModules == null || (m_UserAvailableModules.IndexOf(mdl) >= 0);
        }

        /// <summary>
        /// Rebuilds m_UserAvailableModules for one user and returns it joined with ";". Licenses
        /// without a Version always grant dwg. isAdmin stays false, so only modules whose token in
        /// userEnabledModules is "1" are considered. Message boxes report when nothing is assigned
        /// and list the modules that are full.
        /// </summary>
        public string GetUserModules(string userEnabledModules, DataTable usersLogged, string userId)
        {
            m_UserAvailableModules = new List<string>();

            if (string.IsNullOrEmpty(PrdctInfo.Version))
            {
                m_UserAvailableModules.Add(lncModules.dwg.ToString());
                userEnabledModules = ilStandardLIB.WriteToken(lncModules.dwg.ToString(), userEnabledModules, "1");
            }
            bool isAdmin = false;
            string noAccessToModules = "";
            int assignedModulesQnt = 0;
            foreach (lncModules mdl in Enum.GetValues(typeof(lncModules)))
            {
                if (mdl == lncModules.none) continue;
                var mdlStr = mdl.ToString();
                if (!isAdmin && (ilStandardLIB.ReadToken(mdlStr, userEnabledModules) != "1")) continue;

                assignedModulesQnt++;
                int concurrentUsersNo = GetModuleConcurrentUsersNo(mdlStr);
                if (concurrentUsersNo > 0)
                {
                    // A module whose user count equals the license's total concurrent users can
                    // never be full, so logged users are not counted for it.
                    if (concurrentUsersNo == PrdctInfo.GetConcurrentUsersNo())
                        m_UserAvailableModules.Add(mdlStr);
                    else
                    {
                        // Counts logged rows whose first column contains the module name as a
                        // substring. With a module limit of 2 and two such rows, the module is
                        // denied and added to noAccessToModules.
                        int usersLoggedQnt = usersLogged.Select().Where(e => (e.ItemArray[0].ToString().IndexOf(mdlStr) >= 0)).Count();
                        if (concurrentUsersNo > usersLoggedQnt) m_UserAvailableModules.Add(mdlStr);
                        else
                            noAccessToModules = noAccessToModules + (string.IsNullOrEmpty(noAccessToModules) ? "" : ",") + mdlStr;
                    }
                }
            }
            if (assignedModulesQnt == 0) ilLIB.MsgBox(ilStandardLIB.RsrcMngr.GetStrRsrc("NoAssignedModules"));
            if (!string.IsNullOrEmpty(noAccessToModules)) ilLIB.MsgBox(ilStandardLIB.RsrcMngr.GetStrRsrc("NoAccessToModules") + " (" + noAccessToModules + ")");
            string availableModules = "";
            foreach (string mdl in m_UserAvailableModules)
                availableModules = availableModules + (string.IsNullOrEmpty(availableModules) ? "" : ";") + mdl;
            return availableModules;
        }
        /// <summary>
        /// Licensed means a positive quantity in ProductModules; dev mode treats every module as
        /// licensed.
        /// </summary>
        public bool IsModuleLicensed(lncModules mdl)
        {
            if (ilLIB.DevMode) return true;
            return PrdctInfo.ModuleQnt(mdl.ToString()) > 0;
        }
        /// <summary>
        /// A load failure is shown and returns false. A bad license opens the activation form only
        /// when doActivate is set. A valid trial still opens the form, but its result is ignored
        /// and true is returned.
        /// </summary>
        public bool CheckLicense(bool doActivate)
        {
            bool isLicenceOK;
            try
            {
                isLicenceOK = IsLicenceOK();
            }
            catch (Exception ex)
            {
                ilLIB.MsgBox(ex.Message);
                return false;
            }
            if (!isLicenceOK)
                if (doActivate) return GetLicense(); else return false;

            if (IsTrial) GetLicense();
            return true;
        }

        /// <summary>
        /// Cancel returns false. Any other result re-runs IsLicenceOK, which reloads from disk if
        /// form_SuccessfullActivation cleared the cache.
        /// </summary>
        public bool GetLicense()
        {
            var form = new LicenseActivationFrm();
            form.LncActivationInfo.SuccessfullActivation += form_SuccessfullActivation;
            if (form.ShowDialog() == DialogResult.Cancel) return false;
            return IsLicenceOK();
        }
        /// <summary>
        /// Clearing both values makes the next IsLicenceOK call load the newly saved license
        /// instead of the cached one.
        /// </summary>
        private void form_SuccessfullActivation(object sender, EventArgs e)
        {
            LicStatus = null;
            PrdctInfo = null;
        }
        /// <summary>
        /// When the loaded license has null Info, the earlier PrdctInfo is kept. UseridNotAvailable
        /// shows StatusReason; every other non-OK status returns false silently.
        /// </summary>
        private bool IsLicenceOK()
        {
            if (!LicStatus.HasValue)
            {
                var licMngr = new ProductLicenseManager();
                var license = licMngr.LoadLicense(ilStandardLIB.ApplicationName);
                LicStatus = license.Status;
                if (license.Info != null) PrdctInfo = license.Info;
                StatusReason = license.StatusReason;
            }
            switch (LicStatus.Value)
            {
                case LicenseStatus.OK:
                case LicenseStatus.TrialOK:
                    AdjustProductInfo();
                    return true;
                case LicenseStatus.UseridNotAvailable:
                    ilLIB.MessageException(StatusReason);
                    return false;
            }
            return false;
        }

        /// <summary>
        /// Runs only for licenses without a Version. A trial activates every module except none,
        /// each with quantity 1.
        /// </summary>
        private void AdjustProductInfo()
        {
            if (!string.IsNullOrEmpty(PrdctInfo.Version)) return;

            if (IsTrial)
            {
                foreach (lncModules mdl in Enum.GetValues(typeof(lncModules)))
                    if (mdl != lncModules.none)
                        SetModuleAsActive(mdl, 1);
                return;
            }

            // For the two families tested here, a module gets its user count from its Flags token,
            // with 1 when that count is 0. dwg is always added, and Mdl34 is added when Flags
            // mentions it anywhere.
            if (string.Compare(PrdctInfo.ProductFamily, "ExtrAXION", true) == 0
                || string.Compare(PrdctInfo.ProductFamily, "QTOBooster", true) == 0)
            {
                foreach (lncModules mdl in Enum.GetValues(typeof(lncModules)))
                {
                    if (mdl == lncModules.none) continue;
                    var mdlStr = mdl.ToString();
                    int concurrentUsersNo = ilLIB.s2i(ilStandardLIB.ReadToken(mdlStr, PrdctInfo.Flags), 0);
                    if (concurrentUsersNo > 0 || mdl == lncModules.dwg
                        || (mdl == lncModules.Mdl34 && !string.IsNullOrEmpty(PrdctInfo.Flags) && (PrdctInfo.Flags.IndexOf(LicenseController.Mdl34, StringComparison.InvariantCultureIgnoreCase) >= 0)))
                        SetModuleAsActive(mdl, concurrentUsersNo == 0 ? 1 : concurrentUsersNo);
                }
            }
            else if (string.Compare(PrdctInfo.ProductFamily, "Constraxion", true) == 0)
            {
                // Each feature starting with "mdl" becomes a module named "cxn" plus the feature,
                // matched through the string overload, so "mdl01" sets cxnmdl01. "mdl01" also
                // grants dwg.
                foreach (string s in PrdctInfo.ProductFeatures)
                    if (s.StartsWith("mdl", StringComparison.InvariantCultureIgnoreCase))
                    {
                        SetModuleAsActive("cxn" + s, 1);
                        if (string.Compare(s, "mdl01", true) == 0)
                            SetModuleAsActive(LicenseController.dwg, 1);
                    }
                if (!string.IsNullOrEmpty(PrdctInfo.Flags) && !string.IsNullOrEmpty(PrdctInfo.Flags) && (PrdctInfo.Flags.IndexOf(LicenseController.Mdl34, StringComparison.InvariantCultureIgnoreCase) >= 0))
                    SetModuleAsActive(LicenseController.Mdl34, 1);
            }
        }
    }
}
