/*
 * Stand-in for a real serial port's modem-control lines on a pty (the serial line to the detector
 * stand-in). LD_PRELOAD shim: ioctl TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC, which ptys refuse with
 * ENOTTY ("Inappropriate ioctl for device", so Mono's SerialPort.Open fails), succeed on a tty and
 * keep one process-wide modem state; every other ioctl goes to the real one.
 * Build: gcc -shared -fPIC -o stubs/ptyshim/libptyshim.so stubs/ptyshim/ptyshim.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

/* DTR and RTS raised, with CTS, DSR and carrier present: a cable with a powered detector. */
static int modem = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int r;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real)
        real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    r = real(fd, request, arg);
    if (r != -1 || errno != ENOTTY || !isatty(fd))
        return r;
    switch (request)
    {
    case TIOCMGET: *(int *)arg = modem; return 0;
    case TIOCMSET: modem = *(int *)arg; return 0;
    case TIOCMBIS: modem |= *(int *)arg; return 0;
    case TIOCMBIC: modem &= ~*(int *)arg; return 0;
    }
    return r;
}
