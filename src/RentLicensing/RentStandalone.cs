/*
 * Holds a seat on a rental standalone license through the web service. The factory method logs a
 * new session in when the conditions hold. The caller then pings that session as alive and later
 * releases it, and every call goes under the same per-instance user GUID and the product's serial
 * number.
 */
using System;

using Activatar;
using CloudServices;
using CloudServices.Models;

namespace Licensing.RentLicensing
{
    public class RentStandalone
    {
        private static ProductInfo m_ProductInfo
        {
            get { return LicenseController.IsActive ? LicenseController.LicCtrl.PrdctInfo : null; }
        }
        public static RentStandalone GetRentStandalone()
        {
            // Returns null, and no login happens, unless a license controller is active, its
            // product is a rental one of the standalone order type, and the server answers.
            if (m_ProductInfo == null || !m_ProductInfo.IsRentLic)
                return null;
            if ((m_ProductInfo.OrderType == OrderType.RentStandalone) && WebSrvc.GetWebSrvc().IsServerAvailable())
            {
                RentStandalone rent = new RentStandalone();
                rent.LockLicense();
                return rent;
            }
            return null;
        }
        private Guid m_UserId = Guid.NewGuid();
        private WebSrvc m_WebService = WebSrvc.GetWebSrvc();

        public RentStandalone() { }
        private void LockLicense()
        {
            m_WebService.WebUserLogin(m_UserId,  m_ProductInfo.SerialNumber);
        }
        public void ReleaseLicense()
        {
            m_WebService.WebUserLogout(m_UserId, m_ProductInfo.SerialNumber);
        }
        public void AppIsAlive()
        {
            m_WebService.WebUserIsAlive(m_UserId, m_ProductInfo.SerialNumber);
        }
    }
}
