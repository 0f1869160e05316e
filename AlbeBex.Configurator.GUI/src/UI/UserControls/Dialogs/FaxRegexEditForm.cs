/*
 * A modal dialog that edits one fax replacement rule in place. Setting ItemToEdit copies the
 * rule's pattern, replacement, flags and remarks into four editors. OK writes the editor texts
 * back into that same object and closes the dialog. Cancel, by its button or by Escape, closes
 * without writing anything, so the rule keeps its values. ItemToEdit must be set before OK is
 * pressed, because the OK handler writes into it.
 */
namespace AlbeBex.Configurator.GUI.UI.UserControls.Dialogs
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using DevExpress.XtraEditors;

    using AlbeBex.Runtime.Code.FaxReplacements;

    /// <summary>
    /// Form is used to edit one fax replacement rule: pattern, replacement, flags and remarks.
    /// </summary>
    public class FaxRegexEditForm : XtraForm
    {
        #region Fields

        private TextEdit patternTextEdit;
        private TextEdit replacementTextEdit;
        private TextEdit flagsTextEdit;
        private MemoEdit remarksMemoEdit;
        private SimpleButton okSimpleButton;
        private SimpleButton cancelSimpleButton;

        /// <summary>
        /// The rule edited by this form.
        /// </summary>
        private FaxReplacement itemToEdit;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FaxRegexEditForm"/> class.
        /// </summary>
        public FaxRegexEditForm()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the rule to edit. Its fields are shown at once; only OK writes them back.
        /// </summary>
        public FaxReplacement ItemToEdit
        {
            get
            {
                return itemToEdit;
            }

            set
            {
                itemToEdit = value;
                // value must not be null, since its members are read at once. The editors show the
                // rule as it is now; later changes to the object are not shown.
                patternTextEdit.Text = value.Pattern;
                replacementTextEdit.Text = value.Replacement;
                flagsTextEdit.Text = value.Flags;
                remarksMemoEdit.Text = value.Remarks;
            }
        }

        #endregion Properties

        #region Methods

        private void InitializeComponent()
        {
            patternTextEdit = new TextEdit { Name = "patternTextEdit", Location = new Point(110, 12), TabIndex = 0 };
            replacementTextEdit = new TextEdit { Name = "replacementTextEdit", Location = new Point(110, 38), TabIndex = 1 };
            flagsTextEdit = new TextEdit { Name = "flagsTextEdit", Location = new Point(110, 64), TabIndex = 2 };
            remarksMemoEdit = new MemoEdit { Name = "remarksMemoEdit", Location = new Point(110, 90), Size = new Size(260, 60), TabIndex = 3 };
            okSimpleButton = new SimpleButton { Name = "okSimpleButton", Text = "&Ok", Location = new Point(170, 162), Size = new Size(97, 23), TabIndex = 4 };
            cancelSimpleButton = new SimpleButton { Name = "cancelSimpleButton", Text = "&Cancel", Location = new Point(273, 162), Size = new Size(97, 23), TabIndex = 5, DialogResult = DialogResult.Cancel };
            okSimpleButton.Click += okSimpleButton_Click;
            SuspendLayout();

            string[] captions = { "&Pattern:", "&Replacement:", "&Flags:", "Re&marks:" };
            for (int i = 0; i < captions.Length; i++)
            {
                Controls.Add(new Label { Text = captions[i], Location = new Point(12, 15 + (26 * i)), AutoSize = true });
            }

            foreach (TextEdit edit in new[] { patternTextEdit, replacementTextEdit, flagsTextEdit })
            {
                edit.Width = 260;
            }

            Controls.AddRange(new Control[] { patternTextEdit, replacementTextEdit, flagsTextEdit, remarksMemoEdit, okSimpleButton, cancelSimpleButton });
            AcceptButton = okSimpleButton;
            CancelButton = cancelSimpleButton;
            ClientSize = new Size(382, 197);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Fax number replacement";
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Writes the fields into the rule and closes the dialog with OK.
        /// </summary>
        private void okSimpleButton_Click(object sender, EventArgs e)
        {
            // Writes into the object the caller passed in, so the caller sees the new values
            // without reading ItemToEdit back.
            itemToEdit.Pattern = patternTextEdit.Text;
            itemToEdit.Replacement = replacementTextEdit.Text;
            itemToEdit.Flags = flagsTextEdit.Text;
            itemToEdit.Remarks = remarksMemoEdit.Text;
            // On a modal form this closes the dialog, and ShowDialog returns OK.
            DialogResult = DialogResult.OK;
        }

        #endregion Methods
    }
}
