// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemProgressBar: the range of a
// ProgressBarControl, passed on to the ProgressBar under it.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemProgressBar : ISupportInitialize
    {
        readonly ProgressBar owner;

        public RepositoryItemProgressBar(ProgressBar owner)
        {
            this.owner = owner;
        }

        public int Minimum { get { return owner.Minimum; } set { owner.Minimum = value; } }
        public int Maximum { get { return owner.Maximum; } set { owner.Maximum = value; } }

        public void BeginInit() { owner.SuspendLayout(); }
        public void EndInit() { owner.ResumeLayout(); }
    }
}
