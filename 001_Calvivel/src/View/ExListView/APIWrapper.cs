/*
 * Wraps a few user32 calls for the list view code: reading a window's screen rectangle as a
 * Rectangle, reading its style bits, sending raw messages, and locking or releasing redraw of a
 * window. The private P/Invoke declarations stay behind static helpers, so callers pass only a
 * handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;


namespace Calvivel.View.ExListView
{
    ///目的:主要存储一些win32下的API
    class APIWrapper
    {
        public const int LVM_GETHEADER = 0x101F;

        [DllImport("user32.dll", EntryPoint = "LockWindowUpdate")]
        private static extern int LockWindowUpdate(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        static extern uint GetWindowLong(IntPtr hWnd, GWL nIndex);

        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        [DllImport("User32.Dll", EntryPoint = "GetWindowRect")]
        private static extern int GetWindowRect(IntPtr hWnd, out RECT rect);

        /// <summary>
        /// Converts the Win32 RECT, which stores right and bottom edges, into X, Y, Width and
        /// Height; a window with left 10 and right 110 gives Width 100.
        /// </summary>
        public static Rectangle GetWindowRect(IntPtr hWnd)
        {
            RECT r;
            GetWindowRect(hWnd, out r);
            Rectangle rect = new Rectangle();
            rect.X = r.left;
            rect.Y = r.top;
            rect.Width = r.right - r.left;
            rect.Height = r.bottom - r.top;
            return rect;
        }

        /// <summary>
        /// Always reads the STYLE slot, so callers get the window style bits; ExListView tests them
        /// for scroll bars.
        /// </summary>
        public static uint GetWindowLong(IntPtr hWnd)
        {
            return GetWindowLong(hWnd, GWL.STYLE);
        }

        [DllImport("User32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        public static void LockDrawing(IntPtr hWnd)
        {
            LockWindowUpdate(hWnd);
        }

        /// <summary>
        /// Passing a zero handle to LockWindowUpdate releases whichever window is locked, so no
        /// handle is needed here.
        /// </summary>
        public static void UnlockDrawing()
        {
            LockWindowUpdate(IntPtr.Zero);
        }

        enum GWL
        {
            WINDPROC = (-4),
            HINSTANCE = (-6),
            HWNDPARENT = (-8),
            STYLE = (-16),
            EXSTYLE = (-20),
            USERDATA = (-21),
            ID = (-12)
        }
    }
}
