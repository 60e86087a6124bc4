/*
 * Simulates a fresh host process and a user at the keyboard. FreshProcess resets private statics
 * by reflection, deletes the log file and routes ilLIB.ShowMessage into Messages, so tests can
 * assert on message text. Tests call it first because these statics outlive a single test. User
 * polls for modal dialogs on a timer, while Find and Log reach dialog controls and the Access log
 * database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ILStandardLIB;
using ILVSLib;
using ILVSLib.Datastores;
using RsrcMngr;

namespace Licensing.Tests
{
    /// <summary>What a new host process starts with, and the user's part in its dialogs.</summary>
    static class Host
    {
        public static readonly List<string> Messages = new List<string>();
        public static string LogFile { get { return Path.Combine(ilStandardLIB.ApplicationFolder, "ampEXN.Log"); } }

        public static void FreshProcess()
        {
            // Puts these private statics back to null, false and 0 so state from an earlier test
            // does not carry over.
            SetStatic(typeof(LicenseController), "m_LicCtrl", null);
            SetStatic(typeof(ampLicensing), "m_CounterChecked", false);
            SetStatic(typeof(ampLicensing), "m_AccessBlocked", false);
            SetStatic(typeof(ampLicensing), "m_InfoId", 0);
            File.Delete(LogFile);
            ilStandardLIB.RsrcMngr = new ResourceMngr();
            ilStandardLIB.ApplicationName = "aceExtraxion";
            Messages.Clear();
            ilLIB.ShowMessage = Messages.Add;
        }
        private static void SetStatic(Type type, string field, object value)
        {
            // GetField returns null for an unknown name, so a renamed field fails here with
            // NullReferenceException.
            type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
        }

        /// <summary>Each modal window shown while this lives is handed to the user, then closed.</summary>
        public static IDisposable User(Action<Form> user, List<Form> shown = null)
        {
            // A Windows Forms timer ticks on the UI thread's message loop, which a modal dialog
            // keeps pumping, so the handler runs while ShowDialog blocks the test.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                var dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                // With shown, each form is handed over only once; without it, the same dialog may
                // be passed to user on every tick until it closes.
                if (dialog == null || (shown != null && shown.Contains(dialog))) return;
                if (shown != null) shown.Add(dialog);
                user(dialog);
                // A dialog the callback left without a result is closed here.
                if (dialog.DialogResult == DialogResult.None) dialog.Close();
            };
            timer.Start();
            // Disposing the returned timer stops the polling.
            return timer;
        }

        public static T Find<T>(Control form, string name) where T : Control
        {
            // Searches all descendants; Single throws if no control, or more than one, has the
            // name.
            return (T)form.Controls.Find(name, true).Single();
        }

        public static Datastore Log()
        {
            return Datastores.CreateDatastore(OleDbDatastore.PrepareConnectionString(LogFile, ""), ConnectionType.Access);
        }
    }
}
