// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemTextEdit (members used by MiInfoEx):
// null input, display format and the length limit of a TextEdit.
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemTextEdit
    {
        public DefaultBoolean AllowNullInput { get; set; } = DefaultBoolean.Default;
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        /// <summary>0: no limit.</summary>
        public int MaxLength
        {
            get { return Owner.MaxLength == 32767 ? 0 : Owner.MaxLength; }
            set { Owner.MaxLength = value == 0 ? 32767 : value; }
        }
    }
}
