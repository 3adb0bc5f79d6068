#!/usr/bin/env bash
# Stand-in for InfoZoom's setup: builds the stand-in InfoZoom, registers it where InfoZoom's setup does,
# and lays blank help files where InfoZoomManager looks for them (the backslashes are part of their names here).
set -e
dir=$(cd "$(dirname "$0")" && pwd)/InfoZoom/bin/app
dotnet build "$(dirname "$0")/InfoZoom" -o "$dir"
csharp -e "Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@\"SOFTWARE\Classes\InfoZoom.CompressedTable\shell\open\command\").SetValue(\"\", @\"$dir/InfoZoom \"\"%1\"\"\");"
for lcid in 1031 1033; do : > "$dir\\Lang\\$lcid\\InfoZoom$lcid.chm"; done
