#!/usr/bin/env bash
# Builds the whole suite and runs every tests project under Mono.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Suite.slnx -nologo -v q -clp:ErrorsOnly
runner=~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe
dlls=()
for proj in tests/*/*.Tests.csproj; do
  name=$(basename "$proj" .csproj)
  dlls+=("$(dirname "$proj")/bin/Debug/net48/$name.dll")
done
MONO_IOMAP=all mono "$runner" "${dlls[@]}" -parallel none
