using System;
using System.Collections.Generic;
using DaldaTix.Data;

namespace DaldaTix.OGC
{
    /// <summary>
    /// Base class for all types of MultiCurve.
    /// </summary>
    public abstract class GT_MultiCurve<T> : GT_GeometryCollection<T>
        where T : struct, IKPoint
    {
        /// <summary>
        /// Private, so every subclass has to supply its curves through the protected constructor.
        /// </summary>
        private GT_MultiCurve() { }
        protected GT_MultiCurve(IEnumerable<GT_Curve<T>> curves)
            : base((IEnumerable<GT_Geometry<T>>)curves)
        { }

        /// <summary>
        /// Fixed at Line, so the base class does not scan the members.
        /// </summary>
        public override GeomDims Dimension { get { return GeomDims.Line; } }

        /// <summary>
        /// Gets a value determining whether the multicurve is closed.
        /// A MultiCurve is closed if all of its elements are closed.
        /// </summary>
        public abstract bool IsClosed { get; }

        /// <summary>
        /// Gets the length of the multicurve, which is equal to the sum of the lengths of the element curves.
       ///</summary>
       /// <exception cref="InvalidOperationException">
       ///Only Curves and MultiCurves have a length.
       /// </exception>
        public abstract double Length { get; }
    }
}
