namespace AlbeBex.Configurator.GUI
{
    using System;
    using System.Windows.Forms;

    using AlbeBex.Configurator.GUI.UI;

    /// <summary>
    /// The start of the Configurator.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Runs what the command line asks for; the main window opens unless that says otherwise.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            if (CommandlineOperations.ProcessCmdArgs(Environment.GetCommandLineArgs()))
            {
                Application.Run(new MainRibbonForm());
            }
        }
    }
}
