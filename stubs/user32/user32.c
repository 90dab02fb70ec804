/*
 * Stand-in for Windows' user32.dll under Mono, which has none. Only the functions that the
 * project imports are here, done with X11 on the windows of Mono's Windows Forms (a control's
 * Handle is its X window id):
 *   SetProcessDPIAware, LockWindowUpdate  succeed and do nothing;
 *   PostMessage, SendMessage              hand the message to the control's WndProc as the
 *                                         _SWF_PostMessageAtom ClientMessage that Mono reads
 *                                         (SendMessage does not wait for it);
 *   SendMessage(LVM_GETHEADER)            answers a list view's header window;
 *   GetWindowRect                         the window's rectangle on the screen;
 *   GetWindowLong(GWL_STYLE)              WS_VSCROLL / WS_HSCROLL while a scroll bar is shown.
 */
#include <X11/Xlib.h>
#include <pthread.h>
#include <stdint.h>

#define GWL_STYLE (-16)
#define WS_HSCROLL 0x00100000
#define WS_VSCROLL 0x00200000
#define LVM_GETHEADER 0x101F
/* Wider or higher than this is not a scroll bar. */
#define SCROLLBAR_MAX 32

typedef struct { int left, top, right, bottom; } RECT;

static Display *display;
static Atom post_message_atom;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* A window that is gone is no error worth ending the program for. */
static int ignore_error(Display *d, XErrorEvent *e) { return 0; }

/* Takes the lock; NULL when there is no display. */
static Display *open_display(void)
{
    pthread_mutex_lock(&lock);
    if (!display) {
        display = XOpenDisplay(NULL);
        if (display) {
            XSetErrorHandler(ignore_error);
            post_message_atom = XInternAtom(display, "_SWF_PostMessageAtom", False);
        }
    }
    return display;
}

static void close_display(void) { pthread_mutex_unlock(&lock); }

int SetProcessDPIAware(void) { return 1; }

int LockWindowUpdate(void *hwnd) { return 1; }

/* The mapped child at the top left: in Mono's ListView that is the header. */
static Window find_header(Display *d, Window w)
{
    Window root, parent, *children = NULL, found = 0;
    unsigned int count, i, best = ~0u;
    XWindowAttributes a;
    if (!XQueryTree(d, w, &root, &parent, &children, &count))
        return 0;
    for (i = 0; i < count; i++) {
        if (XGetWindowAttributes(d, children[i], &a) && a.map_state == IsViewable
            && a.x == 0 && a.y == 0 && (unsigned int)a.height < best) {
            best = a.height;
            found = children[i];
        }
    }
    if (children)
        XFree(children);
    return found;
}

static int post(void *hwnd, int msg, intptr_t wparam, intptr_t lparam)
{
    XEvent e = {0};
    int ok = 0;
    Display *d = open_display();
    if (d) {
        e.xclient.type = ClientMessage;
        e.xclient.display = d;
        e.xclient.window = (Window)hwnd;
        e.xclient.message_type = post_message_atom;
        e.xclient.format = 32;
        e.xclient.data.l[0] = (long)hwnd;
        e.xclient.data.l[1] = msg;
        e.xclient.data.l[2] = wparam;
        e.xclient.data.l[3] = lparam;
        ok = XSendEvent(d, (Window)hwnd, False, 0, &e) != 0;
        XFlush(d);
    }
    close_display();
    return ok;
}

int PostMessage(void *hwnd, int msg, intptr_t wparam, intptr_t lparam)
{
    return post(hwnd, msg, wparam, lparam);
}

intptr_t SendMessage(void *hwnd, int msg, intptr_t wparam, intptr_t lparam)
{
    intptr_t header = 0;
    if (msg == LVM_GETHEADER) {
        Display *d = open_display();
        if (d)
            header = (intptr_t)find_header(d, (Window)hwnd);
        close_display();
        return header;
    }
    post(hwnd, msg, wparam, lparam);
    return 0;
}

int GetWindowRect(void *hwnd, RECT *rect)
{
    XWindowAttributes a;
    Window child;
    int x, y, ok = 0;
    Display *d = open_display();
    if (d && XGetWindowAttributes(d, (Window)hwnd, &a)
        && XTranslateCoordinates(d, (Window)hwnd, a.root, 0, 0, &x, &y, &child)) {
        rect->left = x;
        rect->top = y;
        rect->right = x + a.width;
        rect->bottom = y + a.height;
        ok = 1;
    }
    close_display();
    return ok;
}

/* Only GWL_STYLE is answered, and of it only the scroll bar bits. */
unsigned int GetWindowLong(void *hwnd, int index)
{
    Window root, parent, *children = NULL;
    unsigned int count, i, style = 0;
    XWindowAttributes p, a;
    Display *d = open_display();
    if (d && index == GWL_STYLE && XGetWindowAttributes(d, (Window)hwnd, &p)
        && XQueryTree(d, (Window)hwnd, &root, &parent, &children, &count)) {
        for (i = 0; i < count; i++) {
            if (!XGetWindowAttributes(d, children[i], &a) || a.map_state != IsViewable)
                continue;
            if (a.width <= SCROLLBAR_MAX && a.height > a.width && a.x + a.width >= p.width)
                style |= WS_VSCROLL;
            if (a.height <= SCROLLBAR_MAX && a.width > a.height && a.y + a.height >= p.height)
                style |= WS_HSCROLL;
        }
        if (children)
            XFree(children);
    }
    close_display();
    return style;
}
