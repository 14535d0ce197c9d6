#!/usr/bin/env bash
# Starts MariaDB when it is not running, loads db/quavazo.sql (again: it keeps the rows) and makes
# the user that the connection strings name: quavazo, password quavazo, on localhost.
set -e
cd "$(dirname "$0")"
if ! mysqladmin ping >/dev/null 2>&1; then
    mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
    (mysqld_safe --user=mysql >/dev/null 2>&1 &)
    for i in $(seq 60); do mysqladmin ping >/dev/null 2>&1 && break; sleep 1; done
fi
mysql -uroot < quavazo.sql
for host in localhost 127.0.0.1; do
    mysql -uroot -e "CREATE USER IF NOT EXISTS 'quavazo'@'$host' IDENTIFIED BY 'quavazo';
        GRANT ALL ON quavazo.* TO 'quavazo'@'$host';"
done
