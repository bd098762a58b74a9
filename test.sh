#!/usr/bin/env bash
# Builds every part and its stand-ins, then runs every test; ends non-zero when one fails.
set -eu
cd "$(dirname "$0")"
dotnet build 002_Operations/example
dotnet build 001_agentui/src
dotnet build stubs/AgentService
dotnet test 002_Operations/Operations.Tests
xvfb-run -a -s "-screen 0 1280x1024x24" dotnet test 001_agentui/agentui.Tests
dotnet test 003_SellaTro/SellaTro.Tests
