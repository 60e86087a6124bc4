using System.Security.Cryptography;
using System.Xml.Serialization;
using SecureActivator;
using System.Security;
using HASP;
using hardware_key_configuration.LicenseObject;


namespace Licensing
{
    /// <summary>
    /// Members take implicit values 0 to 3; inserting one renumbers later members.
    /// </summary>
    public enum exnModules { exnMdl2d, exnMdlRebars, exnMdlIfc, Mdl34};
}
