#!/usr/bin/env python3
"""Stand-in for the DCC command station (a device, not rebuilt here).

Listens for the program's UDP frames on 127.0.0.1 (port 21105 unless given) and answers each
request from its own state: track power, emergency stop, accessory outputs and loco speed and
direction. A state change is sent to every client that has logged on and not logged off. Frames
are laid out as the program's Z21 folder builds them: 2-byte length, 2-byte header, then for
X frames the X-header and its data bytes; replies end with an XOR byte over the X bytes.

    python3 stubs/command_station.py [port]
"""
import socket
import struct
import sys

LAN_GET_SERIAL_NUMBER = 0x10
LAN_GET_HWINFO = 0x1A
LAN_LOGOFF = 0x30
LAN_X = 0x40
LAN_SET_BROADCASTFLAGS = 0x50
LAN_SYSTEMSTATE_DATACHANGED = 0x84
LAN_SYSTEMSTATE_GETDATA = 0x85

SERIAL = 0x0001E240
HW_TYPE = 0x00000200
FIRMWARE = (0x01, 0x42)


def xor(data):
    value = 0
    for b in data:
        value ^= b
    return value


def frame(header, payload):
    return struct.pack("<HH", 4 + len(payload), header) + bytes(payload)


def x_frame(*xbytes):
    return frame(LAN_X, list(xbytes) + [xor(xbytes)])


class Station:
    def __init__(self):
        self.power = False
        self.stopped = False
        self.turnouts = {}  # address -> output 0 or 1
        self.locos = {}  # address -> speed byte (bit 7 forward)
        self.clients = set()

    def status_flags(self):
        return (0x01 if self.stopped else 0) | (0x00 if self.power else 0x02)

    def stop_locos(self):
        """Stops every loco; each keeps its direction."""
        for address in self.locos:
            self.locos[address] &= 0x80

    def power_frame(self):
        return x_frame(0x61, 0x01 if self.power else 0x00)

    def turnout_frame(self, address):
        output = self.turnouts.get(address)
        state = 0 if output is None else output + 1
        return x_frame(0x43, (address >> 8) & 0xFF, address & 0xFF, state)

    def loco_frame(self, address):
        return x_frame(0xEF, (address >> 8) & 0x3F, address & 0xFF, 0x04, self.locos.get(address, 0))

    def system_state_frame(self):
        return frame(LAN_SYSTEMSTATE_DATACHANGED,
                     struct.pack("<hhhhHHBBBB", 120 if self.power else 0, 0, 110 if self.power else 0,
                                 35, 18000, 5000, self.status_flags(), 0, 0, 0))

    def handle(self, data, client):
        """Returns (replies to the sender, frames for every logged-on client)."""
        header = struct.unpack_from("<H", data, 2)[0]
        payload = data[4:]
        if header == LAN_LOGOFF:
            self.clients.discard(client)
            return [], []
        self.clients.add(client)
        if header == LAN_GET_SERIAL_NUMBER:
            return [frame(header, struct.pack("<I", SERIAL))], []
        if header == LAN_GET_HWINFO:
            return [frame(header, struct.pack("<II", HW_TYPE, FIRMWARE[0] << 8 | FIRMWARE[1]))], []
        if header == LAN_SET_BROADCASTFLAGS:
            return [], []
        if header == LAN_SYSTEMSTATE_GETDATA:
            return [self.system_state_frame()], []
        if header != LAN_X or not payload:
            return [], []
        x = payload[0]
        db = payload[1:]
        if x == 0x21 and db[:1] == b"\x21":
            return [x_frame(0x63, 0x21, 0x30, 0x12)], []
        if x == 0x21 and db[:1] == b"\x24":
            return [x_frame(0x62, 0x22, self.status_flags())], []
        if x == 0x21 and db[:1] in (b"\x80", b"\x81"):
            self.power = db[0] == 0x81
            self.stopped = False
            return [], [self.power_frame()]
        if x == 0x80:
            self.stopped = True
            self.stop_locos()
            return [], [x_frame(0x81, 0x00)]
        if x == 0xF1:
            return [x_frame(0xF3, 0x0A, FIRMWARE[0], FIRMWARE[1])], []
        if x == 0x53 and len(db) >= 3:
            # address high byte, flags, address low byte: output in bit 0, activation in bit 3
            flags, address = db[1], db[0] << 8 | db[2]
            if flags & 0x08:
                self.turnouts[address] = flags & 0x01
                return [], [self.turnout_frame(address)]
            return [], []
        if x == 0x43 and len(db) >= 2:
            return [self.turnout_frame(db[0] << 8 | db[1])], []
        if x == 0xE3 and len(db) >= 3 and db[0] == 0xF0:
            address = (db[1] & 0x3F) << 8 | db[2]
            return [self.loco_frame(address)], []
        if x == 0xE4 and len(db) >= 4:
            address = (db[1] & 0x3F) << 8 | db[2]
            speed = db[3]
            if address == 0 and speed & 0x7F == 1:
                # an emergency stop to the broadcast address 0 stops every loco
                self.stop_locos()
                return [], [self.loco_frame(loco) for loco in self.locos]
            # speed step 1 is the emergency stop of that loco: it keeps its direction
            self.locos[address] = (self.locos.get(address, 0) & 0x80) if speed & 0x7F == 1 else speed
            return [], [self.loco_frame(address)]
        return [], []


def main():
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 21105
    station = Station()
    sock = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
    sock.bind(("127.0.0.1", port))
    print("command station stand-in on 127.0.0.1:%d" % port, flush=True)
    while True:
        data, client = sock.recvfrom(1024)
        pos = 0
        while pos + 4 <= len(data):
            length = struct.unpack_from("<H", data, pos)[0]
            if length < 4 or pos + length > len(data):
                break
            request = data[pos:pos + length]
            pos += length
            replies, broadcasts = station.handle(request, client)
            print("%s <- %s" % (client[1], request.hex(" ")), flush=True)
            for reply in replies:
                sock.sendto(reply, client)
            for change in broadcasts:
                for other in list(station.clients) or [client]:
                    sock.sendto(change, other)


if __name__ == "__main__":
    main()
