#!/usr/bin/env bash
# The Chinook music store's commands: setup, test, web, stop, app PAGE-ADDRESS.
set -e
cd "$(dirname "$0")"
web=$PWD/003_ChinookMusicStoreAppWeb
address=http://127.0.0.1:8080/
case "$1" in
setup)
    for tool in mono fastcgi-mono-server4 nginx pg_ctlcluster curl; do
        command -v $tool >/dev/null || missing=1
    done
    if [ -n "$missing" ]; then
        apt-get update
        DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete mono-fastcgi-server4 nginx-light postgresql curl
    fi
    service postgresql start
    runuser -u postgres -- psql -q -v ON_ERROR_STOP=1 -c "DROP DATABASE IF EXISTS chinook" -c "DROP ROLE IF EXISTS chinook" \
        -c "CREATE ROLE chinook LOGIN PASSWORD 'chinook'" -c "CREATE DATABASE chinook OWNER chinook"
    PGPASSWORD=chinook psql -q -h 127.0.0.1 -U chinook -d chinook -v ON_ERROR_STOP=1 -f 001_ChinookEDM/sql/chinook.sql
    ;;
web)
    dotnet build -v q -nologo 003_ChinookMusicStoreAppWeb
    fastcgi-mono-server4 /applications=/:$web /socket=tcp:127.0.0.1:9000 >/tmp/chinook-fastcgi.log 2>&1 &
    cat >/tmp/chinook-nginx.conf <<CONF
pid /tmp/chinook-nginx.pid;
error_log /tmp/chinook-nginx.log;
events {}
http {
    server {
        listen 127.0.0.1:8080;
        root $web;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:9000;
        }
    }
}
CONF
    nginx -c /tmp/chinook-nginx.conf
    # Ready once the service answers a query.
    timeout 120 bash -c "until curl -sf -o /dev/null -H 'SOAPAction: /GetArtists' -d {} ${address}ChinookMusicStoreApp-Web-ChinookDomainService.svc; do sleep 1; done"
    echo "The web application answers at $address"
    ;;
stop)
    nginx -c /tmp/chinook-nginx.conf -s stop 2>/dev/null && while [ -e /tmp/chinook-nginx.pid ]; do sleep 0.2; done
    pkill -f fastcgi-mono-server4 || true
    ;;
test)
    "$0" web
    trap '"$0" stop' EXIT
    CHINOOK_WEB=$address dotnet test tests
    ;;
app)
    dotnet build -v q -nologo 002_ChinookMusicStoreApp
    mono 002_ChinookMusicStoreApp/bin/Debug/Stubs.exe "${2:-$address}"
    ;;
*)
    echo "usage: $0 setup|test|web|stop|app [page address]" >&2
    exit 2
    ;;
esac
