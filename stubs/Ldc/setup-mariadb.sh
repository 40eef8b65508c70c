#!/usr/bin/env bash
# Stand-in setup for the LDC server: starts MariaDB on this machine and creates the database, login and tables of ldc.sql.
set -euo pipefail
cd "$(dirname "$0")"
service mariadb start >/dev/null
for i in $(seq 1 30); do mariadb -e "SELECT 1" >/dev/null 2>&1 && break; sleep 1; done
mariadb < ldc.sql
