#!/bin/sh
# Builds once, then runs each test class in a test host of its own: Mono's WinForms keeps
# process-wide state (message loops, the single-instance lock) that one class's windows leave behind.
dotnet build DownloadManager.slnx -nologo -v q || exit 1
# The machine registry of a run of its own, so that no earlier run's downloads or settings leak in.
export MONO_REGISTRY_PATH="$(mktemp -d)"
status=0
for c in $(grep -ho '^public class [A-Za-z]*Tests' tests/*.cs | awk '{print $3}'); do
  dotnet test tests/Tests.csproj --no-build --nologo --filter "FullyQualifiedName~$c." || status=1
done
exit $status
