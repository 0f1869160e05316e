namespace AlbeBex.Configurator.GUI.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("AlbeBex.Configurator.GUI.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        private static global::System.Drawing.Bitmap GetBitmap(string name)
        {
            object obj = ResourceManager.GetObject(name, resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }

        internal static global::System.Drawing.Bitmap activity_close_32 { get { return GetBitmap("activity_close_32"); } }

        internal static global::System.Drawing.Bitmap activity_close_48 { get { return GetBitmap("activity_close_48"); } }

        internal static global::System.Drawing.Bitmap bubble_jet_printer_32 { get { return GetBitmap("bubble_jet_printer_32"); } }

        internal static global::System.Drawing.Bitmap bubble_jet_printer_48 { get { return GetBitmap("bubble_jet_printer_48"); } }

        internal static global::System.Drawing.Bitmap checkered_flag_128 { get { return GetBitmap("checkered_flag_128"); } }

        internal static global::System.Drawing.Bitmap cross_32 { get { return GetBitmap("cross_32"); } }

        internal static global::System.Drawing.Bitmap demographic_128 { get { return GetBitmap("demographic_128"); } }

        internal static global::System.Drawing.Bitmap demographic_32 { get { return GetBitmap("demographic_32"); } }

        internal static global::System.Drawing.Bitmap demographic_48 { get { return GetBitmap("demographic_48"); } }

        internal static global::System.Drawing.Bitmap drawing_pen_32 { get { return GetBitmap("drawing_pen_32"); } }

        internal static global::System.Drawing.Bitmap drawing_pen_48 { get { return GetBitmap("drawing_pen_48"); } }

        internal static global::System.Drawing.Bitmap executive_48 { get { return GetBitmap("executive_48"); } }

        internal static global::System.Drawing.Bitmap fax_48 { get { return GetBitmap("fax_48"); } }

        internal static global::System.Drawing.Bitmap gear_32 { get { return GetBitmap("gear_32"); } }

        internal static global::System.Drawing.Bitmap keys_48 { get { return GetBitmap("keys_48"); } }

        internal static global::System.Drawing.Bitmap mail_48 { get { return GetBitmap("mail_48"); } }

        internal static global::System.Drawing.Bitmap mailbox_128 { get { return GetBitmap("mailbox_128"); } }

        internal static global::System.Drawing.Bitmap mailbox_48 { get { return GetBitmap("mailbox_48"); } }

        internal static global::System.Drawing.Bitmap albebex_5_24x24x32 { get { return GetBitmap("albebex_5_24x24x32"); } }

        internal static global::System.Drawing.Bitmap replace_a_48 { get { return GetBitmap("replace_a_48"); } }

        internal static global::System.Drawing.Bitmap runningl_process_48 { get { return GetBitmap("runningl_process_48"); } }

        internal static global::System.Drawing.Bitmap server_48 { get { return GetBitmap("server_48"); } }

        internal static global::System.Drawing.Bitmap server_mail_128 { get { return GetBitmap("server_mail_128"); } }

        internal static global::System.Drawing.Bitmap server_mail_48 { get { return GetBitmap("server_mail_48"); } }

        internal static global::System.Drawing.Bitmap settings_wizard_32 { get { return GetBitmap("settings_wizard_32"); } }

        internal static global::System.Drawing.Bitmap template_32 { get { return GetBitmap("template_32"); } }

        internal static global::System.Drawing.Bitmap template_48 { get { return GetBitmap("template_48"); } }

        internal static global::System.Drawing.Bitmap welcome_128 { get { return GetBitmap("welcome_128"); } }

        internal static global::System.Drawing.Bitmap workstation_128 { get { return GetBitmap("workstation_128"); } }

        internal static global::System.Drawing.Bitmap workstation_48 { get { return GetBitmap("workstation_48"); } }
    }
}
