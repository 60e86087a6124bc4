using System.Reflection;
using Licensing;

namespace Licensing.Tests
{
    /// <summary>What a new host process starts with: the library's static state cleared.</summary>
    static class Host
    {
        public static void FreshProcess()
        {
            typeof(LicenseController).GetField("m_LicCtrl", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }
}
