#!/bin/sh
# Stand-in for mt.exe (the Windows SDK manifest tool) off Windows: the first -manifest input (the
# Windows App SDK manifest) is copied to the -out: path; further inputs (app.manifest) are not merged,
# as the exe built here is never run on Windows.
in=""
out=""
while [ $# -gt 0 ]; do
  case "$1" in
    -manifest) shift; in="$1" ;;
    -out:*) out="${1#-out:}" ;;
  esac
  shift
done
cp "$in" "$out"
