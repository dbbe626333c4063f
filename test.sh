#!/usr/bin/env bash
# Builds the whole suite and runs every tests project under Mono.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Suite.slnx -nologo -v q -clp:ErrorsOnly
runner=~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe
# One process per test assembly, run in its own folder without a separate AppDomain: unloading a test
# AppDomain can abort Mono's timer thread and hang the runner.
status=0
for proj in tests/*/*.Tests.csproj; do
  name=$(basename "$proj" .csproj)
  (cd "$(dirname "$proj")/bin/Debug/net48" && MONO_IOMAP=all mono "$runner" "$name.dll" -parallel none -noappdomain) || status=1
done
exit $status
