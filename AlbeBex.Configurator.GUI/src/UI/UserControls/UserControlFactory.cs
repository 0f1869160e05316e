namespace AlbeBex.Configurator.GUI.UI.UserControls
{
    using System;

    using DevExpress.XtraEditors;

    /// <summary>
    /// Creates the panels the main window shows.
    /// </summary>
    public static class UserControlFactory
    {
        /// <summary>
        /// Creates a panel of the given type, ready for use.
        /// </summary>
        /// <param name="userControlType">The type of the panel.</param>
        /// <returns>The panel, or null when the type is no panel.</returns>
        public static XtraUserControl CreateUserControl(Type userControlType)
        {
            XtraUserControl userControl = Activator.CreateInstance(userControlType) as XtraUserControl;

            // The printer panel creates its view models only when it is initialized.
            PrinterListViewUserControl printerListViewUserControl = userControl as PrinterListViewUserControl;
            if (printerListViewUserControl != null)
            {
                printerListViewUserControl.Initialize();
            }

            return userControl;
        }
    }
}
