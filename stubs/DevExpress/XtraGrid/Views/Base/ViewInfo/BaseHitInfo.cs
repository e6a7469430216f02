// Stand-in for DevExpress.XtraGrid.Views.Base.ViewInfo.BaseHitInfo: the point a hit test was made at.
using System.Drawing;

namespace DevExpress.XtraGrid.Views.Base.ViewInfo
{
    public class BaseHitInfo
    {
        public Point HitPoint { get; internal set; }
    }
}
