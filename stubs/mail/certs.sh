#!/bin/bash
# Stand-in for the mail server: makes its certificates. Usage: bash certs.sh <dir>
# Writes <dir>/ca.pem (a CA), <dir>/key.pem and <dir>/cert.pem (a leaf for DNS:localhost signed
# by that CA). Does nothing when they are already there.
set -e
d=${1:?usage: certs.sh <dir>}
mkdir -p "$d" && cd "$d"
[ -f ca.pem ] && [ -f key.pem ] && [ -f cert.pem ] && exit 0
openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=PalmScale stand-in CA" \
  -keyout ca-key.pem -out ca.pem 2>/dev/null
openssl req -newkey rsa:2048 -nodes -subj "/CN=localhost" -keyout key.pem -out leaf.csr 2>/dev/null
printf 'subjectAltName=DNS:localhost\nbasicConstraints=CA:FALSE\nextendedKeyUsage=serverAuth\n' > leaf.ext
openssl x509 -req -in leaf.csr -CA ca.pem -CAkey ca-key.pem -CAcreateserial -days 3650 \
  -extfile leaf.ext -out cert.pem 2>/dev/null
rm -f leaf.csr leaf.ext
