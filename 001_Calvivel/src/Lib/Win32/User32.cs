/*
 * Declares two user32.dll message calls: PostMessage queues a message and returns at once, while
 * SendMessage waits until the window has handled it and returns its result.
 */
using System;
using System.Runtime.InteropServices;

namespace Calvivel.Lib.Win32
{
    /// <summary>
    /// user32.dll の P/Invoke 宣言
    /// </summary>
    public static class User32
    {
        [DllImport("user32.dll")]
        public static extern bool PostMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);
    }
}
