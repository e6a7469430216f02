// Stands in for what MapInfo's document windows show, over the host's model: a browser lists a table's rows
// (a click selects the row), a map draws the point of each object of its tables (a click with a tool gives the
// engine the map coordinates), and the MapBasic window runs the statements typed into its input line.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using RalveVio;

namespace MapInfoHost
{
    /// <summary>A browser window: the table's columns and rows; a click on a row selects it, as in MapInfo.</summary>
    internal class BrowserView : DataGridView
    {
        readonly MbModel model;
        readonly MbTable table;
        // The rows change under the browser (Update): it is drawn again from them each second.
        readonly Timer refresh = new Timer { Interval = 1000 };

        public BrowserView(MbModel model, MbTable table)
        {
            this.model = model;
            this.table = table;
            Dock = DockStyle.Fill;
            VirtualMode = true;
            ReadOnly = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            foreach (MbColumn c in table.Columns)
                Columns.Add(c.Name, c.Name);
            RowCount = table.Rows.Count;
            // The rows selected in the model are marked, not the grid's own current row.
            DefaultCellStyle.SelectionBackColor = DefaultCellStyle.BackColor;
            DefaultCellStyle.SelectionForeColor = DefaultCellStyle.ForeColor;
            model.SelectionChanged += Redraw;
            refresh.Tick += (s, e) =>
            {
                if (RowCount != table.Rows.Count)
                    RowCount = table.Rows.Count;
                Invalidate();
            };
            refresh.Start();
        }

        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            base.OnCellValueNeeded(e);
            object v = table.Rows[e.RowIndex][e.ColumnIndex];
            string type = table.Columns[e.ColumnIndex].Type;
            e.Value = v is DateTime ? ((DateTime)v).ToString(type == "Date" ? "d" : type == "Time" ? "T" : "G")
                : v is bool ? ((bool)v ? "T" : "F") : Convert.ToString(v);
        }

        protected override void OnCellMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnCellMouseClick(e);
            if (e.RowIndex < 0)
                return;
            model.ClearSelection();
            model.Select(table.Name, new[] { e.RowIndex + 1 }, true);
        }

        void Redraw(int selType, int count, int row, string tableName) { Invalidate(); }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            if (e.RowIndex >= 0 && string.Equals(model.SelectionTable, table.Name, StringComparison.OrdinalIgnoreCase) && model.Selection.Contains(e.RowIndex + 1))
                e.CellStyle.BackColor = e.CellStyle.SelectionBackColor = SystemColors.Highlight;
            if (e.RowIndex >= 0 && e.CellStyle.BackColor == SystemColors.Highlight)
                e.CellStyle.ForeColor = e.CellStyle.SelectionForeColor = SystemColors.HighlightText;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                model.SelectionChanged -= Redraw;
                refresh.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>A map window: the point of each object of its tables, fitted into the window (selected ones red).</summary>
    internal class MapView : Control
    {
        const int Edge = 20;
        readonly FrmHost host;
        readonly MbWindow win;
        RectangleF extent;
        float scale;
        // The drawing's offset from the window's bottom left corner: the points are centred.
        PointF offset;

        public MapView(FrmHost host, MbWindow win)
        {
            this.host = host;
            this.win = win;
            Dock = DockStyle.Fill;
            BackColor = Color.White;
            DoubleBuffered = true;
            host.Model.SelectionChanged += Redraw;
        }

        void Redraw(int selType, int count, int row, string table) { Invalidate(); }

        IEnumerable<KeyValuePair<string, KeyValuePair<int, PointF>>> Points()
        {
            foreach (string t in win.Tables)
            {
                Dictionary<int, PointF> points;
                if (host.Model.ObjectPoints.TryGetValue(t, out points))
                    foreach (var p in points)
                        yield return new KeyValuePair<string, KeyValuePair<int, PointF>>(t, p);
            }
        }

        /// <summary>The points' bounds and the scale that fits them into the window.</summary>
        void Fit()
        {
            PointF[] pts = Points().Select(p => p.Value.Value).ToArray();
            if (pts.Length == 0)
            {
                extent = new RectangleF(0, 0, 1, 1);
                scale = 1;
                offset = PointF.Empty;
                return;
            }
            float x = pts.Min(p => p.X), y = pts.Min(p => p.Y);
            extent = new RectangleF(x, y, Math.Max(pts.Max(p => p.X) - x, 1e-6f), Math.Max(pts.Max(p => p.Y) - y, 1e-6f));
            scale = Math.Max(1e-6f, Math.Min((Width - 2 * Edge) / extent.Width, (Height - 2 * Edge) / extent.Height));
            offset = new PointF((Width - extent.Width * scale) / 2, (Height - extent.Height * scale) / 2);
        }

        PointF ToScreen(PointF p)
        {
            return new PointF(offset.X + (p.X - extent.X) * scale, Height - offset.Y - (p.Y - extent.Y) * scale);
        }

        PointF ToMap(Point p)
        {
            return new PointF(extent.X + (p.X - offset.X) / scale, extent.Y + (Height - offset.Y - p.Y) / scale);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Fit();
            foreach (var p in Points())
            {
                PointF s = ToScreen(p.Value.Value);
                bool selected = string.Equals(host.Model.SelectionTable, p.Key, StringComparison.OrdinalIgnoreCase) && host.Model.Selection.Contains(p.Value.Key);
                e.Graphics.FillEllipse(selected ? Brushes.Red : Brushes.Blue, s.X - 4, s.Y - 4, 8, 8);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Parent.BringToFront();
            host.Model.SetFrontWindow(win.Id);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Cursor = host.ToolPushed ? Cursors.Cross : Cursors.Default;
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (!host.ToolPushed)
                return;
            Fit();
            PointF p = ToMap(e.Location);
            NetClass.OnToolButtonEvent(win.Id, p.X, p.Y);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                host.Model.SelectionChanged -= Redraw;
            base.Dispose(disposing);
        }
    }

    /// <summary>The MapBasic window: what was typed and printed above, the input line below. Enter runs the line:
    /// a statement through the model, or the bridge's function doCommand("command", "p1"[, "p2", "p3"]), whose
    /// result (NetClass.DoCommand) is printed.</summary>
    internal class MapBasicView : Panel
    {
        const string Str = @"""((?:[^""]|"""")*)""";
        readonly FrmHost host;
        readonly TextBox output = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };
        readonly TextBox input = new TextBox { Dock = DockStyle.Bottom };

        public MapBasicView(FrmHost host)
        {
            this.host = host;
            Dock = DockStyle.Fill;
            Controls.Add(output);
            Controls.Add(input);
            input.KeyDown += (s, e) =>
            {
                if (e.KeyCode != Keys.Enter)
                    return;
                e.SuppressKeyPress = true;
                Run(input.Text);
            };
        }

        internal void Run(string text)
        {
            if (text.Trim().Length == 0)
                return;
            output.AppendText(text + Environment.NewLine);
            input.Clear();
            Match m = Regex.Match(text, @"^\s*(?:Print\s+)?doCommand\s*\(\s*(" + Str + @"(?:\s*,\s*" + Str + @")*)\s*\)\s*$", RegexOptions.IgnoreCase);
            if (!m.Success)
            {
                host.Run(text);
                return;
            }
            string[] p = Regex.Matches(m.Groups[1].Value, Str).Cast<Match>().Select(x => x.Groups[1].Value.Replace("\"\"", "\"")).ToArray();
            string res;
            switch (p.Length)
            {
                case 2: res = NetClass.DoCommand(p[0], p[1]); break;
                case 3: res = NetClass.DoCommand(p[0], p[1], p[2]); break;
                case 4: res = NetClass.DoCommand(p[0], p[1], p[2], p[3]); break;
                default:
                    MessageBox.Show(host, "doCommand takes 2, 3 or 4 strings.", host.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
            }
            output.AppendText(res + Environment.NewLine);
        }
    }
}
