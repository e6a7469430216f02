/*
 * Declares the Win32 structures, constants and user32/kernel32 entry points that managed code
 * needs to work with native windows. They cover finding, reparenting, placing, styling and
 * focusing windows, and reading module paths. The structures copy the native layouts field by
 * field. The constants are passed as the index, flag and message arguments of those functions.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace RalveVio
{
    /// <summary>
    /// Объявления user32/kernel32, которыми пользуются панель и плагины.
    /// В 32-битном процессе SetWindowLongPtr/GetWindowLongPtr - это SetWindowLong/GetWindowLong.
    /// </summary>
    public static class Win32Api
    {
        #region Structures & constants

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            /// <summary>
            /// Both sizes come from the edges: Left 10 and Right 110 give Width 100, and Top 20 and
            /// Bottom 70 give Height 50.
            /// </summary>
            public int Width { get { return Right - Left; } }
            public int Height { get { return Bottom - Top; } }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int X;
            public int Y;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WINDOWPLACEMENT
        {
            /// <summary>
            /// Win32 expects length to hold the struct's size, such as Marshal.SizeOf of
            /// WINDOWPLACEMENT, before GetWindowPlacement or SetWindowPlacement is called.
            /// </summary>
            public int length;
            public int flags;
            public int showCmd;
            public POINT ptMinPosition;
            public POINT ptMaxPosition;
            public RECT rcNormalPosition;
        }

        public enum GwlConstants
        {
            /// <summary>
            /// These are the indexes for the window long functions: -8 reads or writes the owner
            /// window, and -16 reads or writes the style bits.
            /// </summary>
            GWLP_HWNDPARENT = -8,
            GWL_STYLE = -16
        }

        public enum GWLParam
        {
            GWL_STYLE = -16
        }

        [Flags]
        public enum WindowStyles : uint
        {
            /// <summary>
            /// The popup bit is the top bit of the style and lies outside the range of int, so the
            /// enum is based on uint.
            /// </summary>
            WS_POPUP = 0x80000000
        }

        /// <summary>
        /// These are the standard message numbers for SendMessage: close the window, copy the
        /// selection and paste from the clipboard.
        /// </summary>
        public const int WM_CLOSE = 0x0010;
        public const int WM_COPY = 0x0301;
        public const int WM_PASTE = 0x0302;

        /// <summary>
        /// Passed as the insert-after argument of SetWindowPos, 1 puts the window at the bottom of
        /// the z-order.
        /// </summary>
        public static readonly IntPtr HWND_BOTTOM = new IntPtr(1);
        #endregion

        #region user32
        [DllImport("user32.dll")]
        public static extern IntPtr GetFocus();
        [DllImport("user32.dll")]
        public static extern IntPtr SetFocus(IntPtr hWnd);
        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);
        /// <summary>
        /// The uint overload carries style values, which need their top bit, and the IntPtr
        /// overload below carries handles, such as a new owner set through index -8.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        public static extern uint SetWindowLongPtr(IntPtr hWnd, int nIndex, uint dwNewLong);
        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        public static extern IntPtr SetWindowLongPtr(IntPtr hWnd, int nIndex, IntPtr dwNewLong);
        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        public static extern uint GetWindowLongPtr(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT lpwndpl);
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT lpwndpl);
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, [MarshalAs(UnmanagedType.Bool)] bool bRepaint);
        [DllImport("user32.dll")]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
        /// <summary>
        /// Class and title are raw pointers: IntPtr.Zero for either matches any window, and the
        /// caller must marshal any string itself.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, IntPtr lpszClass, IntPtr lpszWindow);
        /// <summary>
        /// Writes at most nMaxCount characters, terminator included, and returns the length copied,
        /// or 0 on failure, so the builder needs at least that capacity.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool IsWindowVisible(IntPtr hWnd);
        /// <summary>
        /// Only one window can be locked at a time, and passing IntPtr.Zero unlocks it.
        /// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool LockWindowUpdate(IntPtr hWndLock);
        #endregion

        #region kernel32
        /// <summary>
        /// A null module name returns the handle of the calling process's executable.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr GetModuleHandle(string lpModuleName);
        /// <summary>
        /// Returns the number of characters copied, and a path longer than nSize is cut short.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern int GetModuleFileName(IntPtr hModule, StringBuilder lpFilename, int nSize);
        #endregion
    }
}
