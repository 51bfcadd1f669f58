/*
 * Stand-in for Windows' user32.dll and gdi32.dll, for Mono on Linux: the calls of
 * Form1.CaptureWindow (and Form1's GetForegroundWindow) done over X11 and libgdiplus.
 * src/App.config maps both DLL names to this library. An HWND is an X window id, a DC
 * is a struct below, and an HBITMAP is a libgdiplus GpBitmap*, which Mono's
 * Image.FromHbitmap clones.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>

typedef struct {
    unsigned int width, height;
    int stride, pixel_format;
    void *scan0;
    uintptr_t reserved;
    char private_fields[128];
} BitmapData;

typedef struct { int x, y, width, height; } GpRect;

int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, void *scan0, void **bitmap);
int GdipBitmapLockBits(void *bitmap, const GpRect *rect, unsigned int flags, int format, BitmapData *data);
int GdipBitmapUnlockBits(void *bitmap, BitmapData *data);
int GdipDisposeImage(void *image);

#define PixelFormat32bppARGB 0x26200A
#define ImageLockModeWrite 2

typedef struct { int left, top, right, bottom; } RECT;

/* A window DC holds its window; a memory DC holds the object selected into it. */
typedef struct { Window window; void *object; } DC;

static Display *display;

static int quiet(Display *d, XErrorEvent *e) { (void)d; (void)e; return 0; }

static XErrorHandler previous_handler;

/* Opens the connection once; X errors stay silent until end_quiet has synced. */
static Display *begin_quiet(void)
{
    if (!display)
        display = XOpenDisplay(NULL);
    if (display)
        previous_handler = XSetErrorHandler(quiet);
    return display;
}

static void end_quiet(void)
{
    XSync(display, False);
    XSetErrorHandler(previous_handler);
}

/* Top-left corner of the window on the root window, and its size; 0 when it is gone. */
static int window_area(Window w, int *x, int *y, int *width, int *height)
{
    XWindowAttributes a;
    Window child;
    if (!XGetWindowAttributes(display, w, &a))
        return 0;
    if (!XTranslateCoordinates(display, w, DefaultRootWindow(display), 0, 0, x, y, &child))
        return 0;
    *width = a.width;
    *height = a.height;
    return 1;
}

/* The focused top-level window, or the top-level under the pointer when the focus is
   PointerRoot (Mono never sets the X focus, and Xvfb without a window manager keeps it there). */
void *GetForegroundWindow(void)
{
    Window focus = None, root, parent, *children;
    unsigned int count;
    int revert;
    if (!begin_quiet())
        return NULL;
    root = DefaultRootWindow(display);
    XGetInputFocus(display, &focus, &revert);
    if (focus == PointerRoot || focus == None) {
        int rx, ry, wx, wy;
        unsigned int mask;
        Window under = None;
        XQueryPointer(display, root, &parent, &under, &rx, &ry, &wx, &wy, &mask);
        focus = under ? under : root;
    }
    while (focus != root) {
        if (!XQueryTree(display, focus, &root, &parent, &children, &count))
            break;
        if (children)
            XFree(children);
        if (parent == root)
            break;
        focus = parent;
    }
    end_quiet();
    return (void *)(uintptr_t)focus;
}

void *GetWindowDC(void *hwnd)
{
    DC *dc = calloc(1, sizeof(DC));
    dc->window = (Window)(uintptr_t)hwnd;
    return dc;
}

int ReleaseDC(void *hwnd, void *hdc)
{
    (void)hwnd;
    free(hdc);
    return 1;
}

int GetWindowRect(void *hwnd, RECT *rect)
{
    int x, y, width, height, found = 0;
    if (begin_quiet()) {
        found = window_area((Window)(uintptr_t)hwnd, &x, &y, &width, &height);
        end_quiet();
    }
    if (!found)
        return 0;
    rect->left = x;
    rect->top = y;
    rect->right = x + width;
    rect->bottom = y + height;
    return 1;
}

void *CreateCompatibleDC(void *hdc)
{
    (void)hdc;
    return calloc(1, sizeof(DC));
}

int DeleteDC(void *hdc)
{
    free(hdc);
    return 1;
}

void *CreateCompatibleBitmap(void *hdc, int width, int height)
{
    void *bitmap = NULL;
    (void)hdc;
    if (GdipCreateBitmapFromScan0(width, height, 0, PixelFormat32bppARGB, NULL, &bitmap) != 0)
        return NULL;
    return bitmap;
}

void *SelectObject(void *hdc, void *object)
{
    DC *dc = hdc;
    void *old = dc->object;
    dc->object = object;
    return old;
}

int DeleteObject(void *object)
{
    return GdipDisposeImage(object) == 0;
}

/* Copies the source window's area of the screen, clipped to the screen, into the bitmap
   selected into the destination DC. Parts outside the screen stay transparent. */
int BitBlt(void *hdc_dest, int x_dest, int y_dest, int width, int height,
           void *hdc_src, int x_src, int y_src, unsigned int rop)
{
    DC *dest = hdc_dest, *src = hdc_src;
    int wx, wy, ww, wh, left, top, right, bottom, x, y, ok = 0;
    XImage *image = NULL;
    BitmapData data;
    GpRect rect;
    (void)rop;
    if (!dest->object || !begin_quiet())
        return 0;
    if (window_area(src->window, &wx, &wy, &ww, &wh)) {
        int screen = DefaultScreen(display);
        left = wx + x_src;
        top = wy + y_src;
        right = left + width;
        bottom = top + height;
        if (left < 0) left = 0;
        if (top < 0) top = 0;
        if (right > DisplayWidth(display, screen)) right = DisplayWidth(display, screen);
        if (bottom > DisplayHeight(display, screen)) bottom = DisplayHeight(display, screen);
        if (right > left && bottom > top)
            image = XGetImage(display, DefaultRootWindow(display), left, top,
                              right - left, bottom - top, AllPlanes, ZPixmap);
    }
    end_quiet();
    if (!image)
        return 0;
    rect.x = x_dest + left - (wx + x_src);
    rect.y = y_dest + top - (wy + y_src);
    rect.width = right - left;
    rect.height = bottom - top;
    memset(&data, 0, sizeof data);
    if (GdipBitmapLockBits(dest->object, &rect, ImageLockModeWrite, PixelFormat32bppARGB, &data) == 0) {
        for (y = 0; y < rect.height; y++) {
            uint32_t *row = (uint32_t *)((char *)data.scan0 + y * data.stride);
            for (x = 0; x < rect.width; x++)
                row[x] = 0xFF000000u | (uint32_t)XGetPixel(image, x, y);
        }
        GdipBitmapUnlockBits(dest->object, &data);
        ok = 1;
    }
    XDestroyImage(image);
    return ok;
}
