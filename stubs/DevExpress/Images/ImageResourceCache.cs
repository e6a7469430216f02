// Stand-in for DevExpress.Images.ImageResourceCache: DevExpress's image gallery by path. The gallery
// is not available, so each image is a blank 16x16 placeholder.
using System.Drawing;

namespace DevExpress.Images
{
    public class ImageResourceCache
    {
        public static ImageResourceCache Default { get; } = new ImageResourceCache();

        public Image GetImage(string path)
        {
            return new Bitmap(16, 16);
        }
    }
}
