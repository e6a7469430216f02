// Stands in for the managed half of the native bridge (SmartPanels.dll) of MapInfo Pro 32-bit: the native
// stand-in (native/mihost.c) hands every evalCommandEx and window call to the callbacks registered here,
// which answer them over the host's model and windows and lay the result out as the engine reads it
// (RalveVio.MIExt.ResTypes).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using RalveVio;

namespace MapInfoHost
{
    internal static partial class Bridge
    {
        delegate IntPtr EvalFn(int id, IntPtr cmdType, IntPtr cmd, int cmdSize, ref int resType, ref int resArraySize);
        delegate IntPtr WinFn(int op, IntPtr hWnd, IntPtr a, IntPtr b, IntPtr output);

        [DllImport("SmartPanels.dll")]
        static extern IntPtr MiHostRegister(EvalFn eval, WinFn win);

        // Op codes of the window calls, in the order of native/mihost.c.
        enum Op { SetRedraw = 1, SetFront, GetFront, GetFrontType, GetType, MdiMaximized, ToolButton, Cursor,
            SelectorButton, Focus, Message, Rect, Visible, ClassName, Parent, Move }

        const int WM_CLOSE = 0x0010, WM_COPY = 0x0301, WM_PASTE = 0x0302;

        static EvalFn evalFn;
        static WinFn winFn;
        static FrmHost host;
        // Results stay valid until the next outermost call, as with the real bridge.
        static readonly List<Action> release = new List<Action>();
        static int depth;

        /// <summary>The bridge module (hModule for NetClass.CreateForm): the engine finds the plug-ins beside it.</summary>
        internal static IntPtr Module { get; private set; }

        internal static void Register(FrmHost frm)
        {
            host = frm;
            if (evalFn == null)
            {
                evalFn = Eval;
                winFn = Win;
            }
            Module = MiHostRegister(evalFn, winFn);
        }

        static IntPtr Eval(int id, IntPtr cmdTypePtr, IntPtr cmdPtr, int cmdSize, ref int resType, ref int resArraySize)
        {
            if (depth == 0)
            {
                foreach (Action a in release) a();
                release.Clear();
            }
            ++depth;
            try
            {
                string cmdType = Marshal.PtrToStringAnsi(cmdTypePtr);
                string[] prms = new string[cmdSize];
                for (int i = 0; i < cmdSize; ++i)
                    prms[i] = Marshal.PtrToStringAnsi(Marshal.ReadIntPtr(cmdPtr, i * IntPtr.Size));
                object res;
                try { res = host.Model.Eval(cmdType, prms); }
                catch (MbError ex)
                {
                    resType = -1;
                    return Struct(new DataStringInt { sVal = ex.Message, iVal = ex.Code });
                }
                return Result(res, ref resType, ref resArraySize);
            }
            finally { --depth; }
        }

        static IntPtr Result(object res, ref int resType, ref int size)
        {
            IntPtr p;
            switch (res)
            {
                case null: resType = 0; return IntPtr.Zero;
                case int i: resType = 1; p = Alloc(4); Marshal.WriteInt32(p, i); return p;
                case double d: resType = 2; p = Alloc(8); Marshal.Copy(new[] { d }, 0, p, 1); return p;
                case string s:
                    resType = 3; p = Marshal.StringToHGlobalAnsi(s);
                    release.Add(() => Marshal.FreeHGlobal(p)); return p;
                case short h: resType = 4; p = Alloc(2); Marshal.WriteInt16(p, h); return p;
                case bool b: resType = 5; p = Alloc(2); Marshal.WriteInt16(p, (short)(b ? 1 : 0)); return p;
                case DataIntInt _: resType = 10; return Struct(res);
                case DataPoint _: resType = 11; return Struct(res);
                case DataStringString _: resType = 12; return Struct(res);
                case DataStringInt _: resType = 13; return Struct(res);
                case int[] a: resType = 20; return Array(a, ref size);
                case double[] a: resType = 21; return Array(a, ref size);
                case string[] a:
                    resType = 22; size = a.Length;
                    p = Alloc(Math.Max(1, a.Length) * IntPtr.Size);
                    for (int k = 0; k < a.Length; ++k)
                    {
                        IntPtr sp = Marshal.StringToHGlobalAnsi(a[k]);
                        release.Add(() => Marshal.FreeHGlobal(sp));
                        Marshal.WriteIntPtr(p, k * IntPtr.Size, sp);
                    }
                    return p;
                case DataIntInt[] a: resType = 23; return Array(a, ref size);
                case DataPoint[] a: resType = 24; return Array(a, ref size);
                case DataStringString[] a: resType = 25; return Array(a, ref size);
                case DataStringInt[] a: resType = 26; return Array(a, ref size);
                case DataStringStringString[] a: resType = 27; return Array(a, ref size);
                case DataStringStringStringString[] a: resType = 28; return Array(a, ref size);
                case List<List<DataPoint>> regs:
                    // (int count, pointer to points) headers, packed.
                    resType = 40; size = regs.Count;
                    p = Alloc(Math.Max(1, regs.Count) * (4 + IntPtr.Size));
                    for (int k = 0; k < regs.Count; ++k)
                    {
                        int n = 0;
                        Marshal.WriteInt32(p, k * (4 + IntPtr.Size), regs[k].Count);
                        Marshal.WriteIntPtr(p, k * (4 + IntPtr.Size) + 4, Array(regs[k].ToArray(), ref n));
                    }
                    return p;
                default:
                    throw new MbError(-1, "Unsupported result " + res.GetType().Name);
            }
        }

        static IntPtr Alloc(int bytes)
        {
            IntPtr p = Marshal.AllocHGlobal(bytes);
            release.Add(() => Marshal.FreeHGlobal(p));
            return p;
        }

        static IntPtr Struct(object value)
        {
            Type t = value.GetType();
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(t));
            Marshal.StructureToPtr(value, p, false);
            release.Add(() => { Marshal.DestroyStructure(p, t); Marshal.FreeHGlobal(p); });
            return p;
        }

        static IntPtr Array<T>(T[] a, ref int size) where T : struct
        {
            int step = Marshal.SizeOf(typeof(T));
            size = a.Length;
            IntPtr p = Marshal.AllocHGlobal(Math.Max(1, a.Length) * step);
            for (int k = 0; k < a.Length; ++k)
                Marshal.StructureToPtr(a[k], p + k * step, false);
            release.Add(() =>
            {
                for (int k = 0; k < a.Length; ++k) Marshal.DestroyStructure(p + k * step, typeof(T));
                Marshal.FreeHGlobal(p);
            });
            return p;
        }

        static IntPtr Win(int op, IntPtr hWnd, IntPtr a, IntPtr b, IntPtr output)
        {
            Control c = FromHandle(hWnd);
            switch ((Op)op)
            {
                case Op.SetFront: host.Model.SetFrontWindow((int)a); break;
                case Op.GetFront: return (IntPtr)host.Model.FrontWindow;
                case Op.GetFrontType: return (IntPtr)host.Model.WindowType(host.Model.FrontWindow);
                case Op.GetType: return (IntPtr)host.Model.WindowType((int)a);
                case Op.MdiMaximized: return (IntPtr)(host.MdiMaximized ? 1 : 0);
                case Op.ToolButton: host.ToolPushed = true; break;
                case Op.SelectorButton: host.ToolPushed = false; break;
                case Op.Focus:
                    if (a == IntPtr.Zero)
                        return Focused(host);
                    IntPtr old = Focused(host);
                    c?.Focus();
                    return old;
                case Op.Message:
                    if ((int)a == WM_COPY) (c as TextBoxBase)?.Copy();
                    else if ((int)a == WM_PASTE) (c as TextBoxBase)?.Paste();
                    else if ((int)a == WM_CLOSE) (c as Form)?.Close();
                    break;
                case Op.Rect:
                    // Mono gives no Process.MainWindowHandle: its 0 stands for the main window here.
                    if (hWnd == IntPtr.Zero) c = host;
                    if (c == null) return IntPtr.Zero;
                    var r = c.RectangleToScreen(c.ClientRectangle);
                    if (c is Form f) r = f.Bounds;
                    Marshal.Copy(new[] { r.Left, r.Top, r.Right, r.Bottom }, 0, output, 4);
                    return (IntPtr)1;
                case Op.Visible: return (IntPtr)(c != null && c.Visible ? 1 : 0);
                case Op.ClassName: case Op.Parent: case Op.Move: return DocWin((Op)op, c, a, output);
            }
            return IntPtr.Zero;
        }

        static IntPtr Focused(Control c)
        {
            while (c is ContainerControl cc && cc.ActiveControl != null) c = cc.ActiveControl;
            return c != null && c.Focused ? c.Handle : IntPtr.Zero;
        }
    }

    /// <summary>A MapBasic error: the engine gets its code and text (MBException).</summary>
    internal class MbError : Exception
    {
        public MbError(int code, string message) : base(message) { Code = code; }
        public int Code { get; }
    }
}
