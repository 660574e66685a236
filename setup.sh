#!/usr/bin/env bash
# Installs what the proxy needs to build and run here; run as root, safe to run again.
# Main refuses a 64-bit process, so the proxy runs under a 32-bit Mono (mono32), taken from the
# machine's 32-bit architecture beside the native managed libraries.
set -e
cd "$(dirname "$0")"

case "$(dpkg --print-architecture)" in
    arm64) arch32=armhf; cc32=arm-linux-gnueabihf-gcc; gccpkg=gcc-arm-linux-gnueabihf ;;
    amd64) arch32=i386;  cc32=i686-linux-gnu-gcc;      gccpkg=gcc-i686-linux-gnu ;;
    *) echo "setup.sh: unsupported architecture $(dpkg --print-architecture)" >&2; exit 1 ;;
esac

export DEBIAN_FRONTEND=noninteractive
dpkg --add-architecture "$arch32"
apt-get update -q
apt-get install -y -q mono-runtime libmono-corlib4.5-cil libmono-system4.0-cil \
    "libc6:$arch32" "libgcc-s1:$arch32" "zlib1g:$arch32" "$gccpkg"

if [ ! -x /usr/local/bin/mono32 ]; then
    tmp=$(mktemp -d)
    (cd "$tmp" && apt-get download -q "mono-runtime-sgen:$arch32" && dpkg-deb -x mono-runtime-sgen_*.deb root)
    install -m 755 "$tmp/root/usr/bin/mono-sgen" /usr/local/bin/mono32
    rm -rf "$tmp"
fi

# The stand-in for the controller library (stubs/IECVarAccess.c), built 32-bit for mono32.
mkdir -p stubs/bin
"$cc32" -shared -fPIC -O2 -Wall -o stubs/bin/libIECVarAccess.so stubs/IECVarAccess.c
