// Stands in for the user32 window calls with which the MiTab plug-in docks the MapBasic window
// (GetClassName, SetParent, MoveWindow), answered over the host's windows.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace MapInfoHost
{
    internal static partial class Bridge
    {
        /// <summary>Document windows by their first handle: under Mono a form gets a new handle when it moves to
        /// another parent, while a Windows handle stays the window's for its life.</summary>
        internal static readonly Dictionary<IntPtr, Control> Windows = new Dictionary<IntPtr, Control>();

        static Control FromHandle(IntPtr hWnd)
        {
            Control c;
            return hWnd == IntPtr.Zero ? null : Windows.TryGetValue(hWnd, out c) ? c : Control.FromHandle(hWnd);
        }

        static IntPtr DocWin(Op op, Control c, IntPtr a, IntPtr output)
        {
            switch (op)
            {
                case Op.ClassName:
                    // MapInfo's window class of its MapBasic window; any other window gives its .NET class.
                    byte[] name = Encoding.ASCII.GetBytes((c?.Tag as MbWindow)?.Type == MbModel.WinMapBasic ? "xvt320mdidoc133" : c?.GetType().Name ?? "");
                    int n = Math.Min(name.Length, (int)a - 1);
                    Marshal.Copy(name, 0, output, n);
                    Marshal.WriteByte(output, n, 0);
                    return (IntPtr)n;
                case Op.Parent:
                    IntPtr old = c?.Parent?.Handle ?? IntPtr.Zero;
                    if (c != null)
                        c.Parent = FromHandle(a);
                    return old;
                default:
                    if (c == null)
                        return IntPtr.Zero;
                    int[] r = new int[4];
                    Marshal.Copy(output, r, 0, 4);
                    c.SetBounds(r[0], r[1], r[2], r[3]);
                    return (IntPtr)1;
            }
        }
    }
}
