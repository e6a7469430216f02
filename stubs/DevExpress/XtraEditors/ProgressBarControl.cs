// Stand-in for DevExpress.XtraEditors.ProgressBarControl: a Windows Forms ProgressBar with Position,
// Properties.Minimum/Maximum, Increment and Decrement (both kept within the range).
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public partial class ProgressBarControl : ProgressBar
    {
        public ProgressBarControl()
        {
            Properties = new RepositoryItemProgressBar(this);
        }

        public RepositoryItemProgressBar Properties { get; }

        public int Position
        {
            get { return Value; }
            set { Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        }

        public void Decrement(int value)
        {
            Increment(-value);
        }
    }
}
