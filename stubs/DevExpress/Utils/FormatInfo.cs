// Stand-in for DevExpress.Utils.FormatInfo and FormatType: how an editor shows its value (a .NET
// format string applied to numbers and dates).
namespace DevExpress.Utils
{
    public enum FormatType { None, Numeric, DateTime, Custom }

    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = "";
    }
}
