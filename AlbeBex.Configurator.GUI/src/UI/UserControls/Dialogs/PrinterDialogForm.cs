namespace AlbeBex.Configurator.GUI.UI.UserControls.Dialogs
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using DevExpress.XtraEditors;

    using AlbeBex.Configurator.BLL.Command.Printer;

    /// <summary>
    /// Form is used to input new printer settings
    /// </summary>
    public class PrinterDialogForm : XtraForm
    {
        #region Fields

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// The ok button.
        /// </summary>
        private SimpleButton okSimpleButton;

        /// <summary>
        /// The cancel button.
        /// </summary>
        private SimpleButton cancelSimpleButton;

        /// <summary>
        /// The label showing the message of the command.
        /// </summary>
        private Label messageLabel;

        /// <summary>
        /// The text box for the printer name.
        /// </summary>
        private TextEdit inputTextBox;

        /// <summary>
        /// The label showing the comment of the command.
        /// </summary>
        private Label commentLabel;

        /// <summary>
        /// The text box for the printer comment.
        /// </summary>
        private TextEdit commentInputBox;

        /// <summary>
        /// The printer command executed by this form.
        /// </summary>
        private IPrinterCommand ptrCmd;

        #endregion Fields

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrinterDialogForm));
            this.okSimpleButton = new DevExpress.XtraEditors.SimpleButton();
            this.cancelSimpleButton = new DevExpress.XtraEditors.SimpleButton();
            this.messageLabel = new System.Windows.Forms.Label();
            this.inputTextBox = new DevExpress.XtraEditors.TextEdit();
            this.commentLabel = new System.Windows.Forms.Label();
            this.commentInputBox = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.inputTextBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.commentInputBox.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // okSimpleButton
            // 
            this.okSimpleButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okSimpleButton.Image = ((System.Drawing.Image)(resources.GetObject("okSimpleButton.Image")));
            this.okSimpleButton.Location = new System.Drawing.Point(162, 92);
            this.okSimpleButton.Name = "okSimpleButton";
            this.okSimpleButton.Size = new System.Drawing.Size(97, 23);
            this.okSimpleButton.TabIndex = 4;
            this.okSimpleButton.Text = "&Ok";
            this.okSimpleButton.Click += new System.EventHandler(this.okSimpleButton_Click);
            // 
            // cancelSimpleButton
            // 
            this.cancelSimpleButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelSimpleButton.Image = ((System.Drawing.Image)(resources.GetObject("cancelSimpleButton.Image")));
            this.cancelSimpleButton.Location = new System.Drawing.Point(265, 92);
            this.cancelSimpleButton.MinimumSize = new System.Drawing.Size(97, 23);
            this.cancelSimpleButton.Name = "cancelSimpleButton";
            this.cancelSimpleButton.Size = new System.Drawing.Size(97, 23);
            this.cancelSimpleButton.TabIndex = 5;
            this.cancelSimpleButton.Text = "&Cancel";
            this.cancelSimpleButton.Click += new System.EventHandler(this.cancelSimpleButton_Click);
            // 
            // messageLabel
            // 
            this.messageLabel.AutoSize = true;
            this.messageLabel.Location = new System.Drawing.Point(12, 9);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(63, 13);
            this.messageLabel.TabIndex = 0;
            this.messageLabel.Text = "lorem ipsum";
            // 
            // inputTextBox
            // 
            this.inputTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.inputTextBox.Location = new System.Drawing.Point(12, 25);
            this.inputTextBox.Name = "inputTextBox";
            this.inputTextBox.Size = new System.Drawing.Size(350, 20);
            this.inputTextBox.TabIndex = 1;
            // 
            // commentLabel
            // 
            this.commentLabel.AutoSize = true;
            this.commentLabel.Location = new System.Drawing.Point(12, 48);
            this.commentLabel.Name = "commentLabel";
            this.commentLabel.Size = new System.Drawing.Size(63, 13);
            this.commentLabel.TabIndex = 2;
            this.commentLabel.Text = "lorem ipsum";
            // 
            // commentInputBox
            // 
            this.commentInputBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.commentInputBox.Location = new System.Drawing.Point(12, 66);
            this.commentInputBox.Name = "commentInputBox";
            this.commentInputBox.Size = new System.Drawing.Size(350, 20);
            this.commentInputBox.TabIndex = 3;
            // 
            // PrinterDialogForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(374, 127);
            this.Controls.Add(this.commentInputBox);
            this.Controls.Add(this.commentLabel);
            this.Controls.Add(this.inputTextBox);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.cancelSimpleButton);
            this.Controls.Add(this.okSimpleButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(390, 165);
            this.Name = "PrinterDialogForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.inputTextBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.commentInputBox.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PrinterDialogForm"/> class.
        /// </summary>
        /// <param name="ptrCmd">The IPrinterCommand to be executed by this form.</param>
        public PrinterDialogForm(IPrinterCommand ptrCmd)
        {
            InitializeComponent();
            // ptrCmd must not be null; it is dereferenced here before any check.
            Text = ptrCmd.Caption;
            messageLabel.Text = ptrCmd.Message;
            commentLabel.Text = ptrCmd.Comment;
            this.ptrCmd = ptrCmd;

            // Hidden boxes are still read in okSimpleButton_Click. The command then gets empty
            // strings, or the prefilled printer values.
            inputTextBox.Visible = ptrCmd.DisplayInputFields;
            commentInputBox.Visible = ptrCmd.DisplayInputFields;
            // A null Printer means the dialog starts with empty fields; otherwise both fields are
            // prefilled for editing.
            if (ptrCmd.Printer != null)
            {
                inputTextBox.Text = ptrCmd.Printer.PrinterName;
                commentInputBox.Text = ptrCmd.Printer.Comment;
            }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Handles the Click event of the okSimpleButton control.
        /// Executes the command and closes the dialog if an error occured shows the error.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void okSimpleButton_Click(object sender, EventArgs e)
        {
            // Execute runs synchronously on the UI thread, so the wait cursor is the only feedback
            // while it works.
            this.Cursor = Cursors.WaitCursor;

            // A null or empty result means success. Any other string is an error message: it is
            // shown and the dialog stays open for another attempt.
            string result = ptrCmd.Execute(inputTextBox.Text, commentInputBox.Text);
            if (string.IsNullOrEmpty(result))
            {
                // On a modal form, setting DialogResult closes it.
                DialogResult = DialogResult.OK;
            }
            else
            {
                XtraMessageBox.Show(
                    result,
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }

            // Reached on both paths, after the message box has been closed.
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Handles the Click event of the cancelSimpleButton control. Closes the form.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void cancelSimpleButton_Click(object sender, EventArgs e)
        {
            // Closes the modal form with Cancel; the command is not executed.
            DialogResult = DialogResult.Cancel;
        }

        #endregion Methods
    }
}
