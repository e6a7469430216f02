/*
 * Represents a linestring as a KPointList of T held by reference, deriving its endpoints, closure
 * and a cached bounding box from those points. Point access is 1-based, and callers that edit
 * Points must call SetDirty so the envelope is recomputed.
 */
using System;
using System.Linq;
using DaldaTix.Data;

namespace DaldaTix.OGC
{
    /// <summary>
    /// Implementation of the <see cref="GT_Curve"/> class providing a linestring specified as a sequence of points.
    /// </summary>
    public class GT_LineString<T> : GT_Curve<T>
        where T : struct, IKPoint
    {
        KPointList<T> _pts;

        public GT_LineString() : this(new KPointList<T>()) { }
        /// <summary>
        /// The list is stored, not copied.
        /// </summary>
        public GT_LineString(KPointList<T> pts)
        {
            _pts = pts;
        }

        public override string GeometryType
        {
            get { return "LineString" + (((Is3D?"Z":"")+(IsMeasured?"M":"")) != "" ? " "+((Is3D?"Z":"")+(IsMeasured?"M":"")) : ""); }
        }

        public override bool IsEmpty { get { return _pts.Count == 0; } }

        /// <exception cref="System.NotImplementedException">
        /// The length is not implemented.
        /// </exception>
        public override double Length { get { throw new NotImplementedException(); } }
   
        /// <summary>
        /// Start, end and closure read _pts[0] and the last index, so they assume at least one
        /// point.
        /// </summary>
        public override GT_Point<T> StartPoint { get { return new GT_Point<T>(_pts[0]); } }
   
        public override GT_Point<T> EndPoint { get { return new GT_Point<T>(_pts[_pts.Count - 1]); } }

        /// <summary>
        /// Closure compares the first and last points with T's Equals.
        /// </summary>
        public override bool IsClosed { get { return _pts[0].Equals(_pts[_pts.Count - 1]); } }

        /// <exception cref="System.NotImplementedException">
        /// The ring test is not implemented.
        /// </exception>
        public override bool IsRing { get { throw new NotImplementedException(); } }

        public int NumPoints { get { return _pts.Count; } }
   
        /// <summary>
        /// n is 1-based: PointN(1) wraps _pts[0].
        /// </summary>
        public GT_Point<T> PointN(int n)
        {
            return new GT_Point<T>(_pts[n-1]);
        }

        internal override void Accept(IGT_Visitor visitor)
        {
            visitor.Visit(this);
        }

        public KPointList<T> Points { get { return _pts; } }

        /// <summary>
        /// Grouping on a constant key puts every point in one group so one Select yields all four
        /// extremes; points (1,5) and (3,2) give minX 1, minY 2, maxX 3, maxY 5. First throws on an
        /// empty list.
        /// </summary>
        protected override GT_Geometry<T>.EnvelopeData GetEnvelopeData()
        {
            return _pts.GroupBy(i => 1)
                       .Select(g => new GT_Geometry<T>.EnvelopeData(g.Min(i => i.X), 
                                                                    g.Min(i => i.Y),
                                                                    g.Max(i => i.X),
                                                                    g.Max(i => i.Y)))
                       .First();
        }

        public override string WKTTypeName
        {
            get { return "LineString" + (((Is3D?"Z":"")+(IsMeasured?"M":"")) != "" ? " "+((Is3D?"Z":"")+(IsMeasured?"M":"")) : ""); }
        }
    }
}
