// Stand-in for the CodeProject SystemHotkey component: a system-wide hotkey, done on Linux as
// an X11 key grab on the root window over a libX11 connection of its own. Pressed is raised on
// the UI thread by a Windows Forms timer that polls that connection.
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CodeProject.SystemHotkey
{
    /// <summary>
    /// Only Ctrl is carried over as a modifier, and only F1 to F24 and A to Z get a keysym here.
    /// Any other key leaves keycode at 0, so no grab is made and Pressed never fires for it,
    /// whereas a Windows hotkey registered through RegisterHotKey can also use Alt, Shift and other
    /// keys.
    /// </summary>
    public class SystemHotkey : Component
    {
        const int KeyPress = 2;
        const int GrabModeAsync = 1;
        const uint ControlMask = 4;
        const uint LockMask = 2;
        const uint Mod2Mask = 16; // Num Lock
        static readonly uint[] LockVariants = { 0, LockMask, Mod2Mask, LockMask | Mod2Mask };

        delegate int XErrorHandler(IntPtr display, IntPtr errorEvent);
        static readonly XErrorHandler onError = OnError;
        static bool grabFailed;

        IntPtr display;
        Timer timer;
        Shortcut shortcut = Shortcut.None;
        int keycode;
        uint modifiers;

        public event EventHandler Pressed;

        public SystemHotkey(IContainer container)
        {
            container.Add(this);
            display = XOpenDisplay(IntPtr.Zero);
            timer = new Timer();
            timer.Interval = 50;
            timer.Tick += Poll;
            timer.Start();
        }

        public Shortcut Shortcut
        {
            get { return shortcut; }
            set
            {
                if (display == IntPtr.Zero)
                    return;
                IntPtr root = XDefaultRootWindow(display);
                if (keycode != 0)
                    foreach (uint variant in LockVariants)
                        XUngrabKey(display, keycode, modifiers | variant, root);
                shortcut = value;
                Keys key = (Keys)value & Keys.KeyCode;
                modifiers = ((Keys)value & Keys.Control) != 0 ? ControlMask : 0;
                ulong keysym = key >= Keys.F1 && key <= Keys.F24 ? 0xFFBEUL + (ulong)(key - Keys.F1)
                    : key >= Keys.A && key <= Keys.Z ? 'a' + (ulong)(key - Keys.A) : 0;
                keycode = keysym == 0 ? 0 : XKeysymToKeycode(display, (UIntPtr)keysym);
                if (keycode == 0)
                    return;
                grabFailed = false;
                IntPtr previous = XSetErrorHandler(onError);
                foreach (uint variant in LockVariants)
                    XGrabKey(display, keycode, modifiers | variant, root, false, GrabModeAsync, GrabModeAsync);
                XSync(display, false);
                XSetErrorHandler(previous);
                if (grabFailed)
                    Console.Error.WriteLine("SystemHotkey: " + value + " is held by another program and will not fire.");
            }
        }

        static int OnError(IntPtr display, IntPtr errorEvent)
        {
            grabFailed = true;
            return 0;
        }

        void Poll(object sender, EventArgs e)
        {
            if (display == IntPtr.Zero)
                return;
            IntPtr xevent = Marshal.AllocHGlobal(192);
            try
            {
                while (XPending(display) > 0)
                {
                    XNextEvent(display, xevent);
                    if (Marshal.ReadInt32(xevent, 0) != KeyPress)
                        continue;
                    uint state = (uint)Marshal.ReadInt32(xevent, 80) & ~(LockMask | Mod2Mask) & 0xFF;
                    if (Marshal.ReadInt32(xevent, 84) == keycode && state == modifiers && Pressed != null)
                        Pressed(this, EventArgs.Empty);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(xevent);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Closing the connection releases the grabs; without Dispose, the process's exit does.
            if (disposing)
            {
                timer.Dispose();
                if (display != IntPtr.Zero)
                    XCloseDisplay(display);
                display = IntPtr.Zero;
            }
            base.Dispose(disposing);
        }

        [DllImport("libX11.so.6")]
        static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")]
        static extern int XCloseDisplay(IntPtr display);
        [DllImport("libX11.so.6")]
        static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport("libX11.so.6")]
        static extern byte XKeysymToKeycode(IntPtr display, UIntPtr keysym);
        [DllImport("libX11.so.6")]
        static extern int XGrabKey(IntPtr display, int keycode, uint modifiers, IntPtr window, bool ownerEvents, int pointerMode, int keyboardMode);
        [DllImport("libX11.so.6")]
        static extern int XUngrabKey(IntPtr display, int keycode, uint modifiers, IntPtr window);
        [DllImport("libX11.so.6")]
        static extern int XSync(IntPtr display, bool discard);
        [DllImport("libX11.so.6")]
        static extern int XPending(IntPtr display);
        [DllImport("libX11.so.6")]
        static extern int XNextEvent(IntPtr display, IntPtr xevent);
        [DllImport("libX11.so.6")]
        static extern IntPtr XSetErrorHandler(XErrorHandler handler);
        [DllImport("libX11.so.6")]
        static extern IntPtr XSetErrorHandler(IntPtr handler);
    }
}
