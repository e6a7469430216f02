// Stand-in for DevExpress.XtraLayout.Utils.Padding and PaddingConverter: the four spacings of a layout
// item, compared by value; the converter shows them as an expandable "l, r, t, b" value.
using System.ComponentModel;

namespace DevExpress.XtraLayout.Utils
{
    [TypeConverter(typeof(PaddingConverter))]
    public struct Padding
    {
        public static readonly Padding Empty = new Padding(0);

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

        /// <summary>The common value, -1 when the four differ; setting it sets all four.</summary>
        public int All
        {
            get { return Left == Right && Left == Top && Left == Bottom ? Left : -1; }
            set { Left = Right = Top = Bottom = value; }
        }

        public static bool operator ==(Padding a, Padding b)
        {
            return a.Left == b.Left && a.Right == b.Right && a.Top == b.Top && a.Bottom == b.Bottom;
        }

        public static bool operator !=(Padding a, Padding b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is Padding && this == (Padding)obj; }
        public override int GetHashCode() { return Left ^ (Right << 8) ^ (Top << 16) ^ (Bottom << 24); }
        public override string ToString() { return Left + ", " + Right + ", " + Top + ", " + Bottom; }
    }

    public class PaddingConverter : ExpandableObjectConverter
    {
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context) { return true; }

        public override object CreateInstance(ITypeDescriptorContext context, System.Collections.IDictionary values)
        {
            var p = new Padding((int)values["Left"], (int)values["Right"], (int)values["Top"], (int)values["Bottom"]);
            if (values.Contains("All") && (int)values["All"] != ((Padding)context.PropertyDescriptor.GetValue(context.Instance)).All)
                p.All = (int)values["All"];
            return p;
        }
    }
}
