#!/bin/sh
# Stand-in for the RFID reader (see README), a serial device.
#   reader.sh open <W>          links a pty pair: <W>/COM1 for the driver, <W>/reader for the reader
#   reader.sh tag <W> <10 hex>  writes a tag packet, STX + tag + CR + LF, as the reader does
#   reader.sh raw <W> <text>    writes <text> + LF as it is, e.g. a malformed packet
# Mono's SerialPort needs stubs/libptyioctl.so in LD_PRELOAD to open the pty.
case "$1" in
open) exec socat pty,link="$2/COM1",raw,echo=0 pty,link="$2/reader",raw,echo=0 ;;
tag) printf '\002%s\r\n' "$3" > "$2/reader" ;;
raw) printf '%s\n' "$3" > "$2/reader" ;;
*) sed -n '2,6s/^# //p' "$0"; exit 1 ;;
esac
