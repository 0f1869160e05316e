namespace AlbeBex.Configurator.GUI.UI
{
    using DevExpress.XtraEditors;

    /// <summary>
    /// The startup wizard. Still empty: its pages come with the startup wizard screen.
    /// </summary>
    public class StartupWizardXtraForm : XtraForm
    {
    }
}
