// Stand-in for DevExpress.XtraEditors.SplitContainerControl: a Windows Forms SplitContainer with two panels,
// split side by side (Horizontal, the default) or one above the other, SplitterPosition in pixels.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class SplitContainerControl : SplitContainer, ISupportInitialize
    {
        bool horizontal = true;

        /// <summary>True: the panels side by side; false: one above the other.</summary>
        public bool Horizontal
        {
            get { return horizontal; }
            set { horizontal = value; Orientation = value ? Orientation.Vertical : Orientation.Horizontal; }
        }

        public int SplitterPosition
        {
            get { return SplitterDistance; }
            set { SplitterDistance = value; }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
