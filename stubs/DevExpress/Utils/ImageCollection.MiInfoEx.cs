// Stand-in for DevExpress.Utils.ImageCollection.Images (as MiInfoEx uses it): adding an image gives its index.
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.Utils
{
    public class ImageCollectionImages : List<Image>
    {
        public new int Add(Image image)
        {
            base.Add(image);
            return Count - 1;
        }
    }
}
