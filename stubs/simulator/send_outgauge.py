#!/usr/bin/env python3
"""Stand-in for the racing simulator, a host program that does not run here: sends OutGauge
packets to the odometer over UDP, one CAR:SPEED:COUNT group after another.

    python3 send_outgauge.py [--host 127.0.0.1] [--port 35555] [--interval 0.1] XFG:25:400 XRT:10:1

SPEED is in metres per second; COUNT packets are sent, INTERVAL seconds apart.
"""
import argparse
import socket
import struct
import time


def packet(car, speed):
    # Little-endian, 92 bytes: uint Time, char[4] Car, ushort Flags, byte Gear, byte PLID,
    # float Speed (m/s); the other gauges are left at zero.
    return struct.pack("<I4sHBBf", 0, car.encode("ascii"), 0, 0, 0, speed).ljust(92, b"\0")


def main():
    parser = argparse.ArgumentParser(description="Send OutGauge packets to the odometer.")
    parser.add_argument("--host", default="127.0.0.1")
    parser.add_argument("--port", type=int, default=35555)
    parser.add_argument("--interval", type=float, default=0.1, help="seconds between packets")
    parser.add_argument("groups", nargs="+", metavar="CAR:SPEED:COUNT")
    args = parser.parse_args()

    sock = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
    for group in args.groups:
        car, speed, count = group.split(":")
        for _ in range(int(count)):
            sock.sendto(packet(car, float(speed)), (args.host, args.port))
            time.sleep(args.interval)
        print("sent %s packets in %s at %s m/s" % (count, car, speed))


if __name__ == "__main__":
    main()
