// Stand-in for DevExpress.LookAndFeel.DefaultLookAndFeel (DevExpress WinForms, not served): the
// component that sets the skin of all DevExpress controls. The stand-in controls draw as WinForms
// draws them, so it only joins its container.
using System.ComponentModel;

namespace DevExpress.LookAndFeel
{
    public class DefaultLookAndFeel : Component
    {
        public DefaultLookAndFeel(IContainer container)
        {
            container.Add(this);
        }
    }
}
