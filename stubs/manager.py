#!/usr/bin/env python3
"""Stand-in for the cell manager (see README), the server that commands the cell.

  manager.py listen <map.ini> [port]   writes its address under [COMMMANAGER] in map.ini
                                       (RemoteIP, RemotePort) and prints every message
                                       it receives there, one connection per message.
  manager.py send <map.ini> <N> <msg>  sends <msg> to the driver BCR<N> at the address that
                                       the driver wrote under [COMMBCR<N>].
"""
import configparser
import socket
import sys


def read_map(path):
    config = configparser.ConfigParser(interpolation=None)
    config.optionxform = str
    config.read(path)
    return config


def listen(path, port=700):
    config = read_map(path)
    if not config.has_section("COMMMANAGER"):
        config.add_section("COMMMANAGER")
    config["COMMMANAGER"]["RemoteIP"] = "127.0.0.1"
    config["COMMMANAGER"]["RemotePort"] = str(port)
    with open(path, "w") as file:
        config.write(file, space_around_delimiters=False)
    server = socket.socket()
    server.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    server.bind(("127.0.0.1", port))
    server.listen()
    print("manager listening on 127.0.0.1:%d" % port, flush=True)
    while True:
        client, _ = server.accept()
        with client:
            data = b""
            while True:
                chunk = client.recv(4096)
                if not chunk:
                    break
                data += chunk
        print(data.decode("ascii", "replace"), flush=True)


def send(path, device_id, message):
    section = read_map(path)["COMMBCR%s" % device_id]
    with socket.create_connection((section["RemoteIP"], int(section["RemotePort"]))) as client:
        client.sendall(message.encode("ascii"))


if __name__ == "__main__":
    if len(sys.argv) >= 3 and sys.argv[1] == "listen":
        listen(sys.argv[2], *(int(port) for port in sys.argv[3:4]))
    elif len(sys.argv) == 5 and sys.argv[1] == "send":
        send(sys.argv[2], sys.argv[3], sys.argv[4])
    else:
        sys.exit(__doc__)
