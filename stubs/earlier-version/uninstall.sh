#!/bin/sh
# Stand-in for an installed earlier version: this folder, copied to the install folder, is that
# version, and this script is its uninstaller. It removes the folder it stands in.
rm -rf "$(dirname "$0")"
