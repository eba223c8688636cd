#!/usr/bin/env bash
# Makes the certificates of the in-process gRPC server and of its clients for this machine:
#   <dir>/ValroVoGrpcServer.pfx  loaded by GrpcService.Program (Kestrel's server certificate)
#   <dir>/ValroVoGrpcClient.pfx  loaded by Kernel.Helpers.GrpcCertificateHelper (client certificate)
#   <dir>/RemoteToolsService.pfx, RemoteToolsClient.pfx  the same pair for RemoteToolsService
# Both are self-signed and carry the name and e-mail that GrpcCertificateHelper checks, under the
# password the code opens them with; it accepts a self-signed peer only when it is the file of that
# name here, so both ends of a connection need the same files. Files already there are kept.
# Usage: make-certs.sh <dir>   (the build calls it with <install folder>/certs)
set -euo pipefail
dir="${1:?usage: make-certs.sh <dir>}"
password='<certificate-password>'
mkdir -p "$dir"
for name in ValroVoGrpcServer ValroVoGrpcClient RemoteToolsService RemoteToolsClient; do
    pfx="$dir/$name.pfx"
    [ -s "$pfx" ] && continue
    tmp=$(mktemp -d)
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -sha256 \
        -subj "/CN=Quamelin/emailAddress=info@quamelin.example" \
        -addext "subjectAltName=DNS:localhost,IP:127.0.0.1" \
        -addext "extendedKeyUsage=serverAuth,clientAuth" \
        -keyout "$tmp/key.pem" -out "$tmp/cert.pem" 2>/dev/null
    openssl pkcs12 -export -inkey "$tmp/key.pem" -in "$tmp/cert.pem" \
        -passout "pass:$password" -out "$pfx.tmp"
    mv "$pfx.tmp" "$pfx"
    rm -rf "$tmp"
done
