// Stand-in for the DevExpress image options (DevExpress.Utils.ImageOptions and the button, item and
// group variants): the image shown by a button or a layout item.
using System.Drawing;
using DevExpress.Utils.Svg;

namespace DevExpress.Utils
{
    public class ImageOptions
    {
        public Image Image { get; set; }
        /// <summary>An index into an image list; the stand-in has no image lists, -1 is none.</summary>
        public int ImageIndex { get; set; } = -1;
        /// <summary>A vector image; the stand-in does not draw them.</summary>
        public SvgImage SvgImage { get; set; }
    }
}
