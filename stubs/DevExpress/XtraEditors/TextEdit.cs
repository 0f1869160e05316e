// Stand-in for DevExpress.XtraEditors.TextEdit (DevExpress WinForms, not served): a one-line text
// editor on a WinForms TextBox; Text and EditValue are the box's text.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class TextEdit : BaseEdit
    {
        private readonly TextBox textBox;

        public TextEdit()
            : this(new TextBox())
        {
        }

        protected TextEdit(TextBox textBox)
            : base(textBox)
        {
            this.textBox = textBox;
            textBox.TextChanged += (sender, e) => OnTextChanged(e);
            Properties = new RepositoryItemTextEdit();
        }

        public RepositoryItemTextEdit Properties { get; private set; }

        public override string Text
        {
            // Control's constructor may read or set Text before the box exists.
            get { return textBox == null ? base.Text : textBox.Text; }
            set
            {
                if (textBox == null)
                    base.Text = value;
                else
                    textBox.Text = value;
            }
        }

        public override object EditValue
        {
            get { return Text; }
            set { Text = Convert.ToString(value); }
        }
    }
}
