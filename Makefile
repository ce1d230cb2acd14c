# SE-Pon のビルド (Debian の mono-devel の mcs と resgen)
STUBS = build/Produire.Core.dll build/stubs/utopiat.Host.dll \
	build/stubs/utopiat.Control.dll build/stubs/Produire.WinControl.dll build/stubs/Produire.File.dll

all: build/SE-Pon.exe

build/Produire.Core.dll: stubs/Produire.Core.cs
build/Produire.Core.dll build/stubs/utopiat.Host.dll: stubs/Version-0.1.0.0.cs
$(filter-out %.Core.dll %.Host.dll,$(STUBS)): stubs/Version-1.0.0.0.cs
$(STUBS):
	mkdir -p build/stubs
	mcs -nologo -target:library -out:$@ $^

build/SE-Pon.PApplication.resources: src/SE-Pon.PApplication.resx $(STUBS)
	resgen $< $@

build/SE-Pon.exe: src/*.cs src/エスイーポン.rdrx build/SE-Pon.PApplication.resources
	mcs -nologo -target:winexe -out:$@ -r:System.Windows.Forms -r:build/Produire.Core.dll src/*.cs \
		-resource:build/SE-Pon.PApplication.resources -resource:src/エスイーポン.rdrx,SE-Pon.エスイーポン.rdrx

test: all
	bash tests/run.sh

.PHONY: all test
