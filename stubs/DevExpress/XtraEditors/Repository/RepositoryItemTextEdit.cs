// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemTextEdit and RepositoryItemMemoEdit:
// the Properties of a TextEdit/MemoEdit, passed on to the TextBox under it.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemTextEdit : ISupportInitialize
    {
        protected readonly TextBox Owner;

        public RepositoryItemTextEdit(TextBox owner)
        {
            Owner = owner;
        }

        public string AccessibleDescription { get { return Owner.AccessibleDescription; } set { Owner.AccessibleDescription = value; } }
        public string AccessibleName { get { return Owner.AccessibleName; } set { Owner.AccessibleName = value; } }
        public bool ReadOnly { get { return Owner.ReadOnly; } set { Owner.ReadOnly = value; } }
        /// <summary>False: the editor keeps the height it is given instead of fitting its font.</summary>
        public bool AutoHeight { get { return Owner.AutoSize; } set { Owner.AutoSize = value; } }
        /// <summary>False: the editor passes focus on to the next control.</summary>
        public bool AllowFocused { get; set; } = true;
        public MaskProperties Mask { get; } = new MaskProperties();
        public string NullValuePrompt { get; set; }
        public bool NullValuePromptShowForEmptyValue { get; set; }

        public BorderStyles BorderStyle
        {
            get { return Owner.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default; }
            set { Owner.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D; }
        }

        public void BeginInit() { Owner.SuspendLayout(); }
        public void EndInit() { Owner.ResumeLayout(); }
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        public RepositoryItemMemoEdit(TextBox owner) : base(owner) { }

        public ScrollBars ScrollBars { get { return Owner.ScrollBars; } set { Owner.ScrollBars = value; } }
    }
}
