// Stand-in for the DevExpress controls the dialogs use: thin subclasses of the Windows Forms
// controls with the members the dialogs call.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }

    public class ToolTipController
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }
    public class AppearanceObject
    {
        public Font Font { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
    }
    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public class RadioGroupItem
    {
        public RadioGroupItem(object value, string description) { Value = value; Description = description; }
        public object Value { get; }
        public string Description { get; }
    }
}

namespace DevExpress.XtraEditors
{
    public class PanelControl : Panel, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>
    /// Derives from the Windows Forms Button, so it can be found and clicked as a Button; the
    /// DevExpress SimpleButton has its own control base, not Button.
    /// </summary>
    public class SimpleButton : Button { }

    public class LabelControl : Label
    {
        public LabelControl() { AutoSize = true; }
    }

    public static class XtraMessageBox
    {
        public static DialogResult Show(string text) { return MessageBox.Show(text); }
    }

    public class RepositoryItemTextEdit : ISupportInitialize
    {
        private readonly TextBox m_Owner;
        public RepositoryItemTextEdit(TextBox owner) { m_Owner = owner; }
        public char PasswordChar { get { return m_Owner.PasswordChar; } set { m_Owner.PasswordChar = value; } }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class TextEdit : TextBox
    {
        public TextEdit() { Properties = new RepositoryItemTextEdit(this); }
        public RepositoryItemTextEdit Properties { get; }
        public event EventHandler EditValueChanged;
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            EditValueChanged?.Invoke(this, e);
        }
    }

    /// <summary>The radio buttons are laid out in Columns when the designer ends the initialization.</summary>
    public class RepositoryItemRadioGroup : ISupportInitialize
    {
        private readonly RadioGroup m_Owner;
        public RepositoryItemRadioGroup(RadioGroup owner) { m_Owner = owner; }
        public List<RadioGroupItem> Items { get; } = new List<RadioGroupItem>();
        public int Columns { get; set; } = 1;
        public void BeginInit() { }
        /// <summary>
        /// Buttons are created only here, so items added after EndInit never appear, unlike
        /// DevExpress, whose RadioGroup shows changes to Items at once.
        /// </summary>
        public void EndInit() { m_Owner.CreateButtons(); }
    }

    public class RadioGroup : Panel
    {
        private int m_SelectedIndex = -1;
        public RadioGroup() { Properties = new RepositoryItemRadioGroup(this); }
        public RepositoryItemRadioGroup Properties { get; }
        public event EventHandler SelectedIndexChanged;

        [Bindable(true)]
        public int SelectedIndex
        {
            get { return m_SelectedIndex; }
            set
            {
                if (value == m_SelectedIndex) return;
                m_SelectedIndex = value;
                for (int i = 0; i < Controls.Count; i++) ((RadioButton)Controls[i]).Checked = i == value;
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public object EditValue
        {
            get { return m_SelectedIndex < 0 ? null : Properties.Items[m_SelectedIndex].Value; }
            set { SelectedIndex = Properties.Items.FindIndex(item => Equals(item.Value, value)); }
        }
        internal void CreateButtons()
        {
            Controls.Clear();
            int width = Width / Properties.Columns, height = Height / ((Properties.Items.Count + Properties.Columns - 1) / Properties.Columns);
            for (int i = 0; i < Properties.Items.Count; i++)
            {
                int index = i;
                var button = new RadioButton { Text = Properties.Items[i].Description, Checked = i == m_SelectedIndex,
                    Bounds = new Rectangle(i % Properties.Columns * width, i / Properties.Columns * height, width, height) };
                button.CheckedChanged += (sender, e) => { if (button.Checked) SelectedIndex = index; };
                Controls.Add(button);
            }
        }
    }
}

namespace DevExpress.XtraTab
{
    public class TabPageChangedEventArgs : EventArgs { }
    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    public class XtraTabPage : Panel
    {
        public XtraTabPage() { Dock = DockStyle.Fill; }
    }

    /// <summary>Shows the selected page alone; it draws no tab headers, whatever ShowTabHeader says.</summary>
    public class XtraTabControl : Panel, ISupportInitialize
    {
        private XtraTabPage m_SelectedTabPage;
        public Utils.DefaultBoolean ShowTabHeader { get; set; }
        public ControlCollection TabPages { get { return Controls; } }
        public event TabPageChangedEventHandler SelectedPageChanged;

        public XtraTabPage SelectedTabPage
        {
            get { return m_SelectedTabPage; }
            set
            {
                if (value == m_SelectedTabPage) return;
                m_SelectedTabPage = value;
                foreach (Control page in Controls) page.Visible = page == value;
                SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs());
            }
        }
        /// <summary>
        /// A page added before SelectedTabPage is set stays hidden, so no page shows until one is
        /// selected, unlike DevExpress, which selects the first page added.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.Visible = e.Control == m_SelectedTabPage;
        }
        public void BeginInit() { }
        public void EndInit() { }
    }
}
