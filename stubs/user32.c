/* Stand-in for Windows' user32.dll, for running LinkClip under Mono on X11.
   Only GetClipboardSequenceNumber: it counts the changes of the X CLIPBOARD
   selection, as the X server reports them through the XFixes extension. */
#include <X11/Xlib.h>
#include <X11/extensions/Xfixes.h>

static Display *display;
static int event_base;
static unsigned int changes;

unsigned int GetClipboardSequenceNumber(void) {
    if (!display) {
        int error_base;
        display = XOpenDisplay(NULL);
        if (!display) return 0;
        if (!XFixesQueryExtension(display, &event_base, &error_base)) {
            XCloseDisplay(display);
            display = NULL;
            return 0;
        }
        XFixesSelectSelectionInput(display, DefaultRootWindow(display),
            XInternAtom(display, "CLIPBOARD", False), XFixesSetSelectionOwnerNotifyMask);
    }
    XSync(display, False);
    while (XPending(display)) {
        XEvent event;
        XNextEvent(display, &event);
        if (event.type == event_base + XFixesSelectionNotify) changes++;
    }
    return changes;
}
