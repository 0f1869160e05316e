// Stand-in for DevExpress.Utils.AppearanceOptions (DevExpress WinForms, not served): which
// settings of an appearance are used.
namespace DevExpress.Utils
{
    public class AppearanceOptions
    {
        private readonly AppearanceObject appearance;
        private bool useBackColor;

        internal AppearanceOptions(AppearanceObject appearance)
        {
            this.appearance = appearance;
        }

        public bool UseBackColor
        {
            get { return useBackColor; }
            set
            {
                useBackColor = value;
                appearance.Apply();
            }
        }
    }
}
