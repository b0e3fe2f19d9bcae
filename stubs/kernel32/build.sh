#!/bin/sh
# Builds the kernel32 stand-in (kernel32.c) with gcc into libkernel32stub.so.
# Usage: build.sh [output folder]   (default: the bin folder beside this script, which
# BNCModel/BNCModel.csproj copies next to BNCModel.dll together with BNCModel.dll.config)
set -e
here=$(cd "$(dirname "$0")" && pwd)
out=${1:-$here/bin}
mkdir -p "$out"
gcc -shared -fPIC -O2 -o "$out/libkernel32stub.so" "$here/kernel32.c"
