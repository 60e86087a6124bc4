// Stand-in for the CloudServices client of the licence and usage server: the server is reached,
// but it refuses every activation, deactivation and seat lock, and it takes no usage log.
using System;
using CloudServices.Models;
using ILVSLib;

namespace CloudServices.Models
{
    public enum OrderType { None, RentStandalone }

    public class DeactivationParams
    {
        public string SN { get; set; }
        public string MachineKey { get; set; }
    }
}

namespace CloudServices
{
    public class WebSrvc
    {
        private const string Refused = "The licence server refused the request.";
        private static readonly WebSrvc m_WebSrvc = new WebSrvc();

        public static WebSrvc GetWebSrvc() { return m_WebSrvc; }
        public bool IsServerAvailable() { return true; }

        public bool SnPrepareActivation(string sn, string dbServerName, string machineId)
        {
            ilLIB.MsgBox(Refused);
            return false;
        }
        public bool TrialPrepareActivation(string product, string machineId, string email, string password, ref string trialSN)
        {
            ilLIB.MsgBox(Refused);
            return false;
        }
        public bool LogActionToServer(string code, string installationId, string machineId) { return false; }
        public void ActivateSN_V1(string sn, string dbServerName, string machineId) { throw new InvalidOperationException(Refused); }
        public void DeactivateLicense(DeactivationParams deactivation) { throw new InvalidOperationException(Refused); }
        public void WebUserLogin(Guid userId, string sn) { throw new InvalidOperationException(Refused); }
        public void WebUserLogout(Guid userId, string sn) { throw new InvalidOperationException(Refused); }
        public void WebUserIsAlive(Guid userId, string sn) { throw new InvalidOperationException(Refused); }
    }
}
