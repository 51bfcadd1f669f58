// Stand-in for the CodeProject.Win32.User32 declarations that Form1.CaptureWindow calls.
// On Mono, src/App.config maps user32.dll to the stand-in library built from winstub.c.
using System;
using System.Runtime.InteropServices;

namespace CodeProject.Win32
{
    public class User32
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        [DllImport("user32.dll")]
        public static extern IntPtr GetWindowDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("user32.dll")]
        public static extern bool GetWindowRect(IntPtr hWnd, ref RECT rect);
    }
}
