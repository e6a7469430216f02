// Stand-in for DevExpress.Utils.AppearanceObject.Font: a font that the control takes instead of its own.
using System.Drawing;

namespace DevExpress.Utils
{
    public partial class AppearanceObject
    {
        public Font Font { get; set; }
    }
}
