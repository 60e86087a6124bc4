// Stand-in for the Activatar licensing client: product info, the licence kept per application
// name in a file beside the program, and activation, which the licence server refuses.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using CloudServices.Models;
using ILStandardLIB;

namespace Activatar
{
    public enum LicenseStatus
    {
        OK, TrialOK, TrialExpired, UseridNotAvailable, InternalErr, InvalidLicense, ActivationProblem,
        RentalPeriod, RentalPeriodFinished,
        ValidLicense = OK, TrialPeriod = TrialOK, TrialPeriodFinished = TrialExpired
    }

    public class ProductInfo
    {
        public string Product { get; set; }
        public string ProductFamily { get; set; }
        public string SerialNumber { get; set; }
        public byte[] MachineHash { get; set; }
        public string Version { get; set; }
        /// <summary>Key=Value pairs, such as LicenseMode, ConcurrentUsersNo and DBServerName.</summary>
        public string Info { get; set; }
        public string Flags { get; set; }
        /// <summary>Module=Quantity entries.</summary>
        public string[] ProductModules { get; set; }
        public string[] ProductFeatures { get; set; }
        public DateTime ActivationDate { get; set; }
        public int TrialDays { get; set; }
        public bool IsRentLic { get; set; }
        public bool IsTrialLic { get; set; }
        public int MaxInstallations { get; set; }
        public OrderType OrderType { get; set; }

        public int GetConcurrentUsersNo() { return ilStandardLIB.s2i(ilStandardLIB.ReadToken("ConcurrentUsersNo", Info), 0); }
        public string GetDBServerName() { return ilStandardLIB.ReadToken("DBServerName", Info); }
        public int ModuleQnt(string module)
        {
            return (ProductModules ?? new string[0]).Select(m => ilStandardLIB.s2i(ilStandardLIB.ReadToken(module, m), 0)).Sum();
        }
    }

    public class LicenseInfo
    {
        public string AuthorizationInfo { get; set; }
    }

    public class ProductLicense
    {
        public LicenseStatus Status { get; set; }
        public string StatusReason { get; set; }
        public ProductInfo Info { get; set; }
        public LicenseInfo LicenseInfo { get; set; } = new LicenseInfo();
    }

    public class ActivationParams
    {
        public string SN { get; set; }
        public string ProductName { get; set; }
        public string DbServerName { get; set; }
        public string MachineKey { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public int TrialDays { get; set; }
        public bool IsTrial { get; set; }
    }

    public class ProductLicenseManager
    {
        public string MachineId
        {
            get
            {
                using (var sha = SHA256.Create())
                    return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).Replace("-", "");
            }
        }
        private static string LicenseFile(string applicationName)
        {
            return Path.Combine(ilStandardLIB.ApplicationFolder, applicationName + ".license");
        }
        public ProductLicense LoadLicense(string applicationName)
        {
            if (!File.Exists(LicenseFile(applicationName)))
                return new ProductLicense { Status = LicenseStatus.ActivationProblem, StatusReason = "No licence is stored for " + applicationName + "." };
            using (var stream = File.OpenRead(LicenseFile(applicationName)))
                return (ProductLicense)new XmlSerializer(typeof(ProductLicense)).Deserialize(stream);
        }
        public void SaveLicense(string applicationName, ProductLicense license)
        {
            using (var stream = File.Create(LicenseFile(applicationName)))
                new XmlSerializer(typeof(ProductLicense)).Serialize(stream, license);
        }
        public ProductLicense ActivateProduct(ActivationParams activation)
        {
            return new ProductLicense { Status = LicenseStatus.InvalidLicense, StatusReason = "The licence server refused the activation of " + activation.ProductName + "." };
        }
    }
}
