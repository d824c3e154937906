#!/usr/bin/env bash
# Starts MariaDB on 127.0.0.1 when it is not running and loads the schema of each database (db/*.sql).
set -euo pipefail
cd "$(dirname "$0")"
if ! mysqladmin ping --silent 2>/dev/null; then
	mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld 2>/dev/null || true
	(mysqld_safe --bind-address=127.0.0.1 --lower-case-table-names=1 >/dev/null 2>&1 &)
	for i in $(seq 1 60); do mysqladmin ping --silent 2>/dev/null && break; sleep 1; done
fi
# root with no password over TCP, the default of ConnectionStore.xml
mysql -uroot -e "ALTER USER 'root'@'localhost' IDENTIFIED VIA unix_socket OR mysql_native_password USING PASSWORD(''); FLUSH PRIVILEGES;"
for f in *.sql; do
	[ -e "$f" ] || continue
	db="${f%.sql}"
	mysql -uroot -e "CREATE DATABASE IF NOT EXISTS \`$db\`"
	mysql -uroot "$db" < "$f"
done
