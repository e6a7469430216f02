// Stand-in for DevExpress.XtraLayout.Utils.Padding and InsertType: the space around a layout item, and where
// an item is put against another one (LayoutControlGroup.AddItem).
namespace DevExpress.XtraLayout.Utils
{
    public enum InsertType { Left, Right, Top, Bottom }

    public struct Padding
    {
        public Padding(int all) : this(all, all, all, all) { }

        public Padding(int left, int right, int top, int bottom)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
    }
}
