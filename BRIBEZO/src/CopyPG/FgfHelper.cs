/*
 * Converts a geometry in FDO's FGF binary layout into little-endian WKB and, on request, into EWKB
 * carrying an SRID. The constructor does the whole conversion at once. The reader and writer are
 * kept in fields so the recursive writeGeometry can share them. The dimensionality of the first
 * Point, LineString or Polygon is fixed by InitDim, and every later part must match it. Any
 * failure leaves length at zero, which makes WKB and GetEWKB return null.
 */
using System;
using System.IO;
using System.Linq;

namespace CopyPG
{
    class FgfHelper
    {
        /// <summary>
        /// Values up to MultiGeometry equal the WKB base type codes and are written straight into
        /// the output. The curve types and None have no case in writeGeometry, so they make
        /// conversion fail.
        /// </summary>
        public enum FdoGeometryType
        {
            None = 0,
            Point,
            LineString,
            Polygon,
            MultiPoint,
            MultiLineString,
            MultiPolygon,
            MultiGeometry,
            CurveString = 10,
            CurvePolygon,
            MultiCurveString,
            MultiCurvePolygon,
        }

        /// <summary>
        /// Bit flags: Z and M combine to 3, which InitDim accepts as the ZM case.
        /// </summary>
        enum FdoDimensionality
        {
            XY = 0,
            Z = 1,
            M = 2,
        }

        /// <summary>
        /// High bits OR-ed into the EWKB type word in place of the 1000-based offsets used in the
        /// plain WKB.
        /// </summary>
        internal class EwkbFlags
        {
            internal const uint HasSrid = 0x20000000;
            internal const uint HasZ = 0x80000000;
            internal const uint HasM = 0x40000000;
        }
        byte[] fgf = null;
        byte[] wkb = null;
        /// <summary>
        /// Number of bytes of wkb actually filled; zero means conversion failed.
        /// </summary>
        int length;
        public byte[] WKB
        {
            get
            {
                // Copies only the used part of the oversized buffer, on first access, and caches
                // it.
                if (_wkb == null)
                {
                    if (length == 0)
                        return null;
                    _wkb = new byte[length];
                    Array.Copy(wkb, _wkb, length);
                }
                return _wkb;
            }
        }
        /// <summary>
        /// Caches the first EWKB built, so later calls return it whatever srid they pass. Without
        /// an srid the plain WKB is returned.
        /// </summary>
        public byte[] GetEWKB(int? srid)
        {
            if (_ewkb == null)
            {
                if (length == 0)
                    return null;
                int pos = 0;
                if (srid != null)
                {
                    _ewkb = new byte[length + 4];
                    _ewkb[0] = wkb[0];
                    pos += 1;
                    // The base _geom_type is used without the 1000-based offset. Example: a Z
                    // LineString with an SRID gives HasSrid | HasZ | 2 = 0xA0000002.
                    uint ewkbType = EwkbFlags.HasSrid
                        | ((dim & (int)FdoDimensionality.Z) != 0 ? EwkbFlags.HasZ : 0u)
                        | ((dim & (int)FdoDimensionality.M) != 0 ? EwkbFlags.HasM : 0u)
                        | (uint)_geom_type;
                    BitConverter.GetBytes(ewkbType).CopyTo(_ewkb, pos);
                    pos += 4;
                    BitConverter.GetBytes(srid.Value).CopyTo(_ewkb, pos);
                    pos += 4;
                    // Skips the source's byte-order byte and type word. The rest, including any
                    // nested sub-geometry headers, is copied unchanged after the inserted SRID.
                    Array.Copy(wkb, 5, _ewkb, pos, length - 5);
                }
                else
                    _ewkb = WKB;
            }
            return _ewkb;
        }

        MemoryStream ms_r;
        MemoryStream ms_w;
        BinaryReader src;
        BinaryWriter dst;
        /// <summary>
        /// Set by InitDim: dim_gt is the type-code offset and dim_sz the bytes per coordinate.
        /// </summary>
        bool dim_init;
        int dim;
        int dim_gt;
        int dim_sz;
        FdoGeometryType _geom_type;
        public FgfHelper(byte[] fgf)
        {
            this.fgf = fgf;
            // A MemoryStream over a fixed array cannot grow, so the output must fit in twice the
            // FGF length or writing throws.
            wkb =  new byte[fgf.Length*2];
            using (ms_r = new MemoryStream(fgf))
            using (ms_w = new MemoryStream(wkb))
            using (src = new BinaryReader(ms_r))
            using (dst = new BinaryWriter(ms_w))
            {
                _geom_type = (FdoGeometryType) src.ReadInt32();
                // Returning here skips setting length, leaving it zero.
                if (!writeGeometry(_geom_type))
                    return;
                length = (int)ms_w.Position;
            }
        }
        byte[] _wkb;
        byte[] _ewkb;

        /// <summary>
        /// Returns false on an unsupported type, a dimensionality mismatch or too few points.
        /// </summary>
        private bool writeGeometry(FdoGeometryType geom_type)
        {
            dst.Write((byte)1);
            int ptrGT = -1;
            // Before the dimensionality is known the type is written with a zero offset, and its
            // position is kept so it can be patched at the end.
            if (!dim_init)
                ptrGT = (int)ms_w.Position;
            dst.Write((int)geom_type+dim_gt);
            switch (geom_type)
            {
                case FdoGeometryType.MultiPoint:
                case FdoGeometryType.MultiLineString:
                case FdoGeometryType.MultiPolygon:
                case FdoGeometryType.MultiGeometry:
                    int count = src.ReadInt32();
                    dst.Write(count);
                    for (int i = 0; i < count; i++)
                    {
                        FdoGeometryType g = (FdoGeometryType)src.ReadInt32();
                        if (!writeGeometry(g))
                            return false;
                    }
                    break;
                case FdoGeometryType.Polygon:
                    int d = src.ReadInt32();
                    if (!dim_init)
                    {
                        if (!InitDim(d))
                            return false;
                    }
                    else if (this.dim != d)
                        return false;
                    int rn = src.ReadInt32();
                    dst.Write(rn);
                    for (int rr = 0; rr < rn; rr++)
                    {
                        int n = src.ReadInt32();
                        if (n < 3)
                            return false;
                        dst.Write(n);
                        int s = n * dim_sz;
                        // Coordinates are copied byte for byte from the FGF array at the reader's
                        // position, then the reader is moved past them.
                        dst.Write(fgf, (int)ms_r.Position, s);
                        ms_r.Seek(s, SeekOrigin.Current);
                        // w is where this ring's coordinates start and x is where its last point
                        // starts.
                        int w = (int)ms_w.Position - s;
                        int x = (int)(ms_w.Position - dim_sz);

                        // An unclosed ring gets its first point appended, and the count written
                        // four bytes before w is patched. Example: an open XY ring of 3 points
                        // becomes 4 points, or 64 bytes.
                        if (!wkb.Skip(w).Take(dim_sz).SequenceEqual(wkb.Skip(x).Take(dim_sz)))
                        {
                            n++;
                            BitConverter.GetBytes(n).CopyTo(wkb, w - 4);
                            dst.Write(wkb, w, dim_sz);
                        }
                        // A ring needs at least 4 points after closing, so a closed 3-point ring
                        // fails here.
                        if (n < 4)
                            return false;
                    }
                    break;
                case FdoGeometryType.Point:
                case FdoGeometryType.LineString:
                    int dim = src.ReadInt32();
                    if (!dim_init)
                    {
                        if (!InitDim(dim))
                            return false;
                    }
                    else if (this.dim != dim)
                        return false;

                    // A Point has one coordinate, and no count is read or written for it.
                    int n1 = 1;
                    if (geom_type == FdoGeometryType.LineString)
                    {
                        n1 = src.ReadInt32();
                        if (n1 < 2)
                            return false;
                        dst.Write(n1);
                    }
                    int sz = n1 * dim_sz;
                    dst.Write(fgf, (int)ms_r.Position, sz);
                    ms_r.Seek(sz, SeekOrigin.Current);
                    break;
                default:
                    return false;
            }
            // Patches type codes written before InitDim ran. Example: a Z MultiPoint first written
            // as 4 becomes 1004. Parts written after InitDim already include dim_gt.
            if (ptrGT > 0 && dim_gt!=0)
                BitConverter.GetBytes((int)geom_type+dim_gt).CopyTo(wkb, ptrGT);
            return true;
        }

        /// <summary>
        /// Maps FGF dimensionality to the type-code offset and to the size in 8-byte doubles: XY is
        /// 16, Z or M is 24 and ZM is 32. Any other value fails.
        /// </summary>
        private bool InitDim(int dim)
        {
            switch (dim)
            {
                case (int)FdoDimensionality.XY:
                    dim_gt = 0;
                    dim_sz = 16;
                    break;
                case (int)FdoDimensionality.Z:
                    dim_gt = 1000;
                    dim_sz = 24;
                    break;
                case (int)FdoDimensionality.M:
                    dim_gt = 2000;
                    dim_sz = 24;
                    break;
                case (int)FdoDimensionality.Z + (int)FdoDimensionality.M:
                    dim_gt = 3000;
                    dim_sz = 32;
                    break;
                default:
                    return false;
            }
            this.dim = dim;
            this.dim_init = true;
            return true;
        }
    }
}
