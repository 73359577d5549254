; Sample setup script for the example: Example sample.iss <output folder>
[Setup]
AppName=Sample
Author=Example Maker
TargetPlatform=ARM
DefaultDirName={pf}\Sample
Description=A sample of the install builder
SetupFile=EncodedXml

[Files]
Source: "files\Sample.exe"; DestDir: "{app}"; Flags: "Shared SelfRegister"
Source: "files\Readme.txt"; DestDir: "{app}"
Source: "files\docs\*.txt"; DestDir: "{app}\Docs"

[Icons]
Name: "{Programs}\Sample"; Filename: "{app}\Sample.exe"

[Registry]
Root: HKLM; Subkey: "Software\Sample"; ValueType: string; ValueName: Path; ValueData: "{app}"
Root: HKLM; Subkey: "Software\Sample"; ValueType: multisz; ValueName: Folders; ValueData: "Docs{break}Data"
Root: HKLM; Subkey: "Software\Sample"; ValueType: dword; ValueName: Runs; ValueData: "42"
Root: HKCU; Subkey: "Software\Sample\Window"; ValueType: binary; ValueName: Placement; ValueData: "1A2B3C4D"
