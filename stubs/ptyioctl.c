/* Stand-in helper, not part of the device: preloaded (LD_PRELOAD) into the process that opens
   the device stand-in's pseudo-terminal. Mono's SerialPort.Open sets DTR/RTS with TIOCMGET and
   TIOCMSET, which a pty refuses with ENOTTY; those two requests are let succeed, all others are
   passed on unchanged. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    va_start(args, request);
    void *arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY && (request == TIOCMGET || request == TIOCMSET))
        return 0;
    return result;
}
