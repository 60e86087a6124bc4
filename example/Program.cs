// Does the host's part: loads the library through its COM interface and checks the licence.
// Usage: Example "<param string>" [activate]
using System;
using Licensing;

class Program
{
    static void Main(string[] args)
    {
        ILicenseIntf license = new LicenseIntf();
        Console.WriteLine("CheckLicense: " + license.CheckLicense(args[0]));
        Console.WriteLine("flag: " + license.flag);
        if (args.Length > 1 && args[1] == "activate")
            Console.WriteLine("Activation: " + LicenseController.LicCtrl.CheckLicense(true));
    }
}
