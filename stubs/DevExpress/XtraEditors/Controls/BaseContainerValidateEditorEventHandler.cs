// Stand-in for DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler (DevExpress
// WinForms, not served).
namespace DevExpress.XtraEditors.Controls
{
    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);
}
