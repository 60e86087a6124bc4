namespace Licensing
{
  partial class ampActivationFrm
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
      this.lblEntries = new DevExpress.XtraEditors.LabelControl();
      this.lblKey = new DevExpress.XtraEditors.LabelControl();
      this.teKey = new DevExpress.XtraEditors.TextEdit();
      this.lblUnlockKey = new DevExpress.XtraEditors.LabelControl();
      this.teUnlockKey = new DevExpress.XtraEditors.TextEdit();
      this.sbOK = new DevExpress.XtraEditors.SimpleButton();
      this.sbCancel = new DevExpress.XtraEditors.SimpleButton();
      this.SuspendLayout();
      // 
      // lblEntries
      // 
      this.lblEntries.Location = new System.Drawing.Point(12, 14);
      this.lblEntries.Name = "lblEntries";
      this.lblEntries.Text = "entries";
      // 
      // lblKey
      // 
      this.lblKey.Location = new System.Drawing.Point(12, 45);
      this.lblKey.Name = "lblKey";
      this.lblKey.Text = "Key to send";
      // 
      // teKey
      // 
      this.teKey.Location = new System.Drawing.Point(115, 42);
      this.teKey.Name = "teKey";
      this.teKey.ReadOnly = true;
      this.teKey.Size = new System.Drawing.Size(500, 20);
      this.teKey.TabIndex = 2;
      // 
      // lblUnlockKey
      // 
      this.lblUnlockKey.Location = new System.Drawing.Point(12, 75);
      this.lblUnlockKey.Name = "lblUnlockKey";
      this.lblUnlockKey.Text = "Unlock key";
      // 
      // teUnlockKey
      // 
      this.teUnlockKey.Location = new System.Drawing.Point(115, 72);
      this.teUnlockKey.Name = "teUnlockKey";
      this.teUnlockKey.Size = new System.Drawing.Size(500, 20);
      this.teUnlockKey.TabIndex = 0;
      // 
      // sbOK
      // 
      this.sbOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.sbOK.Location = new System.Drawing.Point(349, 110);
      this.sbOK.Name = "sbOK";
      this.sbOK.Size = new System.Drawing.Size(130, 23);
      this.sbOK.TabIndex = 1;
      this.sbOK.Text = "OK";
      this.sbOK.Click += new System.EventHandler(this.sbOK_Click);
      // 
      // sbCancel
      // 
      this.sbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.sbCancel.Location = new System.Drawing.Point(485, 110);
      this.sbCancel.Name = "sbCancel";
      this.sbCancel.Size = new System.Drawing.Size(130, 23);
      this.sbCancel.TabIndex = 3;
      this.sbCancel.Text = "Cancel";
      // 
      // ampActivationFrm
      // 
      this.AcceptButton = this.sbOK;
      this.CancelButton = this.sbCancel;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(628, 145);
      this.Controls.Add(this.lblEntries);
      this.Controls.Add(this.lblKey);
      this.Controls.Add(this.teKey);
      this.Controls.Add(this.lblUnlockKey);
      this.Controls.Add(this.teUnlockKey);
      this.Controls.Add(this.sbOK);
      this.Controls.Add(this.sbCancel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ampActivationFrm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Usage log";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private DevExpress.XtraEditors.LabelControl lblEntries;
    private DevExpress.XtraEditors.LabelControl lblKey;
    private DevExpress.XtraEditors.TextEdit teKey;
    private DevExpress.XtraEditors.LabelControl lblUnlockKey;
    private DevExpress.XtraEditors.TextEdit teUnlockKey;
    private DevExpress.XtraEditors.SimpleButton sbOK;
    private DevExpress.XtraEditors.SimpleButton sbCancel;
  }
}
