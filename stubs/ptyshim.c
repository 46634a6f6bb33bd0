/*
 * ptyshim: an LD_PRELOAD library that lets mono's SerialPort open a pseudo-terminal as it
 * would a UART. Mono sets DTR on open and current kernels refuse the modem-line ioctls on a
 * pty with ENOTTY/EINVAL; here those ioctls succeed instead, and TIOCMGET reports DSR, CTS
 * and CD. Every other ioctl passes through unchanged.
 * Build: gcc -shared -fPIC -o libptyshim.so ptyshim.c -ldl
 * Use:   LD_PRELOAD=/path/to/libptyshim.so mono program.exe
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int ret, err = errno;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);

    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    ret = real_ioctl(fd, request, arg);
    if (ret == -1 && (errno == ENOTTY || errno == EINVAL) &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET && arg)
            *(int *)arg = TIOCM_DSR | TIOCM_CTS | TIOCM_CD;
        errno = err;
        return 0;
    }
    return ret;
}
