// Stand-in for DevExpress.XtraLayout.Utils.InsertType: where an item goes beside another one
// (Left/Right: in its row, Top/Bottom: in a row of its own before or after it).
namespace DevExpress.XtraLayout.Utils
{
    public enum InsertType { Left, Right, Top, Bottom }
}
