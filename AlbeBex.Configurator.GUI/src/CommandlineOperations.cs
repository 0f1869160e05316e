namespace AlbeBex.Configurator.GUI
{
    using System;
    using System.Linq;
    using System.Windows.Forms;

    using Microsoft.Practices.EnterpriseLibrary.Logging;

    using AlbeBex.Configurator.GUI.Properties;
    using AlbeBex.Configurator.GUI.UI.Helper;
    using AlbeBex.Configurator.BLL.Command;
    using AlbeBex.Configurator.BLL.Command.Printer;
    
    /// <summary>
    /// Operation that can be triggerd from commandline.
    /// </summary>
    public class CommandlineOperations
    {
        #region Fields

        /// <summary>
        /// The form that is displayed when a command is executed that cannot be aborted and/or 
        /// where the progress cannot be determined.
        /// </summary>
        private static IndeterminWaitForm waitForm;
        
        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets the wait form.
        /// </summary>
        public static IndeterminWaitForm WaitForm
        {
            get
            {
                // Created on first access. Setting the property to null makes the next read create
                // a new form.
                if (waitForm == null)
                {
                    waitForm = new IndeterminWaitForm();
                }

                return waitForm;
            }

            set
            {
                waitForm = value;
            }
        }

        #endregion Properties

        #region Methods
        
        /// <summary>
        /// Check commandline for paramters
        /// </summary>
        /// <param name="args">The an array of parameters.</param>
        /// <returns>
        /// True, if no parameters were found, so that Configurator GUI should be started.
        /// </returns>
        public static bool ProcessCmdArgs(string[] args)
        {
            bool result = true;

            // args[0] is the program itself (Environment.GetCommandLineArgs()), so with fewer than
            // two entries there are no parameters and the GUI starts.
            if (args.Length < 2)
            {
                Logger.Write("No commandline parameters found. Starting GUI.");
                return true;
            }

            // Matches the whole argument exactly and case-sensitively. Unknown arguments are
            // ignored and the GUI still starts.
            if (args.Contains("/removeAllPrinters"))
            {
                Logger.Write("Parameter /removeAllPrinters found. Removing printers...");
                RemovePrinters();
                // False tells the caller not to start the GUI.
                result = false;
            }
            
            Logger.Write("End of checking for commandline args");
            return result;
        }        

        /// <summary>
        /// Removes the printers.
        /// </summary>
        private static void RemovePrinters()
        {
            IBackgroundCommand deleteAllPrintersCmd = new DeleteAllPrintersCommand();
            // Subscribed before the command is handed to the form, so no completion can be missed.
            deleteAllPrintersCmd.Completed += new EventHandler(deleteAllPrintersCmd_Completed);
            
            WaitForm.SetDescription("Configurator removes albebex printers...");
            WaitForm.AutoSize = true;
            WaitForm.AsyncCommandToBeExecutedWhenFormIsShown = deleteAllPrintersCmd;
            // Blocks until the wait form closes. That only happens in
            // deleteAllPrintersCmd_Completed, so this returns after the command completes.
            Application.Run(WaitForm);
        }

        /// <summary>
        /// Handles the Completed event of the deleteAllPrintersCmd control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private static void deleteAllPrintersCmd_Completed(object sender, EventArgs e)
        {
            // Completed may be raised off the UI thread. Invoke runs the close on the thread that
            // owns the form, and it needs the form's handle, which exists once the form is shown.
            WaitForm.Invoke(new Action(() => 
            {
                // Closing the form passed to Application.Run ends that message loop.
                WaitForm.Close();
            }));
        }

        #endregion Methods
    }
}
