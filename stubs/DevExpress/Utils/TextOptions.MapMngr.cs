// Stand-in for DevExpress.Utils.TextOptions.VAlignment (vertical text alignment, kept as a setting).
namespace DevExpress.Utils
{
    public enum VertAlignment { Default, Top, Center, Bottom }

    public partial class TextOptions
    {
        public VertAlignment VAlignment { get; set; }
    }
}
