#!/usr/bin/env bash
# Installs what is missing with apt, starts MariaDB, loads the schema and builds SYS_IE, its
# tests and IE.
set -euo pipefail
cd "$(dirname "$0")/.."
need=()
for package in mono-devel libmono-system-windows-forms4.0-cil xvfb xauth mariadb-server; do
  dpkg -s "$package" >/dev/null 2>&1 || need+=("$package")
done
if [ ${#need[@]} -gt 0 ]; then
  apt-get update -q
  DEBIAN_FRONTEND=noninteractive apt-get install -y -q "${need[@]}"
fi
mysqladmin ping >/dev/null 2>&1 || service mariadb start
mysql -u root < SYS_IE/schema.sql
dotnet build tests/SYS_IE.Tests.csproj -c Release
dotnet build src/IE.csproj -c Release
