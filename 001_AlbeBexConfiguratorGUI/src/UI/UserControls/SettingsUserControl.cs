namespace AlbeBex.Configurator.GUI.UI.UserControls
{
    using DevExpress.XtraEditors;

    /// <summary>
    /// The settings panel. Still empty: its editors come with the Settings screen.
    /// </summary>
    public class SettingsUserControl : XtraUserControl
    {
    }
}
