/*
 * Declares a license mode enumeration and a dual COM-visible interface, under a fixed GUID, that
 * exposes license checks, password encryption and a read-write string property.
 */
using System;
using System.Runtime.InteropServices;

namespace Licensing
{
    public enum LicenseMode { IN, NFR }

    // Interface definition
    [ComVisible(true)]
    [Guid("7E5BAA2C-BEB8-4D76-8087-D7A68F9A12E0")]
    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]

    public interface ILicenseIntf
    {
        bool test(string param);
        bool CheckLicense(string param);
        string EncryptPassword(string password);
        string flag { get; set; }
    }
}
