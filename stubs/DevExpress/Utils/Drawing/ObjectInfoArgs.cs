// Stand-in for DevExpress.Utils.Drawing.ObjectInfoArgs, DrawElementInfo, SortedShapeObjectInfoArgs and
// ObjectPainter: the parts that a grid column header is drawn from (the stand-in's header parts are
// its caption and, when the column is sorted, its sort arrow).
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.Utils.Drawing
{
    public class ObjectInfoArgs
    {
        public Rectangle Bounds { get; set; }
    }

    /// <summary>The sort arrow of a column header.</summary>
    public class SortedShapeObjectInfoArgs : ObjectInfoArgs
    {
    }

    public class DrawElementInfo
    {
        public DrawElementInfo(ObjectInfoArgs elementInfo) { ElementInfo = elementInfo; }
        public ObjectInfoArgs ElementInfo { get; }
    }

    /// <summary>A header's info: the parts drawn inside it.</summary>
    public class HeaderObjectInfoArgs : ObjectInfoArgs
    {
        public List<DrawElementInfo> InnerElements { get; } = new List<DrawElementInfo>();
    }

    public class ObjectPainter
    {
        /// <summary>Lays the inner parts out again in the bounds (the stand-in's parts need no layout).</summary>
        public virtual void CalcObjectBounds(ObjectInfoArgs e) { }
    }
}
