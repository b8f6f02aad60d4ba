#!/bin/sh
# Writes each argument it gets on a line of args.txt.
for arg in "$@"; do echo "$arg"; done > args.txt
