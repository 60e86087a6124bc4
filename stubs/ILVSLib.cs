// Stand-in for the host's ILVSLib library: token and message helpers, application settings
// and the base form of its dialogs.
using System;
using System.Windows.Forms;
using DevExpress.Utils;
using ILStandardLIB;

namespace ILVSLib
{
    public class ApplicationFlags
    {
        public bool HideUserPasswordInTrial { get; set; }
    }

    public static class ilLIB
    {
        /// <summary>Every message the library shows goes through here; a test may replace it.</summary>
        public static Action<string> ShowMessage = text => MessageBox.Show(text, ilStandardLIB.ApplicationName);

        public static bool DevMode { get { return false; } }
        public static string AppId { get; set; }
        public static ApplicationFlags AppFlags { get; } = new ApplicationFlags();
        public static string pswrdEncryptionKey { get { return "<password-encryption-key>"; } }

        public static string ReadToken(string key, string text) { return ilStandardLIB.ReadToken(key, text); }
        public static int s2i(string text, int defaultValue) { return ilStandardLIB.s2i(text, defaultValue); }
        public static bool IsEqual(string a, string b) { return string.Compare(a, b, true) == 0; }

        // The host's start-up (language, application index); this library has nothing to set up.
        public static void InitializeApplication(bool standAloneApp, string lang, int appIndex) { }

        public static void MsgBox(string text) { ShowMessage(text); }
        public static void MsgBoxRsrc(string name) { ShowMessage(ilStandardLIB.RsrcMngr.rsrcGetMessage(name)); }
        public static void MessageException(string text) { ShowMessage(text); }
        public static void ThrowException(string text) { throw new Exception(text); }
        public static void ThrowExceptionSNH(string text) { throw new InvalidOperationException(text); }
    }

    public class ilForm : Form
    {
        protected ToolTipController ttcCommon = new ToolTipController();

        // The host lays out and translates its controls here; these dialogs need nothing of it.
        protected void PrepareControls(object a, object b, object c, bool d) { }
    }
}
