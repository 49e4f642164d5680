#!/usr/bin/env python3
"""Stand-in for the USG602C signal generator, not the device itself.

It opens a pseudo-terminal, links its slave end at a free /dev/ttyACM<n> and writes the USB entry
that USG602C.CheckPort reads into Mono's registry store, then answers the device's commands.

    usg602c.py [options]              run until stdin closes; the port is printed when ready
    usg602c.py [options] CMD [ARG..]  run CMD with the pty preload library and USG602C_PORT set,
                                      then stop

Run as root (it writes to /dev and to Mono's registry store)."""
import argparse, os, signal, subprocess, sys, threading, time, tty

HERE = os.path.dirname(os.path.abspath(__file__))
PRELOAD = os.path.join(HERE, "ptyioctl.so")


class Device:
    def __init__(self, args):
        self.args = args
        self.values = {"freq": 2400000000, "powr": -10.0, "outp": 0, "refe": 0}

    def answer(self, line):
        words = line.split()
        name = words[0].lower()
        if name == "*idn?":
            return "USG602C stand-in"
        if name == "sn?":
            return self.args.sn
        if name == "lock?":
            return "0" if self.values["refe"] and self.args.no_ref else "1"
        if name.endswith("?") and name[:-1] in self.values:
            return str(self.values[name[:-1]])
        if name in self.values and len(words) == 2:
            try:
                value = float(words[1]) if name == "powr" else int(words[1])
            except ValueError:
                return "ERR"
            if value < 0 and name != "powr" or name in ("outp", "refe") and value > 1:
                return "ERR"
            self.values[name] = value
            return str(value)
        return "ERR"

    def serve(self, master):
        pending = b""
        while True:
            pending += os.read(master, 1024).replace(b"\0", b"\n").replace(b"\r", b"\n")
            *lines, pending = pending.split(b"\n")
            for line in lines:
                if line.strip():
                    answer = (self.answer(line.decode("ascii", "replace")) + "\n").encode()
                    if self.args.split:
                        os.write(master, answer[:1])
                        time.sleep(0.05)
                        answer = answer[1:]
                    os.write(master, answer)


def registry_dir(args):
    store = os.environ.get("MONO_REGISTRY_PATH", "/etc/mono/registry")
    return os.path.join(store, "LocalMachine", "system", "currentcontrolset", "enum", "usb",
                        "vid_2047&pid_" + args.pid.lower(), "standin%d" % os.getpid())


def main():
    parser = argparse.ArgumentParser()
    parser.add_argument("--pid", default="0aad")
    parser.add_argument("--rev", default="0202")
    parser.add_argument("--sn", default="SN0001")
    parser.add_argument("--no-ref", action="store_true", help="no external reference present")
    parser.add_argument("--split", action="store_true", help="each answer arrives in two pieces")
    parser.add_argument("command", nargs=argparse.REMAINDER)
    args = parser.parse_args()

    master, slave = os.openpty()
    tty.setraw(slave)
    n = 0
    while True:
        port = "/dev/ttyACM%d" % n
        try:
            os.symlink(os.ttyname(slave), port)
            break
        except FileExistsError:
            n += 1
    entry = registry_dir(args)
    try:
        os.makedirs(entry)
        with open(os.path.join(entry, "values.xml"), "w") as f:
            f.write('<values><value name="FriendlyName" type="string">USG602C stand-in (%s)</value>'
                    '<value name="HardwareID" type="string-array"><string>USB\\VID_2047&amp;PID_%s&amp;REV_%s'
                    '</string></value></values>' % (port, args.pid.upper(), args.rev))
        threading.Thread(target=Device(args).serve, args=(master,), daemon=True).start()
        signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
        print(port, flush=True)
        if args.command:
            if not os.path.exists(PRELOAD):
                subprocess.check_call(["gcc", "-shared", "-fPIC", "-o", PRELOAD,
                                       os.path.join(HERE, "ptyioctl.c"), "-ldl"])
            env = dict(os.environ, LD_PRELOAD=PRELOAD, USG602C_PORT=port)
            return subprocess.call(args.command, env=env)
        sys.stdin.read()
    finally:
        os.remove(port)
        os.remove(os.path.join(entry, "values.xml"))
        os.rmdir(entry)


if __name__ == "__main__":
    sys.exit(main())
