/*
 * Records licensing actions, trying the web service first and falling back to a local Access log
 * file in the application folder. A local write opens the file, then runs a once-per-process check
 * that counts logged 'L' rows against a limit, warns through an activation dialog and may set a
 * blocked flag. It then inserts a row tagged with the session GUID and the ID of the installation
 * record. That record is matched on machine and installation, created on first use and then
 * cached. ClearLog takes an encrypted key and, when it matches a known installation, wipes the log
 * and lifts the block.
 */
using System;
using System.Data;

using ILVSLib.Datastores;

using ILStandardLIB;
using ILVSLib;
using CloudServices;
using Activatar;

namespace Licensing
{
    public class ampLicensing
    {
        private static int m_MaxEntriesAllowed = 1000;
        private static int m_MaxWarnings = 10;
        private static bool m_AccessBlocked = false;
        private static Guid m_SessionId = Guid.NewGuid();
        private static bool m_CounterChecked = false;
        private static string m_ampEncryptionKey = "<encryption-key>";
        private static string MachineId
        {
            get
            {
                if (String.IsNullOrEmpty(m_MachineId))
                {
                    ProductLicenseManager UID = new ProductLicenseManager();
                    // The machine id is fetched once and cached here, passed through a
                    // string-to-bytes-to-string conversion first.
                    m_MachineId = ilStandardLIB.ByteArrToStr(ilStandardLIB.StrToByteArr(UID.MachineId));
                }
                return m_MachineId;
            }
        }
        private static int m_InfoId = 0;
        private static Datastore m_LocalDBDatastore = null;
        private static string m_MachineId = "";

        public static bool AccessBlocked { get { return m_AccessBlocked; } }
        private static string SqlText(string value)
        {
            // Doubles single quotes so the value can sit inside a quoted SQL literal; null stays
            // null.
            return value == null ? null : value.Replace("'", "''");
        }
        private static bool CheckAndIncrementCounter(string InstallationId)
        {
            // Set before the query, so the count and any dialog happen at most once per process,
            // even if a later step throws.
            m_CounterChecked = true;
            DataTable dt = m_LocalDBDatastore.CreateAndLoadDatatable("alcLog", "Select Count(*) as totLogs From alcLog Where Code = 'L'");
            int totalLogs = dt.Rows.Count == 0 ? 0 : Convert.ToInt32(dt.Rows[0]["totLogs"].ToString());
            // Remaining allowance: with 1000 allowed and 995 'L' rows, entries is 5, below 10, so
            // the dialog shows but access stays open; at 1001 rows entries is -1 and access is
            // blocked.
            int entries = m_MaxEntriesAllowed - totalLogs;
            if (entries < m_MaxWarnings)
            {
                m_AccessBlocked = entries < 0;
                // The key joins the installation id with a fresh GUID and is encrypted with the
                // same key that ClearLog decrypts with.
                string Key = ilStandardLIB.Encrypt(InstallationId + Guid.NewGuid().ToString(), m_ampEncryptionKey);
                using (ampActivationFrm frm = new ampActivationFrm(Guid.Empty, entries, Key, LogFileName()))
                {
                    frm.ShowDialog();
                }
            }
            return true;
        }
        private static int GetInfoIdFromLocalDB(string InstallationId)
        {
            // The lookup runs only while the cache is unset, so later calls reuse the stored ID
            // without querying.
            if (m_InfoId <= 0)
            {
                string selectInstallation = string.Format("Select * From alcInstallationInfo Where MachineId = '{0}' and " +
                                              "InstallationId = '{1}'", SqlText(MachineId), SqlText(InstallationId));
                DataTable dt = m_LocalDBDatastore.CreateAndLoadDatatable("alcInstallationInfo", selectInstallation);
                if (dt.Rows.Count == 0)
                {
                    DataRow dr = dt.NewRow();
                    dr["MachineId"] = MachineId;
                    dr["InstallationId"] = InstallationId;
                    dt.Rows.Add(dr);
                    var scripts = new string[] { "Insert Into alcInstallationInfo (InstallationId,MachineId) Values (@InstallationId,@MachineId)", "", "" };
                    m_LocalDBDatastore.UpdateDB(dt, "alcInstallationInfo", scripts, null, null, null);
                    // Reloaded after the insert so the row carries the ID assigned by the
                    // database, which the next line reads.
                    dt = m_LocalDBDatastore.CreateAndLoadDatatable("alcInstallationInfo", selectInstallation);
                }
                m_InfoId = Convert.ToInt32(dt.Rows[0]["ID"].ToString());
            }
            return m_InfoId;
        }
        private static void AddActionRowToLocalDB(string code, string InstallationId)
        {
            // While blocked, every row is written with code AB instead of the caller's code.
            string accessCode = m_AccessBlocked ? "AB" : code;
            m_LocalDBDatastore.ExecScript(string.Format("Insert Into alcLog (SessionId,InfoId,Code) Values ({0},{1},'{2}')", "{" + m_SessionId.ToString() + "}", GetInfoIdFromLocalDB(InstallationId), SqlText(accessCode)), null);
        }
        private static string LogFileName()
        {
            return ilStandardLIB.ApplicationFolder + @"\ampEXN.Log";
        }
        private static bool LogActionLocally(string code, string InstallationId, bool isSA)
        {
            try
            {
                // The datastore exists only for this call: the finally block drops it again, and
                // any exception still reaches the caller.
                m_LocalDBDatastore = Datastores.CreateDatastore(OleDbDatastore.PrepareConnectionString(LogFileName(), "<database-password>"), ConnectionType.Access);
                // Standalone callers skip the allowance check entirely.
                if (!isSA && !m_CounterChecked)
                    CheckAndIncrementCounter(InstallationId);
                AddActionRowToLocalDB(code, InstallationId);
            }
            finally
            {
                m_LocalDBDatastore = null;
            }
            return true;
        }
        public static void StoreLog(string code, string InstallationId, bool isSA)
        {
            // Local logging runs only when the server call reports failure.
            if (!WebSrvc.GetWebSrvc().LogActionToServer(code, InstallationId, MachineId))
                LogActionLocally(code, InstallationId, isSA);
        }
        public static void ClearLog(string key)
        {
            if (key == "")
                return;
            key = ilStandardLIB.Decrypt(key, m_ampEncryptionKey);
            // A GUID string is 36 characters, so the decrypted text loses 36 characters at each
            // end; for text of 36 + id + 36 characters only the id remains.
            int Len = Guid.NewGuid().ToString().Length;
            key = key.Remove(key.Length - Len, Len).Remove(0, Len);
            DataTable dt = m_LocalDBDatastore.CreateAndLoadDatatable("temp",
                                string.Format("Select * From alcInstallationInfo Where InstallationId = '{0}'", SqlText(key)));
            // A key naming any known installation deletes every log row, not just that
            // installation's, and clears the block.
            if (dt.Rows.Count > 0)
            {
                m_LocalDBDatastore.ExecScript("Delete From alcLog", null);
                m_AccessBlocked = false;
            }
        }
    }
}
