using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace DaldaTix
{
    /// <summary>
    /// Helpers shared by the model, the MIF/MB writers and readers and the WKT classes.
    /// </summary>
    internal static class Utils
    {
        /// <summary>
        /// Numbers in MIF, MapBasic and WKT text always use this culture: a point as the decimal
        /// separator whatever the machine culture is.
        /// </summary>
        public static readonly CultureInfo EnFormatInfo = CultureInfo.GetCultureInfo("en-US");

        public static int CombineHashCodes(params int[] hashCodes)
        {
            unchecked
            {
                int hash = 17;
                foreach (int h in hashCodes)
                    hash = hash * 31 + h;
                return hash;
            }
        }

        /// <summary>
        /// A hash that does not depend on the order of the items, for collections whose Equals
        /// sorts them with the same comparer.
        /// </summary>
        public static int GetHashCodeSorted<T>(IEnumerable<T> items, IComparer<T> comparer)
        {
            return CombineHashCodes(items.OrderBy(i => i, comparer).Select(i => i == null ? 0 : i.GetHashCode()).ToArray());
        }

        public static void SwapIfGreater(ref double a, ref double b)
        {
            if (a > b)
            {
                double t = a;
                a = b;
                b = t;
            }
        }

        /// <summary>
        /// A MapInfo colour is R * 65536 + G * 256 + B.
        /// </summary>
        public static int ToRGB(Color color)
        {
            return color.R * 65536 + color.G * 256 + color.B;
        }

        public static Color ToRGBColor(int rgb)
        {
            return Color.FromArgb((rgb >> 16) & 0xFF, (rgb >> 8) & 0xFF, rgb & 0xFF);
        }

        /// <summary>
        /// Drops the alpha channel and the colour name, so colours compare by their RGB value.
        /// </summary>
        public static Color ToRGBColor(Color color)
        {
            return Color.FromArgb(color.R, color.G, color.B);
        }

        /// <summary>
        /// Yields the items up to and including the first one that matches.
        /// </summary>
        public static IEnumerable<T> TakeUntil<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            foreach (T item in source)
            {
                yield return item;
                if (predicate(item))
                    yield break;
            }
        }

        /// <summary>
        /// Joins the parts that are neither null nor empty.
        /// </summary>
        public static string Join(string separator, params string[] parts)
        {
            return string.Join(separator, parts.Where(p => !string.IsNullOrEmpty(p)));
        }
    }
}
