/*
 * Declares a double-dispatch visitor over the GT geometry types, each generic in its point type.
 * Every overload is itself a generic method constrained to a struct implementing IKPoint, so one
 * visitor instance can handle geometries built from any point type. Primitive and aggregate
 * geometry kinds are declared as two groups.
 */
using System;
using DaldaTix.Data;

namespace DaldaTix.OGC
{
    /// <summary>
    /// Interface for Double Dispatch algorithm over IKPoint type
    /// </summary>
    internal interface IGT_Visitor
    {
        // Primitive Geometry Types (GT)
        void Visit<T>(GT_Point<T> obj) where T:struct, IKPoint;
        /// <summary>
        /// T is inferred from the argument, so the concrete point type is fixed at compile time for
        /// each call.
        /// </summary>
        void Visit<T>(GT_LineString<T> obj) where T : struct, IKPoint;
        void Visit<T>(GT_Line<T> obj) where T : struct, IKPoint;
        void Visit<T>(GT_LinearRing<T> obj) where T : struct, IKPoint;
        void Visit<T>(GT_Polygon<T> obj) where T : struct, IKPoint;
        void Visit<T>(GT_Triangle<T> obj) where T : struct, IKPoint;
        void Visit<T>(GT_PolyhedralSurface<T> obj) where T : struct, IKPoint;
        void Visit<T>(GT_Tin<T> obj) where T : struct, IKPoint;

        // Aggregate Geometry Types (GT)
        void Visit<T>(GT_MultiPoint<T> obj) where T : struct, IKPoint;
        /// <summary>
        /// Aggregate overloads receive the whole collection; any descent into its members happens
        /// in the implementing visitor.
        /// </summary>
        void Visit<T>(GT_MultiLineString<T> obj) where T : struct, IKPoint;
        void Visit<T>(GT_MultiPolygon<T> obj) where T : struct, IKPoint;
        void Visit<T>(GT_GeometryCollection<T> obj) where T : struct, IKPoint;

    } // interface IGT_Visitor
}
