// Stand-in for DevExpress.Utils.ImageCollection.Images (ImageCollectionImages): the images by index, whose Add
// gives the new image's index, with the designer's key names.
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.Utils
{
    public class ImageCollectionImages : List<Image>
    {
        readonly Dictionary<int, string> keys = new Dictionary<int, string>();

        public new int Add(Image image)
        {
            base.Add(image);
            return Count - 1;
        }

        public void SetKeyName(int index, string name) { keys[index] = name; }
    }
}
