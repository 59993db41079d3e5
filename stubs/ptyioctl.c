/*
 * Stand-in shim for the RFID reader stand-in (see README): loaded with LD_PRELOAD.
 * Mono's SerialPort sets the modem lines (DTR/RTS) when it opens a port; a pty has no
 * modem lines and answers "Inappropriate ioctl for device". This lets those modem-line
 * ioctls succeed on a pty, and passes every other call on unchanged.
 * Build: cc -shared -fPIC -o libptyioctl.so ptyioctl.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list ap;
    void *arg;
    int result;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    result = real_ioctl(fd, request, arg);
    if (result == -1 && (errno == ENOTTY || errno == EINVAL) &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET && arg)
            *(int *)arg = 0;
        return 0;
    }
    return result;
}
