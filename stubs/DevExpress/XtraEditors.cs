// Stand-in for DevExpress.XtraEditors: the editors that src/ uses, as plain Windows Forms controls.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form { }

    public class PanelControl : Panel, ISupportInitialize
    {
        public PanelControl() { BorderStyle = BorderStyle.FixedSingle; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class LabelControl : Label { }

    public class SimpleButton : Button { }

    public class TextEdit : TextBox
    {
        public TextEdit() { Properties = new RepositoryItemTextEdit(this); }
        public RepositoryItemTextEdit Properties { get; private set; }
    }

    public class CheckEdit : CheckBox
    {
        public CheckEdit() { Properties = new RepositoryItemCheckEdit(this); }
        public RepositoryItemCheckEdit Properties { get; private set; }
        public object EditValue
        {
            get { return Checked; }
            set { Checked = (bool)value; }
        }
    }

    public class RepositoryItemTextEdit : ISupportInitialize
    {
        private readonly TextEdit owner;
        public RepositoryItemTextEdit(TextEdit owner) { this.owner = owner; }
        public bool ReadOnly
        {
            get { return owner.ReadOnly; }
            set { owner.ReadOnly = value; }
        }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RepositoryItemCheckEdit : ISupportInitialize
    {
        private readonly CheckEdit owner;
        public RepositoryItemCheckEdit(CheckEdit owner) { this.owner = owner; }
        public string Caption
        {
            get { return owner.Text; }
            set { owner.Text = value; }
        }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public static class XtraMessageBox
    {
        /// <summary>
        /// Shows the standard Windows Forms message box with the same arguments and result, where
        /// the DevExpress XtraMessageBox shows its own skinned dialog.
        /// </summary>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }
}
