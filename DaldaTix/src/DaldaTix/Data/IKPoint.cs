using System;

namespace DaldaTix.Data
{
    /// <summary>
    /// 
    /// Defines the interface for a point (vertex) in a 2d, 2d+height, 2d+measure, or 3d
    /// coordinate system.
    /// 
    /// </summary>
    public interface IKPoint : IEquatable<IKPoint>, IComparable<IKPoint>
    {

        /// <summary>
        /// 
        /// Applies visit operation for this geometry.
        /// 
        /// Implements Double Dispatch.
        /// 
        /// </summary>
        /// <param name="visitor"></param>
        void Accept(IKPointVisitor visitor);

        double X { get; }
        double Y { get; }
        /// <summary>
        /// Z and M are nullable so one interface serves 2d, height, measure and 3d points; null
        /// means that ordinate is absent.
        /// </summary>
        double? Z { get; }
        double? M { get; }

    }

}
