// Stands in for DevExpress.Utils.ImageCollection (only its images by index, which the tree draws).
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.Utils
{
    public partial class ImageCollection
    {
        public ImageCollectionImages Images { get; } = new ImageCollectionImages();
    }
}
