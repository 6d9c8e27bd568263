# Builds the client, the stand-ins and the tests for net48 with the dotnet SDK, and runs them under Mono.
OUT := 001_DesktopClient2021/bin/Debug/net48
TESTOUT := tests/bin/Debug/net48
XUNIT := $(HOME)/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
XVFB := $(if $(DISPLAY),,xvfb-run -a -s "-screen 0 1280x1024x24")

.PHONY: build test run

build:
	dotnet build stubs/Server/Server.csproj -nologo -v q
	dotnet build stubs/makecall/makecall.csproj -nologo -v q
	dotnet build tests/Tests.csproj -nologo -v q
	for d in $(OUT) $(TESTOUT); do \
	  mkdir -p $$d/plugins && \
	  gcc -shared -fPIC -O2 -o $$d/libwinapi.so stubs/native/winapi.c -ldl -lpthread && \
	  gcc -shared -fPIC -O2 -o $$d/plugins/StubPhone.dll stubs/native/stubphone.c -lpthread && \
	  cp stubs/native/StubPhone.png $$d/plugins/ && \
	  cp stubs/makecall/bin/Debug/net48/makecall.exe $$d/ || exit 1; \
	done

test: build
	cd $(TESTOUT) && $(XVFB) mono $(XUNIT) Tests.dll -noshadow -parallel none

run: build
	(cd stubs/Server/bin/Debug/net48 && exec mono Server.exe 5080) & SERVER=$$!; sleep 2; \
	(cd $(OUT) && mono DesktopClient2021.exe); kill $$SERVER
