// Stand-in for DevExpress.XtraEditors.SimpleButton (members used by MiInfoEx) and ImageLocation: where
// the image stands on the button, and a button that takes no focus when clicked.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public enum ImageLocation { Default, TopCenter, TopLeft, TopRight, MiddleCenter, MiddleLeft, MiddleRight, BottomCenter, BottomLeft, BottomRight }

    public partial class SimpleButton
    {
        public ImageLocation ImageLocation
        {
            get { return ImageAlign == ContentAlignment.MiddleLeft ? ImageLocation.MiddleLeft : ImageLocation.Default; }
            set { ImageAlign = value == ImageLocation.MiddleLeft ? ContentAlignment.MiddleLeft : ContentAlignment.MiddleCenter; }
        }

        public bool AllowFocus
        {
            get { return GetStyle(ControlStyles.Selectable); }
            set { SetStyle(ControlStyles.Selectable, value); TabStop = value; }
        }
    }
}
