#!/bin/sh
# Builds the Windows-host stand-in into the folder given (default: this folder).
set -e
here=$(cd "$(dirname "$0")" && pwd)
gcc -shared -fPIC -O2 -o "${1:-$here}/libwinhost.so" "$here/winhost.c" -ldl
