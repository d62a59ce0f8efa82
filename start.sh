#!/usr/bin/env bash
# Starts the programs here, under Mono (see the README):
#   ./start.sh bar-service start|stop      the BAR back end (007) under mono-service, port 52020
#   ./start.sh alert-service start|stop    the alert back end (023) under mono-service, port 52021
#   ./start.sh bar-console | alert-console the consoles (a display is needed: xvfb-run -a ./start.sh ...)
#   ./start.sh tally                       the Tally stand-in on http://localhost:9000/
# Mono keeps the machine registry in files under MONO_REGISTRY_PATH; the services' settings
# (DatabasePath, ConnectionString) are written there when missing. Databases live under DATA.
set -e
cd "$(dirname "$0")"
export MONO_IOMAP=all MONO_REGISTRY_PATH=${MONO_REGISTRY_PATH:-/var/lib/zalviria/registry}
DATA=${DATA:-/var/lib/zalviria}

settings() { # product database-file
  local key=$MONO_REGISTRY_PATH/LocalMachine/software/zalviria/$1
  [ -f "$key/values.xml" ] && grep -q DatabasePath "$key/values.xml" && return
  mkdir -p "$key" "$DATA/$1"
  echo "<values><value name=\"DatabasePath\" type=\"string\">$DATA/$1</value><value name=\"ConnectionString\" type=\"string\">Data Source={0}/$2;Enlist=False</value></values>" > "$key/values.xml"
}

service() { # project exe product database-file start|stop
  local lock=/tmp/zalviria-$3.lock
  if [ "$5" = stop ]; then kill "$(cat $lock)"; return; fi
  dotnet build -v q "$1" >/dev/null
  settings "$3" "$4"
  [ -f "$DATA/$3/$4" ] || cp "$(dirname "$1")/bin/Debug/Sys/$4" "$DATA/$3/$4"
  mkdir -p /usr/lib/mono/4.5/Temp
  # In a session of its own, as under a service manager: ending the starter's terminal, job or
  # process group does not end the service.
  (cd "$(dirname "$1")/bin/Debug" && setsid mono-service -l:$lock -d:. "$2")
}

case "$1" in
  bar-service) service ZalviriaBARServices/ZalviriaBARServices.csproj Zalviria.BAR.Services.exe bar BAR.s3db "$2" ;;
  alert-service) service ZalviriaAlertServicesDataService/ZalviriaAlertServicesDataService.csproj Zalviria.Alert.Services.DataServiceHost.exe alert Alert.s3db "$2" ;;
  bar-console) dotnet build -v q ZalviriaBARConsoleAPPForms/ZalviriaBARConsoleAPPForms.csproj >/dev/null
    settings bar BAR.s3db; exec mono ZalviriaBARConsoleAPPForms/bin/Debug/Zalviria.BAR.Console.APP.exe ;;
  alert-console) dotnet build -v q ZalviriaAlertConsoleAPPForms/ZalviriaAlertConsoleAPPForms.csproj >/dev/null
    settings alert Alert.s3db; exec mono ZalviriaAlertConsoleAPPForms/bin/Debug/Zalviria.Alert.Console.APP.exe ;;
  tally) dotnet build -v q stubs/TallyServer/TallyServer.csproj >/dev/null; exec mono stubs/TallyServer/bin/Debug/TallyServer.exe ;;
  *) sed -n 2,6p "$0"; exit 2 ;;
esac
