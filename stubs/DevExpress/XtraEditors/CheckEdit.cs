// Stand-in for DevExpress.XtraEditors.CheckEdit (DevExpress WinForms, not served): a check editor
// on a WinForms CheckBox; Checked and EditValue are the box's check state, CheckedChanged is
// raised when it changes; Properties.Caption is the box's text.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class CheckEdit : BaseEdit
    {
        private readonly CheckBox checkBox;

        public CheckEdit()
            : base(new CheckBox())
        {
            checkBox = (CheckBox)Editor;
            checkBox.CheckedChanged += (sender, e) => OnCheckedChanged(e);
            Properties = new RepositoryItemCheckEdit(checkBox);
        }

        public RepositoryItemCheckEdit Properties { get; private set; }

        public event EventHandler CheckedChanged;

        public bool Checked
        {
            get { return checkBox.Checked; }
            set { checkBox.Checked = value; }
        }

        public override object EditValue
        {
            get { return Checked; }
            set { Checked = Convert.ToBoolean(value); }
        }

        protected virtual void OnCheckedChanged(EventArgs e)
        {
            var handler = CheckedChanged;
            if (handler != null)
                handler(this, e);
        }
    }
}
