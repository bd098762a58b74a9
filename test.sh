#!/usr/bin/env bash
# Builds every part and its stand-ins, then runs every test; ends non-zero when one fails.
set -eu
cd "$(dirname "$0")"
dotnet build 002_Operations/example
dotnet test 002_Operations/Operations.Tests
