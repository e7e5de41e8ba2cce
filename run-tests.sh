#!/usr/bin/env bash
# Builds the SDK, the stand-ins of stubs/, the example and the tests, then runs the tests one
# at a time under Mono and Xvfb (LibApi.InitSdk creates a Form, which needs a display).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build examples/Example.csproj
dotnet build tests/LabelSdk.Tests.csproj
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
xvfb-run -a mono "$runner" tests/bin/Debug/net48/LabelSdk.Tests.dll -parallel none -noshadow "$@"
