F = -r:System.Windows.Forms

test: bin/Tests.exe
	xvfb-run -a mono bin/Tests.exe

bin/Tests.exe: tests/*.cs bin/SmokeTestAddin.dll
	mcs -out:$@ $(F) -r:bin/Host.exe -r:bin/SmokeTestAddin.dll tests/*.cs

bin/SmokeTestAddin.dll: src/*.cs bin/Host.exe
	mcs -t:library -out:$@ $(F) -r:bin/Host.exe src/*.cs

bin/Host.exe: stubs/Host.cs
	mkdir -p bin
	mcs -out:$@ $(F) stubs/Host.cs
