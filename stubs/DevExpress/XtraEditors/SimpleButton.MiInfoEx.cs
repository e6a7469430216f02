// Stand-in for DevExpress.XtraEditors.SimpleButton (members used by MiInfoEx): where
// the image stands on the button, and a button left out of the tab order.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{

    public partial class SimpleButton
    {
        public ImageLocation ImageLocation
        {
            get { return ImageAlign == ContentAlignment.MiddleLeft ? ImageLocation.MiddleLeft : ImageLocation.Default; }
            set { ImageAlign = value == ImageLocation.MiddleLeft ? ContentAlignment.MiddleLeft : ContentAlignment.MiddleCenter; }
        }

        /// <summary>False: the button is left out of the tab order.</summary>
        public bool AllowFocus
        {
            get { return TabStop; }
            set { TabStop = value; }
        }
    }
}
