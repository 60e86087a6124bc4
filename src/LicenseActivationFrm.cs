/*
 * A four-page license activation wizard with hidden tab headers. Page one chooses online
 * activation or trial, page two takes a serial number, page three takes email and password, and
 * page four shows the outcome. On load, the stored license is read, and its status sets the
 * page-one message; a valid license goes straight to page four. Editors are bound through a
 * BindingSource to a LicenseActivationInfo object. SetPage and SetButtons switch on the current
 * page name and the license status to set focus, lock choices and enable buttons. Forward runs the
 * activation calls on that object and shows its Message and ActionOK.
 */
using System;
using System.ComponentModel;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using System.Drawing;
using Activatar;
using ILStandardLIB;

namespace Licensing
{
  public partial class LicenseActivationFrm : ILVSLib.ilForm
  {
    /// <summary>
    /// Returns null if the binding source's data source is not a LicenseActivationInfo;
    /// LncActivationInfo reads the same object.
    /// </summary>
    LicenseActivationInfo m_LicenseActivationInfo { get { return m_bs.DataSource as LicenseActivationInfo; } }
    BindingSource m_bs = null;
    ProductLicense m_License = null;

    public LicenseActivationFrm()
    {
      InitializeComponent();
      PrepareControls(null, null, null, false);
      xtcWizard.ShowTabHeader = DevExpress.Utils.DefaultBoolean.False;
      xtcWizard.SelectedTabPage = xtp1;
      m_bs = new BindingSource();
      m_bs.DataSource = new LicenseActivationInfo(null);
      // The radio group binds by index, not by item value: index 0 is online activation and index
      // 1 is trial. OnPropertyChanged pushes each change to the bound object at once.
      rgActivateOptions.DataBindings.Add("SelectedIndex", m_bs, "ActivationMode", true, DataSourceUpdateMode.OnPropertyChanged);
      teSerialNo.DataBindings.Add("Text", m_bs, "SerialNumber", true, DataSourceUpdateMode.OnPropertyChanged);
      teEmail.DataBindings.Add("Text", m_bs, "Email", true, DataSourceUpdateMode.OnPropertyChanged);
      tePassword.DataBindings.Add("Text", m_bs, "Password", true, DataSourceUpdateMode.OnPropertyChanged);
      // With the password hidden, it is set to a non-empty value so that the page-three check
      // needs only the email.
      if (ILVSLib.ilLIB.AppFlags.HideUserPasswordInTrial)
      {
        tePassword.Visible = false;
        m_LicenseActivationInfo.Password = "1";
        lblPassword.Visible = false;
      }
      LncActivationInfo.PropertyChanged += LncActivationInfo_PropertyChanged;
    }    

    void LoadLicense() {
      // This is called again on reaching page four, so the status read afterwards reflects any
      // activation just made.
      m_License = new ProductLicenseManager().LoadLicense(ILStandardLIB.ilStandardLIB.ApplicationName);
    }

    private void LicenseActivationFrm_Load(object sender, EventArgs e)
    {
      LoadLicense();
      switch (m_License.Status)
      {
        case LicenseStatus.ValidLicense:
          lblMessage.ForeColor = Color.Green;
          lblMessage.Text = ILStandardLIB.ilStandardLIB.RsrcMngr.GetStrRsrc("ValidLicense");          
          // Selecting page four here may also raise SelectedPageChanged; the explicit SetButtons
          // and SetPage calls below run either way.
          xtcWizard.SelectedTabPage = xtp4;
          break;
        case LicenseStatus.RentalPeriodFinished:
          lblMessage.ForeColor = Color.Red;
          lblMessage.Text = ILStandardLIB.ilStandardLIB.RsrcMngr.GetStrRsrc("RentalProblem");
          break;
        case LicenseStatus.RentalPeriod:
          lblMessage.ForeColor = Color.Green;
          lblMessage.Text = string.Format(ILStandardLIB.ilStandardLIB.RsrcMngr.GetStrRsrc("TrialLicense")+" {0}",m_License.StatusReason);
          break;
        case LicenseStatus.TrialPeriodFinished:
          lblMessage.ForeColor = Color.Red;
          lblMessage.Text = ILStandardLIB.ilStandardLIB.RsrcMngr.GetStrRsrc("TrialProblem");
          break;
        case LicenseStatus.InvalidLicense:
          lblMessage.ForeColor = Color.Red;
          lblMessage.Text = ILStandardLIB.ilStandardLIB.RsrcMngr.GetStrRsrc("InvalidLicense");
          break;
        case LicenseStatus.ActivationProblem:
          lblMessage.ForeColor = Color.Red;
          lblMessage.Text = string.Format(ILStandardLIB.ilStandardLIB.RsrcMngr.GetStrRsrc("ActivateProduct")+". {0}",m_License.StatusReason);
          break;
        case LicenseStatus.TrialPeriod:
          lblMessage.ForeColor = Color.Red;
          lblMessage.Text = m_License.StatusReason;
          break;
        default:        
          lblMessage.ForeColor = Color.Red;
          lblMessage.Text = ILStandardLIB.ilStandardLIB.RsrcMngr.GetStrRsrc("ActivateProduct");
          // Index 0 selects online activation.
          rgActivateOptions.SelectedIndex = 0;
          break;
      }
      SetButtons();
      SetPage();
    }

    void LncActivationInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      
    }

    public LicenseActivationInfo LncActivationInfo
    {
      get { return m_bs.DataSource as LicenseActivationInfo; }
    }

    void SetButtons()
    {
      // The radio group's SelectedIndexChanged can fire from data binding in the constructor
      // before Load has read the license; this guard prevents a null dereference then.
      if (m_License == null) return;
      // Commits pending edits so the field checks below see current values.
      m_bs.EndEdit();
      sbBack.Enabled = true;
      sbForward.Enabled = true;
      sbForward.Text = ILStandardLIB.ilStandardLIB.RsrcMngr.rsrcGetMessage("Continue");
      // The case labels must match the designer page names exactly; a renamed page would match no
      // case and keep only the defaults set above.
      switch (xtcWizard.SelectedTabPage.Name)
      {
        case "xtp1":         
          sbBack.Enabled = false;
          // With a valid or trial license, page one offers only Cancel; a trial also locks the
          // mode choice.
          if (m_License.Status == LicenseStatus.ValidLicense || m_License.Status == LicenseStatus.TrialPeriod)
          {
            sbForward.Enabled = false;
            sbBack.Enabled = false;
            sbCancel.Enabled = true;
            if (m_License.Status == LicenseStatus.TrialPeriod)            
              rgActivateOptions.Enabled = false;
          }
          else
          {
            if (rgActivateOptions.SelectedIndex == 0)
              sbForward.Text = ILStandardLIB.ilStandardLIB.RsrcMngr.rsrcGetMessage("ActivateOnLine");
            else
              sbForward.Text = ILStandardLIB.ilStandardLIB.RsrcMngr.rsrcGetMessage("ActivateTrial");
            // The Cancel button keeps DialogResult.Cancel, so in the rental period it closes the
            // dialog under a Continue label.
            if (m_License.Status == LicenseStatus.RentalPeriod)
              sbCancel.Text = ILStandardLIB.ilStandardLIB.RsrcMngr.rsrcGetMessage("Continue");
          }
          break;
        case "xtp2":       
          
          sbForward.Enabled = !string.IsNullOrEmpty(m_LicenseActivationInfo.SerialNumber) ;
          break;
        case "xtp3":         
          sbForward.Enabled = !string.IsNullOrEmpty(m_LicenseActivationInfo.Email) && !string.IsNullOrEmpty(m_LicenseActivationInfo.Password);          
          break;
        case "xtp4":
          // After success, only the Cancel button remains, relabeled Continue and returning OK.
          // Otherwise Back and Cancel are disabled, and Forward (case xtp4 below) closes the
          // dialog with OK.
          if (m_License.Status == LicenseStatus.ValidLicense || m_License.Status == LicenseStatus.RentalPeriod)
          {
            sbBack.Visible = false;            
            sbForward.Visible = false;
            sbCancel.Enabled = true;
            sbCancel.Text = ILStandardLIB.ilStandardLIB.RsrcMngr.rsrcGetMessage("Continue");
            sbCancel.DialogResult = DialogResult.OK;
          }
          else
          {
            sbBack.Enabled = false;
            sbCancel.Enabled = false;
          }          
          break;
      }
    }

    void SetPage()
    {
      m_bs.EndEdit();
      switch (xtcWizard.SelectedTabPage.Name)
      {
        case "xtp1":
          ActiveControl = rgActivateOptions;
          // Rental and expired statuses force online activation and prevent switching to trial.
          if (m_License.Status == LicenseStatus.RentalPeriod || m_License.Status == LicenseStatus.RentalPeriodFinished || m_License.Status == LicenseStatus.TrialPeriodFinished)
          {
            rgActivateOptions.SelectedIndex = 0;
            rgActivateOptions.Enabled = false;
          }
          else if (m_License.Status == LicenseStatus.ValidLicense)
            rgActivateOptions.Enabled = false;
          break;
        case "xtp2":
          ActiveControl = teSerialNo;
          break;
        case "xtp3":
          ActiveControl = teEmail;
          break;
        case "xtp4":
          LoadLicense();
          break;
      }    
    }    
    private void xtcWizard_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
    {
      // SetPage must run first, because on page four it reloads the license that SetButtons then
      // tests.
      SetPage();
      SetButtons();
    }

    private void teEditValueChanged(object sender, EventArgs e)
    {
      // SetButtons is queued with BeginInvoke rather than called directly, so it runs after the
      // current edit event has finished.
      BeginInvoke(new MethodInvoker(SetButtons));
    }
    private void sbBack_Click(object sender, EventArgs e)
    {
      // Pages two and three both return to page one; Back does nothing on pages one and four.
      switch (xtcWizard.SelectedTabPage.Name)
      {
        case "xtp1":         
          break;
        case "xtp2":
          xtcWizard.SelectedTabPage = xtp1;
          break;
        case "xtp3":
          xtcWizard.SelectedTabPage = xtp1;
          break;
        case "xtp4":          
          break;         
      }
    }

    private void sbForward_Click(object sender, EventArgs e)
    {
      try
      {
        Cursor.Current = Cursors.WaitCursor;
        m_bs.EndEdit();
        switch (xtcWizard.SelectedTabPage.Name)
        {
          case "xtp1":
            if (rgActivateOptions.SelectedIndex == 0)
              xtcWizard.SelectedTabPage = xtp2;
            else if (rgActivateOptions.SelectedIndex == 1)
            {
              // Choosing trial during the rental period closes the dialog instead of opening the
              // trial page.
              if (m_License.Status == LicenseStatus.RentalPeriod)
                DialogResult = DialogResult.Cancel;
              else
                xtcWizard.SelectedTabPage = xtp3;
            }
            break;
          case "xtp2":
            // The wizard advances only when ActivateSN returns true; otherwise it stays on the
            // serial page.
            if (LncActivationInfo.ActivateSN(m_LicenseActivationInfo.SerialNumber))
              xtcWizard.SelectedTabPage = xtp4;
            break;
          case "xtp3":
            // The trial path moves to page four whatever the result; ActionOK and Message below
            // report it.
            LncActivationInfo.ActivateTrial();
            xtcWizard.SelectedTabPage = xtp4;
            break;
          case "xtp4":
            DialogResult = DialogResult.OK;
            break;
        }
      }
      finally
      {
        // The finally block restores the cursor even if an activation call throws.
        Cursor.Current = Cursors.Default;
      }
      // After any step that does not close with OK, the result label is refreshed. It is green
      // when ActionOK is true and red otherwise.
      if (DialogResult != DialogResult.OK)
      {
        if (LncActivationInfo.ActionOK)
          lblActivationMessage.ForeColor = Color.Green;
        else
          lblActivationMessage.ForeColor = Color.Red;
        lblActivationMessage.Text = LncActivationInfo.Message;        
      }  
    }

    private void rgActivateOptions_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Refreshes the Forward label to match the chosen mode.
      SetButtons();
    }    
  }
}
