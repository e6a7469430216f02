// Stand-in for DevExpress.XtraEditors.LabelControl.AutoSizeMode: None keeps the given size, Vertical keeps the
// width and fits the height to the wrapped text.
namespace DevExpress.XtraEditors
{
    public partial class LabelControl
    {
        LabelAutoSizeMode autoSizeMode;

        public LabelAutoSizeMode AutoSizeMode
        {
            get { return autoSizeMode; }
            set { autoSizeMode = value; AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal; }
        }
    }
}
