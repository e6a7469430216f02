// Stand-in for DevExpress.Utils.ImageCollection's designer side: made in a container, initialised, filled from
// an ImageCollectionStreamer (the images a form's resources hold) and given key names.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.Utils
{
    public partial class ImageCollection : ISupportInitialize
    {
        public ImageCollection() { }
        public ImageCollection(IContainer container) { }

        public ImageCollectionStreamer ImageStream
        {
            set { if (value != null) Images.AddRange(value.Images); }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>The images of an image collection as stored in resources.</summary>
    public class ImageCollectionStreamer
    {
        public List<Image> Images { get; } = new List<Image>();
    }

    /// <summary>The images of a collection, by index; key names are kept beside them.</summary>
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
