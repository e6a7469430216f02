// Stand-in for DevExpress.Utils.Svg.SvgImage: a vector image. The project only passes empty ones
// (null) from its designer resources, so the stand-in holds nothing.
namespace DevExpress.Utils.Svg
{
    public class SvgImage
    {
    }
}
