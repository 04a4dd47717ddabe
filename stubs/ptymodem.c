/*
 * Stand-in for the modem lines of a serial port, on a pseudo-terminal. A pty has none: since
 * Linux 5.13 TIOCMGET, TIOCMSET, TIOCMBIS and TIOCMBIC answer ENOTTY on it, and Mono's
 * SerialPort.Open (which sets DTR and RTS) then fails. Loaded with LD_PRELOAD, this answers
 * those four requests, where the real ioctl says ENOTTY, as a line with no signals raised.
 * Built by stubs/start and .ci/run: cc -shared -fPIC -o stubs/ptymodem.so stubs/ptymodem.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    va_start(args, request);
    void *arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        return 0;
    }
    return result;
}
