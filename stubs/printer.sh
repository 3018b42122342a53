#!/usr/bin/env bash
# Stand-in for the shop's receipt printer (the "SII IFD00x (3inch)" of Form4.printercheck), a device:
# a CUPS queue on cups-pdf, made the default printer, so each printed receipt becomes a PDF in
# /var/spool/cups-pdf/receipts. It also installs the Debian packages that the program and its tests
# need, and starts cupsd when no scheduler answers.
set -e
packages="mono-devel libmono-system-windows-forms4.0-cil libgdiplus xvfb xauth cups printer-driver-cups-pdf poppler-utils"
if ! dpkg -s $packages > /dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $packages
fi
out=/var/spool/cups-pdf/receipts
sed -i -E "s|^#?Out .*|Out $out|; s|^#?AnonDirName .*|AnonDirName $out|; s|^#?Label .*|Label 2|; s|^#?UserUMask .*|UserUMask 0022|" /etc/cups/cups-pdf.conf
mkdir -p "$out"
running() { LC_ALL=C lpstat -r 2> /dev/null | grep -q "scheduler is running"; }
running || cupsd
for i in $(seq 30); do running && break; sleep 1; done
lpadmin -p receipt -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd -D "SII IFD00x (3inch)"
lpadmin -d receipt
cupsenable receipt
