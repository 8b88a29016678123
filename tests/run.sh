#!/usr/bin/env bash
# Builds the program, stubs/ and tests/ and runs every test. Starts what the tests need: the log
# database (MariaDB on this machine, loaded fresh from ObsaTia/sql/log.sql) and an X display.
set -euo pipefail
cd "$(dirname "$0")/.."
if ! mariadb -u root -e "select 1" >/dev/null 2>&1; then
    service mariadb start
fi
mariadb -u root -e "DROP DATABASE IF EXISTS production_log"
mariadb -u root < ObsaTia/sql/log.sql
dotnet build ControlRoom.sln
xvfb-run -a -s "-screen 0 1280x1024x24" dotnet test ControlRoom.sln --no-build "$@"
