using System;
using ILStandardLIB;
using ILVSLib;

namespace Licensing
{
  /// <summary>
  /// Shown by ampLicensing while the local usage log is open: the entries left, the key to send
  /// and a box for the unlock key, which OK hands to ampLicensing.ClearLog.
  /// </summary>
  public partial class ampActivationFrm : ILVSLib.ilForm
  {
    public ampActivationFrm(Guid id, int entriesLeft, string key, string logFileName)
    {
      InitializeComponent();
      PrepareControls(null, null, null, false);
      lblEntries.Text = entriesLeft < 0
        ? ilStandardLIB.RsrcMngr.GetStrRsrc("AccessBlocked")
        : string.Format(ilStandardLIB.RsrcMngr.GetStrRsrc("EntriesLeft"), entriesLeft);
      teKey.Text = key;
    }

    private void sbOK_Click(object sender, EventArgs e)
    {
      try
      {
        ampLicensing.ClearLog(teUnlockKey.Text.Trim());
      }
      catch (Exception ex)
      {
        ilLIB.MsgBox(ex.Message);
      }
    }
  }
}
