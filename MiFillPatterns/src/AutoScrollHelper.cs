/*
 * Scrolls a GridView one row when the mouse is within ScrollMargin pixels of the grid's top or
 * bottom edge.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;

namespace MiProfiles
{
    /// <summary>
    /// Прокрутка таблицы при перетаскивании строки к её верхнему или нижнему краю.
    /// </summary>
    internal class AutoScrollHelper
    {
        private const int ScrollMargin = 20;
        private readonly GridView view;

        public AutoScrollHelper(GridView view)
        {
            this.view = view;
        }

        public void ScrollIfNeeded()
        {
            var grid = view.GridControl;
            if (grid == null) return;
            Point pt = grid.PointToClient(Control.MousePosition);
            // Each call moves at most one row, so it has to be called repeatedly while dragging.
            // Scrolling up stops at row 0.
            if (pt.Y < ScrollMargin && view.TopRowIndex > 0)
                view.TopRowIndex--;
            else if (pt.Y > grid.ClientSize.Height - ScrollMargin)
                view.TopRowIndex++;
        }
    }
}
