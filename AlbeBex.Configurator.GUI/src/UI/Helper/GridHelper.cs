namespace AlbeBex.Configurator.GUI.UI.Helper
{
    using DevExpress.XtraEditors;
    using DevExpress.XtraGrid.Columns;

    /// <summary>
    /// Helpers for the grids of the Configurator.
    /// </summary>
    public static class GridHelper
    {
        /// <summary>
        /// Shows only the display member in the drop-down grid of a lookup editor, which otherwise
        /// shows a column for every property of its rows (ID, row state, ...).
        /// </summary>
        /// <param name="editor">The lookup editor whose drop-down opens.</param>
        public static void FilterEditorColumns(GridLookUpEdit editor)
        {
            foreach (GridColumn column in editor.Properties.View.Columns)
            {
                column.Visible = column.FieldName == editor.Properties.DisplayMember;
            }
        }
    }
}
