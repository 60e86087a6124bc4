namespace Licensing
{
  partial class LicenseActivationFrm
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
      this.sbBack = new DevExpress.XtraEditors.SimpleButton();
      this.sbForward = new DevExpress.XtraEditors.SimpleButton();
      this.sbCancel = new DevExpress.XtraEditors.SimpleButton();
      this.xtcWizard = new DevExpress.XtraTab.XtraTabControl();
      this.xtp1 = new DevExpress.XtraTab.XtraTabPage();
      this.lblMessage = new DevExpress.XtraEditors.LabelControl();
      this.rgActivateOptions = new DevExpress.XtraEditors.RadioGroup();
      this.xtp2 = new DevExpress.XtraTab.XtraTabPage();
      this.teSerialNo = new DevExpress.XtraEditors.TextEdit();
      this.lblSerialNo = new DevExpress.XtraEditors.LabelControl();
      this.xtp3 = new DevExpress.XtraTab.XtraTabPage();
      this.tePassword = new DevExpress.XtraEditors.TextEdit();
      this.lblPassword = new DevExpress.XtraEditors.LabelControl();
      this.teEmail = new DevExpress.XtraEditors.TextEdit();
      this.lblEmail = new DevExpress.XtraEditors.LabelControl();
      this.xtp4 = new DevExpress.XtraTab.XtraTabPage();
      this.lblActivationMessage = new DevExpress.XtraEditors.LabelControl();
      ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
      this.panelControl1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.xtcWizard)).BeginInit();
      this.xtcWizard.SuspendLayout();
      this.xtp1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.rgActivateOptions.Properties)).BeginInit();
      this.xtp2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.teSerialNo.Properties)).BeginInit();
      this.xtp3.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.tePassword.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.teEmail.Properties)).BeginInit();
      this.xtp4.SuspendLayout();
      this.SuspendLayout();
      // 
      // ttcCommon
      // 
      this.ttcCommon.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(161)));
      this.ttcCommon.Appearance.Options.UseFont = true;
      // 
      // panelControl1
      // 
      this.panelControl1.Controls.Add(this.sbBack);
      this.panelControl1.Controls.Add(this.sbForward);
      this.panelControl1.Controls.Add(this.sbCancel);
      this.panelControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panelControl1.Location = new System.Drawing.Point(0, 148);
      this.panelControl1.Name = "panelControl1";
      this.panelControl1.Size = new System.Drawing.Size(628, 46);
      this.panelControl1.TabIndex = 1;
      // 
      // sbBack
      // 
      this.sbBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.sbBack.Location = new System.Drawing.Point(225, 11);
      this.sbBack.Name = "sbBack";
      this.sbBack.Size = new System.Drawing.Size(130, 23);
      this.sbBack.TabIndex = 2;
      this.sbBack.Text = "Back";
      this.sbBack.Click += new System.EventHandler(this.sbBack_Click);
      // 
      // sbForward
      // 
      this.sbForward.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.sbForward.Location = new System.Drawing.Point(361, 11);
      this.sbForward.Name = "sbForward";
      this.sbForward.Size = new System.Drawing.Size(130, 23);
      this.sbForward.TabIndex = 1;
      this.sbForward.Text = "Continue";
      this.sbForward.Click += new System.EventHandler(this.sbForward_Click);
      // 
      // sbCancel
      // 
      this.sbCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.sbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.sbCancel.Location = new System.Drawing.Point(496, 11);
      this.sbCancel.Name = "sbCancel";
      this.sbCancel.Size = new System.Drawing.Size(130, 23);
      this.sbCancel.TabIndex = 0;
      this.sbCancel.Text = "Cancel";
      // 
      // xtcWizard
      // 
      this.xtcWizard.Dock = System.Windows.Forms.DockStyle.Fill;
      this.xtcWizard.Location = new System.Drawing.Point(0, 0);
      this.xtcWizard.Name = "xtcWizard";
      this.xtcWizard.SelectedTabPage = this.xtp1;
      this.xtcWizard.Size = new System.Drawing.Size(628, 148);
      this.xtcWizard.TabIndex = 2;
      this.xtcWizard.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtp1,
            this.xtp2,
            this.xtp3,
            this.xtp4});
      this.xtcWizard.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.xtcWizard_SelectedPageChanged);
      // 
      // xtp1
      // 
      this.xtp1.Controls.Add(this.lblMessage);
      this.xtp1.Controls.Add(this.rgActivateOptions);
      this.xtp1.Name = "xtp1";
      this.xtp1.Size = new System.Drawing.Size(622, 120);
      this.xtp1.Text = "xtp1";
      // 
      // lblMessage
      // 
      this.lblMessage.Location = new System.Drawing.Point(12, 14);
      this.lblMessage.Name = "lblMessage";
      this.lblMessage.Size = new System.Drawing.Size(42, 13);
      this.lblMessage.TabIndex = 1;
      this.lblMessage.Text = "message";
      // 
      // rgActivateOptions
      // 
      this.rgActivateOptions.EditValue = ((byte)(1));
      this.rgActivateOptions.Location = new System.Drawing.Point(12, 42);
      this.rgActivateOptions.Name = "rgActivateOptions";
      this.rgActivateOptions.Properties.Columns = 2;
      this.rgActivateOptions.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((byte)(1)), "Activate on line"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((byte)(2)), "Trial")});
      this.rgActivateOptions.Size = new System.Drawing.Size(321, 31);
      this.rgActivateOptions.TabIndex = 0;
      this.rgActivateOptions.SelectedIndexChanged += new System.EventHandler(this.rgActivateOptions_SelectedIndexChanged);
      // 
      // xtp2
      // 
      this.xtp2.Controls.Add(this.teSerialNo);
      this.xtp2.Controls.Add(this.lblSerialNo);
      this.xtp2.Name = "xtp2";
      this.xtp2.Size = new System.Drawing.Size(622, 120);
      this.xtp2.Text = "xtp2";
      // 
      // teSerialNo
      // 
      this.teSerialNo.Location = new System.Drawing.Point(11, 37);
      this.teSerialNo.Name = "teSerialNo";
      this.teSerialNo.Size = new System.Drawing.Size(325, 20);
      this.teSerialNo.TabIndex = 15;
      this.teSerialNo.EditValueChanged += new System.EventHandler(this.teEditValueChanged);
      // 
      // lblSerialNo
      // 
      this.lblSerialNo.Location = new System.Drawing.Point(11, 18);
      this.lblSerialNo.Name = "lblSerialNo";
      this.lblSerialNo.Size = new System.Drawing.Size(65, 13);
      this.lblSerialNo.TabIndex = 14;
      this.lblSerialNo.Text = "Serial number";
      // 
      // xtp3
      // 
      this.xtp3.Controls.Add(this.tePassword);
      this.xtp3.Controls.Add(this.lblPassword);
      this.xtp3.Controls.Add(this.teEmail);
      this.xtp3.Controls.Add(this.lblEmail);
      this.xtp3.Name = "xtp3";
      this.xtp3.Size = new System.Drawing.Size(622, 120);
      this.xtp3.Text = "xtp3";
      // 
      // tePassword
      // 
      this.tePassword.Location = new System.Drawing.Point(115, 46);
      this.tePassword.Name = "tePassword";
      this.tePassword.Properties.PasswordChar = '*';
      this.tePassword.Size = new System.Drawing.Size(211, 20);
      this.tePassword.TabIndex = 9;
      this.tePassword.EditValueChanged += new System.EventHandler(this.teEditValueChanged);
      // 
      // lblPassword
      // 
      this.lblPassword.Location = new System.Drawing.Point(8, 49);
      this.lblPassword.Name = "lblPassword";
      this.lblPassword.Size = new System.Drawing.Size(46, 13);
      this.lblPassword.TabIndex = 10;
      this.lblPassword.Text = "Password";
      // 
      // teEmail
      // 
      this.teEmail.Location = new System.Drawing.Point(115, 20);
      this.teEmail.Name = "teEmail";
      this.teEmail.Size = new System.Drawing.Size(211, 20);
      this.teEmail.TabIndex = 7;
      this.teEmail.EditValueChanged += new System.EventHandler(this.teEditValueChanged);
      // 
      // lblEmail
      // 
      this.lblEmail.Location = new System.Drawing.Point(8, 23);
      this.lblEmail.Name = "lblEmail";
      this.lblEmail.Size = new System.Drawing.Size(24, 13);
      this.lblEmail.TabIndex = 8;
      this.lblEmail.Text = "Email";
      // 
      // xtp4
      // 
      this.xtp4.Controls.Add(this.lblActivationMessage);
      this.xtp4.Name = "xtp4";
      this.xtp4.Size = new System.Drawing.Size(622, 120);
      this.xtp4.Text = "xtp4";
      // 
      // lblActivationMessage
      // 
      this.lblActivationMessage.Location = new System.Drawing.Point(21, 51);
      this.lblActivationMessage.Name = "lblActivationMessage";
      this.lblActivationMessage.Size = new System.Drawing.Size(93, 13);
      this.lblActivationMessage.TabIndex = 0;
      this.lblActivationMessage.Text = "Activation message";
      // 
      // LicenseActivationFrm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(628, 194);
      this.ControlBox = false;
      this.Controls.Add(this.xtcWizard);
      this.Controls.Add(this.panelControl1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "LicenseActivationFrm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "License activation";
      this.Load += new System.EventHandler(this.LicenseActivationFrm_Load);
      ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
      this.panelControl1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.xtcWizard)).EndInit();
      this.xtcWizard.ResumeLayout(false);
      this.xtp1.ResumeLayout(false);
      this.xtp1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.rgActivateOptions.Properties)).EndInit();
      this.xtp2.ResumeLayout(false);
      this.xtp2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.teSerialNo.Properties)).EndInit();
      this.xtp3.ResumeLayout(false);
      this.xtp3.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.tePassword.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.teEmail.Properties)).EndInit();
      this.xtp4.ResumeLayout(false);
      this.xtp4.PerformLayout();
      this.ResumeLayout(false);
    }

    private DevExpress.XtraEditors.PanelControl panelControl1;
    private DevExpress.XtraTab.XtraTabControl xtcWizard;
    private DevExpress.XtraTab.XtraTabPage xtp1;
    private DevExpress.XtraEditors.RadioGroup rgActivateOptions;
    private DevExpress.XtraTab.XtraTabPage xtp2;
    private DevExpress.XtraEditors.SimpleButton sbBack;
    private DevExpress.XtraEditors.SimpleButton sbForward;
    private DevExpress.XtraEditors.SimpleButton sbCancel;
    private DevExpress.XtraEditors.TextEdit teSerialNo;
    private DevExpress.XtraEditors.LabelControl lblSerialNo;
    private DevExpress.XtraTab.XtraTabPage xtp3;
    private DevExpress.XtraEditors.TextEdit tePassword;
    private DevExpress.XtraEditors.LabelControl lblPassword;
    private DevExpress.XtraEditors.TextEdit teEmail;
    private DevExpress.XtraEditors.LabelControl lblEmail;
    private DevExpress.XtraTab.XtraTabPage xtp4;
    private DevExpress.XtraEditors.LabelControl lblActivationMessage;
    private DevExpress.XtraEditors.LabelControl lblMessage;
  }
}
