/*
 * Holds the bindable state of a license activation dialog and runs serial activation, trial
 * activation and deactivation against a web service and a local ProductLicenseManager. Property
 * setters raise PropertyChanged only when the value really changes. ActivateSN and ActivateTrial
 * first ask the web service to prepare and then obtain a license locally. Both pass that license
 * to StoreLicAndGetInfoForLicence, which sets Message and ActionOK, saves accepted licenses and
 * raises SuccessfullActivation. UpdateActivationInfo writes an encrypted EntryDate/IsActive record
 * into the saved license and the license file, and DeactivateLicense reads that record back to
 * decide whether deactivation may go ahead.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Activatar;
using CloudServices;
using CloudServices.Models;
using DevExpress.XtraEditors;
using ILStandardLIB;
using ILVSLib;

namespace Licensing
{
    public class LicenseActivationInfo : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler SuccessfullActivation;

        /// <summary>
        /// Key used both to encrypt the authorization record in UpdateActivationInfo and to decrypt
        /// it in DeactivateLicense, so both sides must keep using the same value.
        /// </summary>
        private const string AuthorizationKey = "<authorization-info-key>";

        /// <summary>
        /// Starts at -1. The setter raises a change only when a different value is assigned.
        /// </summary>
        private int fActivationMode = -1;
        private string fSerialNumber = "";
        private string fDBServerName = "";
        private string fEmail = "";
        private string fPassword = "";
        private string fKey = "";
        private string fMachineId = "";
        /// <summary>
        /// User-facing result text, filled from resource strings by StoreLicAndGetInfoForLicence.
        /// </summary>
        private string fMessage = "";
        
        private ProductLicenseManager m_ProductLicenseManager = null;
        private WebSrvc m_WebService;

        /// <summary>
        /// A non-empty debugMachineId replaces the manager's machine id; null or empty keeps the
        /// real one. The MachineId setter fires PropertyChanged here, but nothing can be subscribed
        /// yet.
        /// </summary>
        public LicenseActivationInfo(string debugMachineId = null)
        {
            m_ProductLicenseManager = new ProductLicenseManager();
            MachineId = string.IsNullOrEmpty(debugMachineId) ? m_ProductLicenseManager.MachineId : debugMachineId;

            m_WebService = WebSrvc.GetWebSrvc();
        }
        /// <summary>
        /// Every setter calls this without an argument, so listeners always receive an empty
        /// property name, which binding clients treat as "all properties changed".
        /// </summary>
        private void NotifyPropertyChanged(String propertyName = "")
        {
            // Copying the delegate to a local means an unsubscribe between the null check and the
            // call cannot leave a null handler to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
        public int ActivationMode
        {
            get { return fActivationMode; }
            set
            {
                // The equality guard suppresses redundant notifications, which would otherwise
                // echo back through two-way bindings.
                if (value == fActivationMode) return; fActivationMode = value; NotifyPropertyChanged();
            }
        }
        public string SerialNumber
        {
            get { return fSerialNumber; }
            set { if (value == fSerialNumber) return; fSerialNumber = value; NotifyPropertyChanged(); }
        }
        public string DBServerName
        {
            get { return fDBServerName; }
            set { if (value == fDBServerName) return; fDBServerName = value; NotifyPropertyChanged(); }
        }
        public string Email
        {
            get { return fEmail; }
            set { if (value == fEmail) return; fEmail = value; NotifyPropertyChanged(); }
        }
        public string Password
        {
            get { return fPassword; }
            set { if (value == fPassword) return; fPassword = value; NotifyPropertyChanged(); }
        }
        public string Key
        {
            get { return fKey; }
            set { if (value == fKey) return; fKey = value; NotifyPropertyChanged(); }
        }
        public string MachineId
        {
            get { return fMachineId; }
            set { if (value == fMachineId) return; fMachineId = value; NotifyPropertyChanged(); }
        }
        public string Message
        {
            get { return fMessage; }
            set { if (value == fMessage) return; fMessage = value; NotifyPropertyChanged(); }
        }
        /// <summary>
        /// Outcome of the last StoreLicAndGetInfoForLicence call. It is a plain auto-property, so
        /// changes raise no notification.
        /// </summary>
        public bool ActionOK { get; set; }

        private void OnSuccessfullActivation()
        {
            EventHandler handler = SuccessfullActivation;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
        /// <summary>
        /// Turns the license status into Message and ActionOK. ActionOK is set true first and
        /// cleared only in the failure branches. OK and TrialOK save the license and raise
        /// SuccessfullActivation. TrialExpired is still saved, so the expired state persists
        /// locally, but no event is raised. InternalErr and every other status leave the saved
        /// license untouched.
        /// </summary>
        private void StoreLicAndGetInfoForLicence(ProductLicense license)
        {
            ActionOK = true;
            switch (license.Status)
            {
                case LicenseStatus.OK:
                    Message = ilStandardLIB.RsrcMngr.GetStrRsrc("ProcuctKeyIsCorrect");
                    m_ProductLicenseManager.SaveLicense(ilStandardLIB.ApplicationName, license);
                    OnSuccessfullActivation();
                    break;
                case LicenseStatus.TrialOK:
                    Message = String.Format(ilStandardLIB.RsrcMngr.GetStrRsrc("ProductKeyHasTrialLicense"), license.StatusReason);
                    m_ProductLicenseManager.SaveLicense(ilStandardLIB.ApplicationName, license);
                    OnSuccessfullActivation();
                    break;
                case LicenseStatus.TrialExpired:
                    Message = String.Format(ilStandardLIB.RsrcMngr.GetStrRsrc("TrialPeriodExpired"), license.StatusReason);
                    m_ProductLicenseManager.SaveLicense(ilStandardLIB.ApplicationName, license);
                    ActionOK = false;
                    break;
                case LicenseStatus.InternalErr:
                    Message = String.Format(ilStandardLIB.RsrcMngr.GetStrRsrc("InternalError"), license.StatusReason);
                    ActionOK = false;
                    break;
                default:
                    Message = String.Format(ilStandardLIB.RsrcMngr.GetStrRsrc("ProcuctKeyIsInvalid"), license.StatusReason);
                    ActionOK = false;
                    break;
            }
        }

        /// <summary>
        /// Any exception from the availability probe is shown in a message box, with the resource
        /// text and the exception message on separate lines, and reported as false.
        /// </summary>
        private bool IsServerAvailable()
        {
            string errMsg = "";
            try
            {
                m_WebService.IsServerAvailable();
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
            }
            if (errMsg != "")
            {
                XtraMessageBox.Show(ilStandardLIB.RsrcMngr.GetStrRsrc("ProblemAccessingServer") + "\r\n" + errMsg);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Builds the product name sent to TrialPrepareActivation. If the application name contains
        /// either of two family names, the AppId picks one of two fixed names, and any other AppId
        /// gives "exnTrial". Every other application name gives "cxnTrial".
        /// </summary>
        private string TrialProductName
        {
            get
            {
                string trialStr = "Trial";
                if (ilStandardLIB.ApplicationName.IndexOf("ExtrAXION", StringComparison.InvariantCultureIgnoreCase) >= 0 ||
                    ilStandardLIB.ApplicationName.IndexOf("QTOBooster", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    if (ilLIB.IsEqual(ilLIB.AppId, "15CF5420-FF9D-4D8B-AE7D-3903AA643C82"))
                        trialStr = "ampExtraxionTrial";
                    else if (ilLIB.IsEqual(ilLIB.AppId, "1D52A105-A16A-41B6-9DE9-BEDC17A167EE"))
                        trialStr = "QTOBoosterTrial";
                    else
                        trialStr = "exn" + trialStr;
                }
                else
                {
                    trialStr = "cxn" + trialStr;
                }
                return trialStr;
            }
        }
        /// <summary>
        /// Returns false without throwing when the server is unreachable or preparation is refused.
        /// A non-OK license status is handed to ilLIB.ThrowException before anything is registered
        /// or saved. The order matters: UpdateActivationInfo loads the license that
        /// StoreLicAndGetInfoForLicence has just saved, so it must run after it.
        /// </summary>
        public bool ActivateSN(string sn)
        {
            // The previous cursor is restored in finally, so early returns and exceptions all
            // reset it.
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (!IsServerAvailable()) return false;
                if (!m_WebService.SnPrepareActivation(sn, DBServerName, MachineId)) return false;
                var license = m_ProductLicenseManager.ActivateProduct(new ActivationParams
                {
                    SN = sn,
                    DbServerName = DBServerName,
                    MachineKey = MachineId,
                    ProductName = ilStandardLIB.ApplicationName,
                    IsTrial = false
                });
                if (license.Status != LicenseStatus.OK) ilLIB.ThrowException(license.StatusReason);
                m_WebService.ActivateSN_V1(sn, DBServerName, MachineId);
                StoreLicAndGetInfoForLicence(license);
                UpdateActivationInfo(true);
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
            return true;
        }
        /// <summary>
        /// Unlike ActivateSN, there is no availability probe, and no authorization record is
        /// written afterwards. The server returns the trial serial through the ref argument. Email
        /// and Password are trimmed both for preparation and for activation. Callers read Message
        /// and ActionOK, since nothing is returned.
        /// </summary>
        public void ActivateTrial()
        {
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                string trialSN = string.Empty;
                if (!m_WebService.TrialPrepareActivation(TrialProductName, MachineId, Email.Trim(), Password.Trim(), ref trialSN)) return;
                var license = m_ProductLicenseManager.ActivateProduct(new ActivationParams
                {
                    SN = trialSN,
                    ProductName = ilStandardLIB.ApplicationName,
                    DbServerName = DBServerName,
                    Email = Email.Trim(),
                    Password = Password.Trim(),
                    TrialDays = 0,
                    MachineKey = MachineId,
                    IsTrial=true
                });
                // Only TrialOK is accepted here; a plain OK status from a trial activation also
                // goes to ThrowException.
                if (license.Status != Activatar.LicenseStatus.TrialOK) ilLIB.ThrowException(license.StatusReason);
                StoreLicAndGetInfoForLicence(license);
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }
        /// <summary>
        /// Works on the saved license. Any exception, including one from decryption or the web
        /// call, is caught and only shown as a message.
        /// </summary>
        public void DeactivateLicense()
        {
            try
            {
                var license = m_ProductLicenseManager.LoadLicense(ilStandardLIB.ApplicationName);

                // A saved license that is not OK is reported as already deactivated, without
                // contacting the server.
                if (license.Status != LicenseStatus.OK)
                {
                    ilLIB.MsgBoxRsrc("LicenseDeactivated");
                }
                else if ((license.Info.IsRentLic && license.Info.MaxInstallations > 1) || license.Info.IsTrialLic || (license.Info.OrderType == OrderType.None))
                {
                    // Rented licenses with more than one installation, trial licenses and licenses
                    // whose OrderType is None cannot be deactivated from here.
                    ilLIB.MsgBoxRsrc("DeactivateNotAvailable");
                }
                else
                {
                    string token = license.LicenseInfo.AuthorizationInfo;
                    string autorizInfo = ilStandardLIB.Decrypt(token, AuthorizationKey);

                    // The decrypted record counts as active when it is empty or when its IsActive
                    // token is "1". For example, "…;IsActive=0" leads to LicenseNotAvailable.
                    if (string.IsNullOrEmpty(autorizInfo) || ilStandardLIB.ReadToken("IsActive", autorizInfo, ";") == "1")
                    {
                        m_WebService.DeactivateLicense(new DeactivationParams
                        {
                            SN = license.Info.SerialNumber,
                            MachineKey = MachineId
                        });
                        // The record is marked inactive only after the server call returns, so a
                        // failing server call leaves it active.
                        UpdateActivationInfo(false);
                        ilLIB.MsgBoxRsrc("DeactivationSuccessful");

                    }
                    else
                    {
                        ilLIB.MsgBoxRsrc("LicenseNotAvailable");
                    }
                }
            }
            catch (Exception ex)
            {
                ilLIB.MsgBox(ex.Message);
            }
        }

        /// <summary>
        /// Builds "EntryDate=Y:M:D;IsActive=1" (or 0) with unpadded month and day, so March gives
        /// "3". It then stores the encrypted record in the saved license, and writes a second
        /// encrypted string with ";SerialNo=" and the serial appended to the license file. A saved
        /// license must already exist.
        /// </summary>
        public void UpdateActivationInfo(bool isActivate)
        {
            DateTime entryDate = DateTime.Now;

            string info = string.Format("{0}={1}:{2}:{3};{4}={5}",
                "EntryDate", entryDate.Year, entryDate.Month, entryDate.Day,
                "IsActive", isActivate ? 1 : 0);

            var license = m_ProductLicenseManager.LoadLicense(ilStandardLIB.ApplicationName);
            license.LicenseInfo.AuthorizationInfo = ilStandardLIB.Encrypt(info, AuthorizationKey);
            m_ProductLicenseManager.SaveLicense(ilStandardLIB.ApplicationName, license);
            info = ilStandardLIB.Encrypt(info + ";SerialNo=" + license.Info.SerialNumber, AuthorizationKey);
            ilStandardLIB.UpdateLicFile(info);
        }
    }
}
