#!/usr/bin/env python3
"""Stand-in for the serial receipt printer that COMspits (015_COMspits) prints on.

socat makes a pty pair: one end is linked at PORT (the program's PortName setting), the other is read
here. A command is what arrives before a short silence; it is answered with the reply that the replies
file (JSON: command -> reply, "*" for any other command) names for it. {STX}-style tokens in that file
stand for the control characters 0-31, as in the program's settings. Each command received is appended
to LOG (else printed) as one line of hex.

usage: printer.py PORT REPLIES.json [LOG]
"""
import json, os, select, signal, subprocess, sys, time

NAMES = ['NUL', 'SOH', 'STX', 'ETX', 'EOT', 'ENQ', 'ACK', 'BEL', 'BS', 'HT', 'LF', 'VT', 'FF', 'CR', 'SO', 'SI',
         'DLE', 'DC1', 'DC2', 'DC3', 'DC4', 'NAK', 'SYN', 'ETB', 'CAN', 'EM', 'SUB', 'ESC', 'FS', 'GS', 'RS', 'US']


def expand(text):
    for code, name in enumerate(NAMES):
        text = text.replace('{' + name + '}', chr(code))
    return text.encode('latin-1')


def main(port, replies_file, log=None):
    with open(replies_file, encoding='utf-8') as f:
        replies = {expand(k): expand(v) for k, v in json.load(f).items()}
    end = port + '.printer'
    socat = subprocess.Popen(['socat', 'pty,raw,echo=0,link=' + end, 'pty,raw,echo=0,link=' + port])
    signal.signal(signal.SIGTERM, lambda *a: sys.exit(0))
    try:
        while not (os.path.exists(end) and os.path.exists(port)):
            time.sleep(0.05)
        fd = os.open(end, os.O_RDWR | os.O_NOCTTY)
        command = b''
        while socat.poll() is None:
            if select.select([fd], [], [], 0.2)[0]:
                command += os.read(fd, 4096)
            elif command:
                if log:
                    with open(log, 'a') as f:
                        f.write(command.hex() + '\n')
                else:
                    print(command.hex(), flush=True)
                os.write(fd, replies.get(command, replies.get(b'*', b'')))
                command = b''
    finally:
        socat.terminate()
        socat.wait()


if __name__ == '__main__':
    main(*sys.argv[1:])
