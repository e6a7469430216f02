// Stand-in for DevExpress.LookAndFeel.DefaultLookAndFeel: the application's skin settings; the
// stand-in controls have the system look.
using System.ComponentModel;

namespace DevExpress.LookAndFeel
{
    public class DefaultLookAndFeel : Component
    {
        public DefaultLookAndFeel() { }
        public DefaultLookAndFeel(IContainer container) { container.Add(this); }

        public bool EnableBonusSkins { get; set; }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }
}
