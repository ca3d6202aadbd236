#!/usr/bin/env bash
# Stand-in for the MySQL 8 server that the Dapper SQL is written for: Debian's MariaDB 10.11, taught
# MySQL 8's default collation utf8mb4_0900_ai_ci (named by the position-table SQL), started on
# localhost, with the user gbjl (password gbjl) for TCP connections.
set -e
if ! command -v mariadbd >/dev/null; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server >/dev/null
fi
index=$(mariadbd --verbose --help 2>/dev/null | awk '$1 == "character-sets-dir" {print $2}')Index.xml
grep -q utf8mb4_0900_ai_ci "$index" || sed -i 's|</charsets>|<charset name="utf8mb4"><collation name="utf8mb4_0900_ai_ci" id="255"><rules><reset>a</reset><i>a</i></rules></collation></charset>\n</charsets>|' "$index"
mariadb-admin ping --silent 2>/dev/null || service mariadb start >/dev/null
mariadb -e "CREATE USER IF NOT EXISTS gbjl@localhost IDENTIFIED BY 'gbjl'; GRANT ALL ON *.* TO gbjl@localhost"
