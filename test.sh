#!/bin/bash
# Builds everything and runs the tests (xunit console runner under Mono, in Xvfb).
set -e
cd "$(dirname "$0")"
dotnet build BiSkinTool.sln
cd tests/BiSkinTool.Tests/bin/Debug/net48
MONO_IOMAP=all xvfb-run -a mono xunit.console.exe BiSkinTool.Tests.dll -noshadow
