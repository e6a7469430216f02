// Stand-in for DevExpress.XtraEditors.MemoEdit: a multi-line TextEdit.
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class MemoEdit : TextEdit
    {
        public MemoEdit()
        {
            Multiline = true;
            WordWrap = true;
            ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
        }

        protected override RepositoryItemTextEdit CreateProperties() { return new RepositoryItemMemoEdit(this); }

        public new RepositoryItemMemoEdit Properties { get { return (RepositoryItemMemoEdit)base.Properties; } }

        /// <summary>A painting hint of the real control; a TextBox always paints the same way.</summary>
        public bool UseOptimizedRendering { get; set; }
    }
}
