using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace MiProfiles
{
    /// <summary>
    /// Преобразования штриховок: данные ресурса RT_BITMAP (BMP без заголовка файла) в Bitmap и обратно,
    /// смена формата пикселей.
    /// </summary>
    internal static class ImageHelper
    {
        private const int FileHeaderSize = 14;

        /// <summary>
        /// Bitmap из данных ресурса: перед BITMAPINFOHEADER добавляется заголовок файла BMP.
        /// </summary>
        public static Bitmap GetBmp(byte[] data)
        {
            int headerSize = BitConverter.ToInt32(data, 0);
            int bitCount = BitConverter.ToUInt16(data, 14);
            int compression = BitConverter.ToInt32(data, 16);
            int clrUsed = BitConverter.ToInt32(data, 32);
            int colors = clrUsed != 0 ? clrUsed : (bitCount <= 8 ? 1 << bitCount : 0);
            // BI_BITFIELDS: после 40-байтного заголовка идут три маски цветов
            int masks = compression == 3 && headerSize == 40 ? 12 : 0;

            byte[] file = new byte[FileHeaderSize + data.Length];
            file[0] = (byte)'B';
            file[1] = (byte)'M';
            BitConverter.GetBytes(file.Length).CopyTo(file, 2);
            BitConverter.GetBytes(FileHeaderSize + headerSize + masks + colors * 4).CopyTo(file, 10);
            data.CopyTo(file, FileHeaderSize);
            // Поток не закрывается: Bitmap читает из него всё время жизни
            return new Bitmap(new MemoryStream(file));
        }

        /// <summary>
        /// Данные ресурса из Bitmap: файл BMP без заголовка файла.
        /// </summary>
        public static byte[] GetBitmapData(Bitmap bmp)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                bmp.Save(ms, ImageFormat.Bmp);
                byte[] file = ms.ToArray();
                byte[] data = new byte[file.Length - FileHeaderSize];
                Array.Copy(file, FileHeaderSize, data, 0, data.Length);
                return data;
            }
        }

        /// <summary>
        /// Копия изображения в формате format; для форматов с палитрой цвет точки - ближайший в palette
        /// (или в палитре формата по умолчанию).
        /// </summary>
        /// <returns>Новое изображение или null, если изображение уже в этом формате с этой палитрой</returns>
        public static Bitmap ConvertPixelFormatBMP(Bitmap bmp, PixelFormat format, Color[] palette)
        {
            if (bmp == null)
                return null;
            if (bmp.PixelFormat == format && (palette == null || SamePalette(bmp.Palette.Entries, palette)))
                return null;
            if ((format & PixelFormat.Indexed) == 0)
            {
                Bitmap copy = bmp.Clone(new Rectangle(0, 0, bmp.Width, bmp.Height), format);
                if (copy.PixelFormat == format)
                    return copy;
                // Clone оставил прежний формат: рисуем в изображение нужного формата
                copy.Dispose();
                copy = new Bitmap(bmp.Width, bmp.Height, format);
                using (Graphics g = Graphics.FromImage(copy))
                    g.DrawImage(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
                return copy;
            }

            Bitmap res = new Bitmap(bmp.Width, bmp.Height, format);
            ColorPalette pal = res.Palette;
            if (palette != null)
            {
                for (int i = 0; i < pal.Entries.Length; i++)
                    pal.Entries[i] = i < palette.Length ? palette[i] : Color.Black;
                res.Palette = pal;
            }
            Color[] entries = res.Palette.Entries;
            int bits = Image.GetPixelFormatSize(format);

            BitmapData bd = res.LockBits(new Rectangle(0, 0, res.Width, res.Height), ImageLockMode.WriteOnly, format);
            try
            {
                byte[] row = new byte[bd.Stride];
                for (int y = 0; y < res.Height; y++)
                {
                    Array.Clear(row, 0, row.Length);
                    for (int x = 0; x < res.Width; x++)
                    {
                        int ix = Nearest(entries, bmp.GetPixel(x, y));
                        int bit = x * bits;
                        row[bit / 8] |= (byte)(ix << (8 - bits - bit % 8));
                    }
                    Marshal.Copy(row, 0, bd.Scan0 + y * bd.Stride, row.Length);
                }
            }
            finally
            {
                res.UnlockBits(bd);
            }
            return res;
        }

        private static bool SamePalette(Color[] a, Color[] b)
        {
            if (a.Length != b.Length)
                return false;
            for (int i = 0; i < a.Length; i++)
                if (a[i].ToArgb() != b[i].ToArgb())
                    return false;
            return true;
        }

        private static int Nearest(Color[] entries, Color c)
        {
            int best = 0, dist = int.MaxValue;
            for (int i = 0; i < entries.Length; i++)
            {
                int dr = entries[i].R - c.R, dg = entries[i].G - c.G, db = entries[i].B - c.B;
                int d = dr * dr + dg * dg + db * db;
                if (d < dist)
                {
                    dist = d;
                    best = i;
                }
            }
            return best;
        }
    }
}
