#!/usr/bin/env python3
"""Stand-in for the serial device that the configuration tool programs.

Usage: python3 stubs/device.py <product xml> <port path>

Opens a pty pair in raw mode, links <port path> to its serial end and answers the protocol that
the configuration page speaks. It keeps one value per element of the product XML (each child of a
page that has a Command), starting at "0". Every line it receives ends in a carriage return:
- a line equal to an element's Ask is answered with Command + value + CR LF;
- when MapSupport contains "MAP", a line equal to it is answered with one such line per element;
- a line that starts with an element's Command sets that element's value to the rest of the line;
- any other line gets no reply.
Each received line is printed on standard output.
"""
import os
import signal
import sys
import tty
import xml.etree.ElementTree as ET


def load(path):
    root = ET.parse(path).getroot()
    pages = set(root.attrib.values())
    elements = [e for page in root if page.tag in pages for e in page if e.get("Command")]
    return elements, (root.findtext("MapSupport") or "").strip()


def answer(line, elements, values, map_command):
    """Returns the reply to one received line, changing values as the line says."""
    for e in elements:
        if e.get("Ask") and line == e.get("Ask"):
            return e.get("Command") + values[e.get("Command")] + "\r\n"
    if "MAP" in map_command and line == map_command:
        return "".join(e.get("Command") + values[e.get("Command")] + "\r\n" for e in elements)
    for e in elements:
        if line.startswith(e.get("Command")):
            values[e.get("Command")] = line[len(e.get("Command")):]
            return ""
    return ""


def main():
    elements, map_command = load(sys.argv[1])
    values = {e.get("Command"): "0" for e in elements}
    link = sys.argv[2]
    master, slave = os.openpty()
    tty.setraw(master)
    tty.setraw(slave)
    if os.path.lexists(link):
        os.remove(link)
    os.symlink(os.ttyname(slave), link)
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    pending = b""
    try:
        while True:
            pending += os.read(master, 1024)
            while b"\r" in pending:
                line, pending = pending.split(b"\r", 1)
                print(line.decode("latin-1"), flush=True)
                reply = answer(line.decode("latin-1").strip(), elements, values, map_command)
                if reply:
                    os.write(master, reply.encode("latin-1"))
    finally:
        os.remove(link)


if __name__ == "__main__":
    main()
