// Stand-in for DevExpress.Utils.ImageCollection (members used by MiInfoEx) and ImageCollectionStreamer:
// images added in code (Add gives the index) or read from a form's resources, where the stand-in keeps
// them as one PNG strip of square images side by side.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;

namespace DevExpress.Utils
{
    public partial class ImageCollection : ISupportInitialize
    {
        public ImageCollectionStreamer ImageStream
        {
            get { return new ImageCollectionStreamer(Images); }
            set { Images.Clear(); if (value != null) Images.AddRange(value.Images); }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class ImageCollectionImages : List<Image>
    {
        public new int Add(Image image)
        {
            base.Add(image);
            return Count - 1;
        }
    }

    [TypeConverter(typeof(ImageCollectionStreamerConverter))]
    public class ImageCollectionStreamer
    {
        public ImageCollectionStreamer(IEnumerable<Image> images)
        {
            Images = new List<Image>(images);
        }

        public List<Image> Images { get; }
    }

    /// <summary>Reads a streamer from the bytes of a PNG strip (each image as wide as the strip is high).</summary>
    public class ImageCollectionStreamerConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
        {
            return sourceType == typeof(byte[]) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is byte[]))
                return base.ConvertFrom(context, culture, value);
            using (var strip = new Bitmap(new MemoryStream((byte[])value))) {
                var images = new List<Image>();
                int side = strip.Height;
                for (int x = 0; x + side <= strip.Width; x += side)
                    images.Add(strip.Clone(new Rectangle(x, 0, side, side), strip.PixelFormat));
                return new ImageCollectionStreamer(images);
            }
        }
    }
}
