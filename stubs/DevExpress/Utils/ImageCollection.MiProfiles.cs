// Stand-in for DevExpress.Utils.ImageCollection (the members the MiProfiles programs use): made by the
// designer in a container, it takes its images from ImageStream (a strip of images ImageSize wide, cut
// into pieces) and from InsertGalleryImage.
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.Utils
{
    public partial class ImageCollection : Component, ISupportInitialize
    {
        public ImageCollection() { }
        public ImageCollection(IContainer container) { container.Add(this); }

        public Size ImageSize { get; set; } = new Size(16, 16);

        public ImageCollectionStreamer ImageStream
        {
            get { return null; }
            set
            {
                if (value?.Strip == null)
                    return;
                int w = ImageSize.Width;
                for (int x = 0; x + w <= value.Strip.Width; x += w)
                    Images.Add(value.Strip.Clone(new Rectangle(x, 0, w, value.Strip.Height), value.Strip.PixelFormat));
            }
        }

        public void InsertGalleryImage(string name, string id, Image image, int index)
        {
            Images.Insert(index, image);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>Stand-in for DevExpress.Utils.ImageCollectionStreamer: the stored images of an
    /// ImageCollection, read from a resource holding one image strip (PNG bytes).</summary>
    [TypeConverter(typeof(ImageCollectionStreamerConverter))]
    public class ImageCollectionStreamer
    {
        public ImageCollectionStreamer(Bitmap strip) { Strip = strip; }
        public Bitmap Strip { get; }
    }

    public class ImageCollectionStreamerConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
        {
            return sourceType == typeof(byte[]) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is byte[] bytes)
                return new ImageCollectionStreamer(new Bitmap(new System.IO.MemoryStream(bytes)));
            return base.ConvertFrom(context, culture, value);
        }
    }
}

/// <summary>Image key names of an ImageCollection's images (DevExpress's Images.SetKeyName); the
/// stand-in's images are found by index only, so a name changes nothing.</summary>
public static class ImageCollectionImagesExtensions
{
    public static void SetKeyName(this System.Collections.Generic.List<Image> images, int index, string name)
    {
    }
}
