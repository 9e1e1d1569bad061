#!/bin/bash
# Builds the solution and runs the xunit tests under Mono.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build WebStore.slnx
dotnet test tests/Melreza.WebStore.Tests/Melreza.WebStore.Tests.csproj --no-build
