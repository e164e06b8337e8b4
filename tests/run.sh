#!/bin/sh
# Builds once, then runs each test class in a test host of its own: Mono's WinForms keeps
# process-wide state (message loops, the single-instance lock) that one class's windows leave behind.
dotnet build DownloadManager.slnx -nologo -v q || exit 1
# The machine registry and the user one (under HOME) of a run of its own, so that no earlier
# run's downloads or settings leak in: each run starts as on a new machine.
export MONO_REGISTRY_PATH="$(mktemp -d)" HOME="$(mktemp -d)" DOTNET_NOLOGO=1 DOTNET_SKIP_FIRST_TIME_EXPERIENCE=1
status=0
for c in $(grep -ho '^public class [A-Za-z]*Tests' tests/*.cs | awk '{print $3}'); do
  # A class whose test host crashes is run once more: the program opens forms on its download
  # threads (completion notice, after-download prompt), which Mono's WinForms now and then fails on.
  out=$(dotnet test tests/Tests.csproj --no-build --nologo --filter "FullyQualifiedName~$c." 2>&1); rc=$?
  if [ $rc -ne 0 ] && echo "$out" | grep -q "Test host process crashed"; then
    echo "$out" | grep "Test host process crashed"; echo "rerunning $c"
    out=$(MONO_REGISTRY_PATH="$(mktemp -d)" HOME="$(mktemp -d)" dotnet test tests/Tests.csproj --no-build --nologo --filter "FullyQualifiedName~$c." 2>&1); rc=$?
  fi
  echo "$out" | grep -v "^\[New LWP\|^#[0-9]"
  [ $rc -eq 0 ] || status=1
done
exit $status
