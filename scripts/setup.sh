#!/bin/bash
# Installs what OPC CymeRel needs on a clean Debian machine to build, test and run under Mono, and
# makes the stand-ins of stubs/ reachable: a certificate trusted by Mono and curl for localhost,
# 127.0.0.1 and www.privotia.com, and a hosts-file line that sends the download site here.
set -e
PACKAGES="mono-complete ca-certificates-mono xvfb xauth imagemagick xdotool curl openssl fonts-droid-fallback"
missing=$(for p in $PACKAGES; do dpkg -s "$p" >/dev/null 2>&1 || echo "$p"; done)
if [ -n "$missing" ]; then
  apt-get update -q
  DEBIAN_FRONTEND=noninteractive apt-get install -y -q $missing
fi

CERT_DIR=/usr/local/share/cymerel-stubs
if [ ! -f "$CERT_DIR/cert.pem" ]; then
  mkdir -p "$CERT_DIR"
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=CymeRel stand-ins" \
    -addext "subjectAltName=DNS:localhost,IP:127.0.0.1,DNS:www.privotia.com" \
    -keyout "$CERT_DIR/key.pem" -out "$CERT_DIR/cert.pem" 2>/dev/null
  cp "$CERT_DIR/cert.pem" /usr/local/share/ca-certificates/cymerel-stubs.crt
  update-ca-certificates >/dev/null
fi

grep -q "www.privotia.com" /etc/hosts || echo "127.0.0.1 www.privotia.com" >> /etc/hosts
