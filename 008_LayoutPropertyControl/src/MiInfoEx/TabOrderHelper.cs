using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace MiInfoEx
{
    /// <summary>
    /// Numbers the TabIndex of a container's controls, and of the controls inside them, by where
    /// they stand: across first goes row by row from left to right, down first goes column by
    /// column from top to bottom. Controls whose tops (lefts) lie within a few pixels count as one
    /// row (column).
    /// </summary>
    internal class TabOrderHelper
    {
        internal enum TabScheme { None, AcrossFirst, DownFirst }

        private const int Tolerance = 5;
        private readonly Control container;

        internal TabOrderHelper(Control container)
        {
            this.container = container;
        }

        internal void SetTabOrder(TabScheme scheme)
        {
            if (scheme == TabScheme.None) return;
            SetTabOrder(container, scheme);
        }

        private static void SetTabOrder(Control parent, TabScheme scheme)
        {
            List<Control> controls = parent.Controls.Cast<Control>().ToList();
            IOrderedEnumerable<Control> ordered = scheme == TabScheme.AcrossFirst
                ? controls.OrderBy(c => c.Top / Tolerance).ThenBy(c => c.Left)
                : controls.OrderBy(c => c.Left / Tolerance).ThenBy(c => c.Top);
            int index = 0;
            foreach (Control c in ordered)
            {
                c.TabIndex = index++;
                if (c.Controls.Count > 0)
                    SetTabOrder(c, scheme);
            }
        }
    }
}
