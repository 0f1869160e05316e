namespace AlbeBex.Configurator.GUI.UI.Helper
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// Various Extension Methods used in Configurator.GUI.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Enumerate all (including childcontrols) controls.
        /// </summary>
        /// <param name="controls">The control collection.</param>
        /// <returns>An enumeration of controls.</returns>
        public static IEnumerable<Control> All(this Control.ControlCollection controls)
        {
            // Yields depth-first, with each control's descendants before the control itself. An
            // empty collection yields nothing.
            foreach (Control control in controls)
            {
                // Recursion depth equals the nesting depth of the control tree.
                foreach (Control grandChild in control.Controls.All())
                {
                    yield return grandChild;
                }

                yield return control;
            }
        }
    }
}
