#!/usr/bin/env bash
# Stands in for a jukebox machine (not the real one): makes, with openssl, a test CA and the TLS
# certificate of the jukebox replacement (IP SANs 127.0.0.1 and 127.0.0.2), writes the PFX Kestrel
# loads (certs/jukebox.pfx, empty password) and trusts the CA on this machine (Debian ca-certificates;
# run as root). Idempotent: existing files are kept (the server certificate is remade when missing or
# about to expire), but the CA's trust is always ensured.
set -euo pipefail
dir="${JUKEBOX_CERT_DIR:-$(cd "$(dirname "$0")" && pwd)/certs}"
trusted=/usr/local/share/ca-certificates/jukebox-stand-in-ca.crt
bundle=/etc/ssl/certs/ca-certificates.crt

if ! command -v openssl >/dev/null || ! command -v update-ca-certificates >/dev/null; then
  apt-get update -qq && apt-get install -y -qq openssl ca-certificates >/dev/null
fi
mkdir -p "$dir"
cd "$dir"

if [ ! -s ca.key ] || [ ! -s ca.crt ]; then
  rm -f server.* jukebox.pfx
  openssl req -x509 -newkey rsa:2048 -nodes -sha256 -days 3650 -keyout ca.key -out ca.crt \
    -subj "/CN=Jukebox stand-in test CA" \
    -addext "basicConstraints=critical,CA:TRUE" -addext "keyUsage=critical,keyCertSign,cRLSign" 2>/dev/null
fi

if [ ! -s jukebox.pfx ] || [ ! -s server.crt ] || ! openssl x509 -checkend 86400 -noout -in server.crt >/dev/null; then
  openssl req -newkey rsa:2048 -nodes -keyout server.key -out server.csr -subj "/CN=127.0.0.1" 2>/dev/null
  printf '%s\n' "basicConstraints=CA:FALSE" "keyUsage=critical,digitalSignature,keyEncipherment" \
    "extendedKeyUsage=serverAuth" "subjectAltName=IP:127.0.0.1,IP:127.0.0.2" > server.ext
  openssl x509 -req -sha256 -days 825 -in server.csr -CA ca.crt -CAkey ca.key -CAcreateserial \
    -extfile server.ext -out server.crt 2>/dev/null
  openssl pkcs12 -export -inkey server.key -in server.crt -certfile ca.crt -passout pass: -out jukebox.pfx
  rm -f server.csr
fi
chmod 600 ca.key server.key jukebox.pfx

if ! cmp -s ca.crt "$trusted" || ! openssl verify -CAfile "$bundle" server.crt >/dev/null 2>&1; then
  mkdir -p "$(dirname "$trusted")"
  cp ca.crt "$trusted"
  update-ca-certificates >/dev/null 2>&1
fi
openssl verify -CAfile "$bundle" server.crt >/dev/null
echo "jukebox certificate: $dir/jukebox.pfx (CA trusted as $trusted)"
