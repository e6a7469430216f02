using System;
using DaldaTix.Data;

namespace DaldaTix.OGC
{
    /// <summary>
    /// Base class for all types of curve.
    /// </summary>
    public abstract class GT_Curve<T> : GT_Geometry<T>
        where T : struct, IKPoint
    {
        /// <summary>
        /// Every curve is one-dimensional, whatever its coordinate dimension.
        /// </summary>
        public override GeomDims Dimension { get { return GeomDims.Line; } }

        /// <summary>
        /// Gets the length of the linestring, which is equal to the sum of the lengths of the curve elements.
        ///</summary>
        /// <exception cref="InvalidOperationException">
        ///Only Curves and MultiCurves have a length.
        /// </exception>
        public abstract double Length { get; }

        /// <summary>
        /// Gets the start point of the linestring, which is also the start point of the first element.
        /// </summary>
        /// <returns>
        /// The start point of the linestring.
        /// </returns>
        public abstract GT_Point<T> StartPoint { get; }

        /// <summary>
        /// Gets the end point of the linestring, which is also the end point of the last element.
        /// </summary>
         /// <returns>
        /// The end point of the linestring.
        /// </returns>
        public abstract GT_Point<T> EndPoint { get; }

        /// <summary>
        /// Gets a value determining whether the curve is closed, i.e., if the StartPoint and EndPoint are the same.
        /// </summary>
        public abstract bool IsClosed { get; }

        /// <summary>
        /// Gets a value determining whether the curve is a simple closed linestring.
        /// </summary>
        public abstract bool IsRing { get; }
    }
}
