/* Stand-in for a serial port driver (part of the scale stand-in), loaded with LD_PRELOAD.
 * Mono's SerialPort sets RTS/DTR with TIOCM* ioctls, which pseudo-terminals refuse (ENOTTY).
 * For those four requests only, a refusal is answered as success (TIOCMGET reports 0 lines).
 * Build: gcc -shared -fPIC -o libttyioctl.so ttyioctl.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long req, ...)
{
    static int (*real)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, req);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real)
        real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int r = real(fd, req, arg);
    if (r == -1 && errno == ENOTTY &&
        (req == TIOCMGET || req == TIOCMSET || req == TIOCMBIS || req == TIOCMBIC)) {
        if (req == TIOCMGET && arg)
            *(int *)arg = 0;
        errno = 0;
        return 0;
    }
    return r;
}
