using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace MiInfoEx
{
    /// <summary>
    /// Numbers the TabIndex of a container's controls, and of the controls inside them, by where
    /// they stand: across first goes row by row from left to right. Controls whose tops lie within
    /// a few pixels count as one row.
    /// </summary>
    internal class TabOrderHelper
    {
        internal enum TabScheme { AcrossFirst }

        private const int Tolerance = 5;
        private readonly Control container;

        internal TabOrderHelper(Control container)
        {
            this.container = container;
        }

        internal void SetTabOrder(TabScheme scheme)
        {
            SetTabOrder(container, scheme);
        }

        private static void SetTabOrder(Control parent, TabScheme scheme)
        {
            List<Control> controls = parent.Controls.Cast<Control>().ToList();
            IOrderedEnumerable<Control> ordered = controls.OrderBy(c => c.Top / Tolerance).ThenBy(c => c.Left);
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
