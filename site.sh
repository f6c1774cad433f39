#!/usr/bin/env bash
# Starts (or stops) the whole site on this machine: MariaDB with the DAL's schema, procedures and seed,
# Mono's FastCGI server on the web root, and nginx in front of it.
#   ./site.sh start   build, start everything, print the URL
#   ./site.sh stop    stop what start started
# PORT (default 8080) is the web port; DB_PORT (default 3307) must match Web.config.
set -euo pipefail
ROOT="$(cd "$(dirname "$0")" && pwd)"
RUN="$ROOT/.run"
PORT="${PORT:-8080}"
DB_PORT="${DB_PORT:-3307}"
FCGI_PORT="${FCGI_PORT:-9009}"
WEBROOT="$ROOT/ObteVel.QPProxyWeb/src"
DB="mariadb --protocol=socket -S $RUN/mysqld.sock -uroot"

stop() {
    [ -f "$RUN/nginx.pid" ] && nginx -p "$RUN" -c "$RUN/nginx.conf" -s stop 2>/dev/null || true
    [ -f "$RUN/fcgi.pid" ] && kill "$(cat "$RUN/fcgi.pid")" 2>/dev/null || true
    [ -f "$RUN/mysqld.pid" ] && kill "$(cat "$RUN/mysqld.pid")" 2>/dev/null || true
    for i in $(seq 1 30); do
        [ -S "$RUN/mysqld.sock" ] || [ -e "/proc/$(cat "$RUN/mysqld.pid" 2>/dev/null || echo 0)" ] || break
        sleep 0.5
    done
    rm -f "$RUN"/*.pid
}

start() {
    stop
    mkdir -p "$RUN"
    dotnet build "$ROOT/ObteVel.QPProxyWeb/ObteVel.ProxyWeb.csproj" -nologo -v q

    # MariaDB: a private data dir, anew each start, loaded with the DAL's SQL files
    rm -rf "$RUN/db"
    mariadb-install-db --no-defaults --datadir="$RUN/db" --user=root --auth-root-authentication-method=normal \
        --lower-case-table-names=1 > "$RUN/db-install.log" 2>&1
    mariadbd --no-defaults --datadir="$RUN/db" --user=root --bind-address=127.0.0.1 --port="$DB_PORT" \
        --socket="$RUN/mysqld.sock" --pid-file="$RUN/mysqld.pid" --lower-case-table-names=1 \
        --sql-mode=MSSQL,STRICT_TRANS_TABLES --character-set-server=utf8mb4 --collation-server=utf8mb4_general_ci \
        --log-error="$RUN/mysqld.err" > /dev/null 2>&1 &
    for i in $(seq 1 60); do $DB -e 'select 1' > /dev/null 2>&1 && break; sleep 0.5; done
    $DB -e 'create database obtevel'
    for f in "$ROOT"/ObteVel.DAL/sql/*.sql; do
        $DB obtevel < "$f"
    done

    # Mono FastCGI on the web root, nginx in front
    fastcgi-mono-server4 --applications="/:$WEBROOT" --socket="tcp:127.0.0.1:$FCGI_PORT" \
        --logfile="$RUN/fcgi.log" --loglevels=Standard > "$RUN/fcgi.out" 2>&1 &
    echo $! > "$RUN/fcgi.pid"
    cat > "$RUN/nginx.conf" <<CONF
user root;
worker_processes 1;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events { worker_connections 64; }
http {
    access_log $RUN/nginx-access.log;
    client_body_temp_path $RUN/nginx-body;
    fastcgi_temp_path $RUN/nginx-fastcgi;
    proxy_temp_path $RUN/nginx-proxy;
    uwsgi_temp_path $RUN/nginx-uwsgi;
    scgi_temp_path $RUN/nginx-scgi;
    server {
        listen 127.0.0.1:$PORT;
        server_name localhost;
        charset utf-8;
        root $WEBROOT;
        location / {
            index Login.aspx;
            fastcgi_index Login.aspx;
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_param SERVER_NAME \$host;
        }
    }
}
CONF
    nginx -p "$RUN" -c "$RUN/nginx.conf"
    for i in $(seq 1 120); do
        curl -sf -o /dev/null "http://localhost:$PORT/Login.aspx" && break
        sleep 1
    done
    echo "The site runs at http://localhost:$PORT/Login.aspx"
}

case "${1:-start}" in
    start) start ;;
    stop) stop ;;
    *) echo "usage: $0 start|stop" >&2; exit 2 ;;
esac
