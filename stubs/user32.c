/*
 * libuser32.so - stand-in for the one Windows user32.dll call lanneVex makes:
 * SetParent, used by 006's FENSALIX_CloseableTabControl to put each tab's close button
 * on the tab strip. Mono on Linux has no user32.dll; it finds this library instead.
 *
 * Mono's Control.Handle is the control's X11 client window; its X parent is Mono's
 * "whole" window, which Mono moves and maps. So the whole window of the child is
 * reparented into the new parent's window at its current x,y.
 * Build: gcc -shared -fPIC -o libuser32.so user32.c -lX11 (lannevex_app.csproj does it).
 */
#include <X11/Xlib.h>

static Display *display;
static int failed;

static int on_error(Display *d, XErrorEvent *e)
{
    (void)d;
    (void)e;
    failed = 1;
    return 0;
}

/* The X parent of a window, 0 if there is none */
static Window parent_of(Window w)
{
    Window root, parent = 0, *children = NULL;
    unsigned int count;

    if (XQueryTree(display, w, &root, &parent, &children, &count) == 0)
        return 0;
    if (children != NULL)
        XFree(children);
    return parent;
}

/* Returns the previous parent of the child's whole window, NULL on failure */
void *SetParent(void *hWndChild, void *hWndNewParent)
{
    int (*old_handler)(Display *, XErrorEvent *);
    XWindowAttributes attr;
    Window whole, previous = 0;

    if (display == NULL)
        display = XOpenDisplay(NULL);
    if (display == NULL)
        return NULL;

    old_handler = XSetErrorHandler(on_error);
    failed = 0;
    whole = parent_of((Window)hWndChild);
    if (whole != 0 && XGetWindowAttributes(display, whole, &attr) != 0)
    {
        previous = parent_of(whole);
        XReparentWindow(display, whole, (Window)hWndNewParent, attr.x, attr.y);
    }
    XSync(display, False);
    XSetErrorHandler(old_handler);

    if (failed || whole == 0)
        return NULL;
    return (void *)previous;
}
