#!/usr/bin/env bash
# Sets up this Debian machine as root (packages, MariaDB, the SQL Server stand-in), builds, then
#   bash run.sh test    runs all the tests under Xvfb
#   bash run.sh start   starts SelmeLia on the current DISPLAY
set -euo pipefail
cd "$(dirname "$0")"
PACKAGES="mono-complete libgdiplus xvfb xauth fonts-wqy-microhei mariadb-server tesseract-ocr tesseract-ocr-eng python3"

if ! dpkg -s $PACKAGES > /dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $PACKAGES
fi

# MariaDB plays the MySQL server of eye and holds dalnerex for the SQL Server stand-in.
mariadb-admin ping > /dev/null 2>&1 || service mariadb start
mariadb -e "ALTER USER root@localhost IDENTIFIED VIA mysql_native_password USING PASSWORD('YOUR_DB_PASSWORD') OR unix_socket"
mariadb < db/eye.sql
mariadb < db/dalnerex.sql

dotnet build SelmeLia.sln

# The SQL Server stand-in on 127.0.0.1:1433.
if ! (exec 3<> /dev/tcp/127.0.0.1/1433) 2> /dev/null; then
    setsid nohup mono stubs/TdsServer/bin/Debug/net48/TdsServer.exe > stubs/TdsServer/bin/TdsServer.log 2>&1 < /dev/null &
    for i in $(seq 50); do (exec 3<> /dev/tcp/127.0.0.1/1433) 2> /dev/null && break; sleep 0.2; done
fi

case "${1:-}" in
    test) xvfb-run -a dotnet test SelmeLia.sln --no-build ;;
    start) cd src/bin/Debug/net48 && exec mono SelmeLia.exe ;;
    *) echo "usage: bash run.sh test|start" >&2; exit 2 ;;
esac
