/*
 * Holds a sequence of child geometries and derives collection-level values from it on demand: the
 * highest child dimension, a type name with Z/M suffixes, emptiness and counts, and a bounding
 * envelope. Every property re-enumerates the stored sequence, so a lazy sequence given to the
 * protected constructor is evaluated again on each access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DaldaTix.Data;

namespace DaldaTix.OGC
{
    /// <summary>
    /// Implementation of a homogeneous or heterogeneous collection of geometric objects.
    /// </summary>
    public class GT_GeometryCollection<T> : GT_Geometry<T>
        where T : struct, IKPoint
    {
        protected IEnumerable<GT_Geometry<T>> _geometries;

        public GT_GeometryCollection() : this(new List<GT_Geometry<T>>()) { }
        public GT_GeometryCollection(IList<GT_Geometry<T>> geometries) : this((IEnumerable<GT_Geometry<T>>)geometries) { }
        protected GT_GeometryCollection(IEnumerable<GT_Geometry<T>> geometries)
        {
            // The sequence reference is stored as given and is not copied.
            _geometries = geometries;
        }

        public override GeomDims Dimension
        {
            // Scanning stops once a surface is found, because nothing ranks higher. An empty
            // collection gives Point, the lowest dimension.
            get { return _geometries.TakeUntil(g => g.Dimension == GeomDims.Surface).Select(g => g.Dimension).DefaultIfEmpty(GeomDims.Point).Max(); }
        }

        public override string GeometryType
        {
            // The suffix is "Z", "M" or "ZM" after a space, so a 3D unmeasured collection gives
            // "GeometryCollection Z".
            get { return "GeometryCollection" + (((Is3D?"Z":"")+(IsMeasured?"M":"")) != "" ? " "+((Is3D?"Z":"")+(IsMeasured?"M":"")) : ""); }
        }

        public override bool IsEmpty { get { return _geometries.Count() == 0; } }

        public virtual int NumGeometries { get { return _geometries.Count(); } }

        public virtual GT_Geometry<T> GeometryN(int n)
        {
            // n is 1-based: GeometryN(1) returns the first child.
            return _geometries.ElementAt(n - 1);
        }

        /// <summary>
        /// Gets the list of geometries contained in this collection.
        /// </summary>
        public IEnumerable<GT_Geometry<T>> Geometries { get { return _geometries; } }

        internal override void Accept(IGT_Visitor visitor)
        {
            visitor.Visit(this);
        }

        protected override GT_Geometry<T>.EnvelopeData GetEnvelopeData()
        {
            // Grouping on a constant key puts every ring in one group, so the box takes the
            // smallest X and Y of each ring's first point and the largest of its third. If every
            // child is empty, no group exists and First throws.
            return _geometries.Where(g => !g.IsEmpty)
                              .Select(g => g.Envelope.ExterorRing)
                              .GroupBy(i => 1)
                              .Select(g => new GT_Geometry<T>.EnvelopeData(
                                  g.Min(i => i.PointN(1).X),
                                  g.Min(i => i.PointN(1).Y),
                                  g.Max(i => i.PointN(3).X),
                                  g.Max(i => i.PointN(3).Y)))
                              .First();
        }

        public override string WKTTypeName
        {
            get { return "GeometryCollection"+(((Is3D?"Z":"")+(IsMeasured?"M":"")) != "" ? " "+((Is3D?"Z":"")+(IsMeasured?"M":"")) : ""); }
        }
    }
}
