using System;
using System.Collections.Generic;
using System.Linq;
using DaldaTix.Data;

namespace DaldaTix.OGC
{
    /// <summary>
    /// Implementation of the <see cref="GT_Curve"/> and <see cref="GT_GeometryCollection"/> classes where
    /// sections of the curve are specified as individual sequences of points.
    /// </summary>
    public class GT_MultiLineString<T> : GT_MultiCurve<T>
        where T : struct, IKPoint
    {
        public GT_MultiLineString() : this(new List<GT_LineString<T>>()) { }
        public GT_MultiLineString(IList<GT_LineString<T>> sections) : base(sections) { }

        public override string GeometryType
        {
            get { return "MultiLineString" + (((Is3D?"Z":"")+(IsMeasured?"M":"")) != "" ? " "+((Is3D?"Z":"")+(IsMeasured?"M":"")) : ""); }
        }

        /// <summary>
        /// True when no member is open, which makes an empty collection closed. Geometries is null
        /// if the stored sequence is not an IList of linestrings, and then this throws.
        /// </summary>
        public override bool IsClosed { get { return Geometries.FirstOrDefault(ls => !ls.IsClosed) == null; } }
   
        /// <summary>
        /// Gets the length of the feature.
        ///</summary>
        public override double Length { get { throw new NotImplementedException(); } }

        internal override void Accept(IGT_Visitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Gets the collection of curves comprising this MultiCurve.
        /// </summary>
        public IList<GT_LineString<T>> Geometries { get { return _geometries as IList<GT_LineString<T>>; } }
        
        public override string WKTTypeName
        {
            get { return "MultiLineString"+(((Is3D?"Z":"")+(IsMeasured?"M":"")) != "" ? " "+((Is3D?"Z":"")+(IsMeasured?"M":"")) : ""); }
        }

    }
}
