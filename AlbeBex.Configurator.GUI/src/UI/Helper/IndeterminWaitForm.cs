namespace AlbeBex.Configurator.GUI.UI.Helper
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using DevExpress.XtraEditors;

    using AlbeBex.Configurator.BLL.Command;

    /// <summary>
    /// A window for work that cannot be aborted and whose progress cannot be told: a description
    /// and a running progress bar. The command handed over starts when the window shows; whoever
    /// handed it over closes the window when it completes.
    /// </summary>
    public class IndeterminWaitForm : XtraForm
    {
        #region Fields

        /// <summary>
        /// The label showing the description.
        /// </summary>
        private LabelControl descriptionLabelControl;

        /// <summary>
        /// The progress bar that runs while the window shows.
        /// </summary>
        private ProgressBar waitProgressBar;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IndeterminWaitForm"/> class.
        /// </summary>
        public IndeterminWaitForm()
        {
            this.InitializeComponent();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the command that is executed when the form is shown.
        /// </summary>
        public IBackgroundCommand AsyncCommandToBeExecutedWhenFormIsShown { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Sets the description of the work the user waits for.
        /// </summary>
        /// <param name="description">The description.</param>
        public void SetDescription(string description)
        {
            this.descriptionLabelControl.Text = description;
        }

        /// <summary>
        /// Handles the Shown event of the form. Starts the command.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void IndeterminWaitForm_Shown(object sender, EventArgs e)
        {
            if (this.AsyncCommandToBeExecutedWhenFormIsShown != null)
            {
                this.AsyncCommandToBeExecutedWhenFormIsShown.ExecuteAsync();
            }
        }

        /// <summary>
        /// Creates the controls of the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.descriptionLabelControl = new LabelControl();
            this.waitProgressBar = new ProgressBar();
            this.SuspendLayout();
            // 
            // descriptionLabelControl
            // 
            this.descriptionLabelControl.Location = new Point(12, 12);
            this.descriptionLabelControl.Name = "descriptionLabelControl";
            // 
            // waitProgressBar
            // 
            this.waitProgressBar.Location = new Point(12, 40);
            this.waitProgressBar.Name = "waitProgressBar";
            this.waitProgressBar.Size = new Size(360, 20);
            this.waitProgressBar.Style = ProgressBarStyle.Marquee;
            // 
            // IndeterminWaitForm
            // 
            this.ClientSize = new Size(384, 72);
            this.ControlBox = false;
            this.Controls.Add(this.waitProgressBar);
            this.Controls.Add(this.descriptionLabelControl);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "IndeterminWaitForm";
            this.Padding = new Padding(0, 0, 12, 12);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "albebex Configurator";
            this.Shown += new EventHandler(this.IndeterminWaitForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Methods
    }
}
