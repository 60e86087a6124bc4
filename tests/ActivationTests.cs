/*
 * Drives the activation wizard by setting its radio options, typing into its fields and pressing
 * its buttons, then checks which page is visible, when the forward button is enabled and which
 * messages come out, against a licence server that refuses every activation. Each test starts with
 * Host.FreshProcess, and the helpers below find controls by name and read the visible page of
 * xtcWizard. Two tests reach the wizard through LicenseController.LicCtrl.CheckLicense, and the
 * callback given to Host.User works it.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ILVSLib;
using Xunit;

namespace Licensing.Tests
{
    public class ActivationTests
    {
        /// <summary>
        /// Reads the name of the one visible child of xtcWizard; Single throws when no page or more
        /// than one page is visible, so the test also fails if pages show side by side.
        /// </summary>
        private static string Page(Form form) { return Host.Find<Control>(form, "xtcWizard").Controls.Cast<Control>().Single(p => p.Visible).Name; }
        private static Button Forward(Form form) { return Host.Find<Button>(form, "sbForward"); }
        /// <summary>
        /// Selects an option in rgActivateOptions and then presses forward once; the first test
        /// shows that the wizard takes the option as soon as the index changes, before any click.
        /// </summary>
        private static void Choose(Form form, int option)
        {
            Host.Find<DevExpress.XtraEditors.RadioGroup>(form, "rgActivateOptions").SelectedIndex = option;
            Forward(form).PerformClick();
        }

        [Fact]
        public void WizardPagesNeedTheirFields()
        {
            Host.FreshProcess();
            using (var form = new LicenseActivationFrm())
            {
                form.Show();
                var options = Host.Find<DevExpress.XtraEditors.RadioGroup>(form, "rgActivateOptions");
                var forward = Host.Find<Button>(form, "sbForward");
                var message = Host.Find<Control>(form, "lblMessage");
                // With no licence stored, the first page opens with the no-licence text in red.
                Assert.StartsWith("Activate the product. No licence", message.Text);
                Assert.Equal(Color.Red, message.ForeColor);
                forward.PerformClick();
                Assert.Equal("xtp1", Page(form));
                // Choosing an option updates the forward caption and ActivationMode at once,
                // before forward is pressed; index 0 is the on-line activation, with
                // ActivationMode 0.
                options.SelectedIndex = 0;
                Assert.Equal("Activate on line", forward.Text);
                Assert.Equal(0, form.LncActivationInfo.ActivationMode);
                forward.PerformClick();
                Assert.Equal("xtp2", Page(form));
                // The serial-number page opens with forward disabled; text typed into teSerialNo,
                // followed by DoEvents, is what enables it.
                Assert.False(forward.Enabled);
                Host.Find<TextBox>(form, "teSerialNo").Text = "SN-1";
                Application.DoEvents();
                Assert.True(forward.Enabled);
                Host.Find<Button>(form, "sbBack").PerformClick();
                Assert.Equal("xtp1", Page(form));
                // After going back, index 1 leads to the trial page xtp3 instead of xtp2.
                options.SelectedIndex = 1;
                Assert.Equal("Activate the trial", forward.Text);
                forward.PerformClick();
                Assert.Equal("xtp3", Page(form));
                Host.Find<TextBox>(form, "teEmail").Text = "user@example.com";
                Application.DoEvents();
                // An email alone is not enough for the trial; forward also needs the password
                // unless the password box is hidden.
                Assert.False(forward.Enabled);
                Host.Find<TextBox>(form, "tePassword").Text = "secret";
                Application.DoEvents();
                Assert.True(forward.Enabled);
            }
        }
    
        [Fact]
        public void RefusedSerialNumberStaysOnItsPage()
        {
            Host.FreshProcess();
            using (var form = new LicenseActivationFrm())
            {
                form.Show();
                Choose(form, 0);
                Host.Find<TextBox>(form, "teSerialNo").Text = "SN-1";
                Application.DoEvents();
                // The refused serial number leaves the wizard on xtp2, and the only message is
                // WebSrvc's refusal text.
                Forward(form).PerformClick();
                Assert.Equal("xtp2", Page(form));
                Assert.Equal(new[] { "The licence server refused the request." }, Host.Messages);
                // Calling ActivateSN directly gives false as well.
                Assert.False(form.LncActivationInfo.ActivateSN("SN-1"));
            }
        }

        [Fact]
        public void RefusedTrialEndsOnTheResultPageAndNoLicenceFollows()
        {
            Host.FreshProcess();
            LicenseController.Init();
            string page = null;
            Color color = Color.Empty;
            // page and color are captured inside the callback and checked only after the block,
            // once CheckLicense has returned false for the refused trial.
            using (Host.User(form =>
            {
                Choose(form, 1);
                Host.Find<TextBox>(form, "teEmail").Text = "user@example.com";
                Host.Find<TextBox>(form, "tePassword").Text = "secret";
                Application.DoEvents();
                Forward(form).PerformClick();
                page = Page(form);
                color = Host.Find<Control>(form, "lblActivationMessage").ForeColor;
                Forward(form).PerformClick();
            }))
                Assert.False(LicenseController.LicCtrl.CheckLicense(true));
            Assert.Equal("xtp4", page);
            Assert.Equal(Color.Red, color);
            // Exactly one message is shown for the whole refused trial.
            Assert.Single(Host.Messages);
        }

        [Fact]
        public void HiddenPasswordLeavesTheEmailAlone()
        {
            Host.FreshProcess();
            // AppFlags is static and shared by every test, so the flag is set back in finally; if
            // it were left on, later trial tests would find the password box hidden.
            ilLIB.AppFlags.HideUserPasswordInTrial = true;
            try
            {
                using (var form = new LicenseActivationFrm())
                {
                    form.Show();
                    Choose(form, 1);
                    Assert.False(Host.Find<TextBox>(form, "tePassword").Visible);
                    Host.Find<TextBox>(form, "teEmail").Text = "user@example.com";
                    Application.DoEvents();
                    // With the password box hidden, the email alone enables forward.
                    Assert.True(Forward(form).Enabled);
                }
            }
            finally { ilLIB.AppFlags.HideUserPasswordInTrial = false; }
        }

        [Fact]
        public void CheckLicenseOpensTheWizardOnlyForATrial()
        {
            Host.FreshProcess();
            LicenseController.Init();
            Assert.False(LicenseController.LicCtrl.CheckLicense(false));
            // A second Init gives a fresh controller, and forcing LicStatus to TrialOK makes
            // CheckLicense(false) answer true after showing the wizard exactly once.
            LicenseController.Init();
            LicenseController.LicCtrl.LicStatus = Activatar.LicenseStatus.TrialOK;
            var shown = new System.Collections.Generic.List<Form>();
            using (Host.User(form => { }, shown))
                Assert.True(LicenseController.LicCtrl.CheckLicense(false));
            Assert.IsType<LicenseActivationFrm>(Assert.Single(shown));
        }

        [Fact]
        public void DeactivatingWithoutALicenceSaysItIsDeactivated()
        {
            Host.FreshProcess();
            // A fresh LicenseActivationInfo with no licence only reports the licence as
            // deactivated; no server refusal text appears.
            new LicenseActivationInfo().DeactivateLicense();
            Assert.Equal(new[] { "The licence is deactivated." }, Host.Messages);
        }
    }
}
