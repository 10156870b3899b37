#!/bin/sh
# Starts the WOXS site: the SQL Server stand-in (stubs/SqlServer) with site/sql scripts, fastcgi-mono-server4 and
# nginx on 127.0.0.1. Settings (environment): WOXS_PORT (8080), WOXS_FCGI_PORT (9000), WOXS_SQL_PORT (14330, 0 = do
# not start the stand-in), WOXS_ROOT (site folder served, default this folder), WOXS_RUN (pids, logs, data;
# default /tmp/woxs). Stop with site/stop.sh (same WOXS_RUN).
set -e
SITE=$(cd "$(dirname "$0")" && pwd)
REPO=$(dirname "$SITE")
PORT=${WOXS_PORT:-8080}
FCGI=${WOXS_FCGI_PORT:-9000}
SQLPORT=${WOXS_SQL_PORT:-14330}
ROOT=${WOXS_ROOT:-$SITE}
RUN=${WOXS_RUN:-/tmp/woxs}
mkdir -p "$RUN"

[ -f "$SITE/bin/WOXS.dll" ] || dotnet build "$SITE/WOXS.csproj" -nologo -v q

if [ "$SQLPORT" != "0" ]; then
    STUB=$(ls "$REPO"/stubs/SqlServer/bin/*/net10.0/SqlServerStub.dll 2>/dev/null | head -n 1)
    if [ -z "$STUB" ]; then
        dotnet build "$REPO/stubs/SqlServer/SqlServerStub.csproj" -nologo -v q
        STUB="$REPO/stubs/SqlServer/bin/Debug/net10.0/SqlServerStub.dll"
    fi
    : > "$RUN/sql.log"
    dotnet "$STUB" --port "$SQLPORT" --data "$RUN/sqldata" --login woxs:woxs \
        --script "WOXS=$SITE/sql/schema.sql" --script "WOXS=$SITE/sql/seed.sql" >"$RUN/sql.log" 2>&1 &
    echo $! > "$RUN/sql.pid"
    i=0; until grep -q "^Listening" "$RUN/sql.log"; do
        i=$((i+1)); [ $i -lt 300 ] || { cat "$RUN/sql.log"; exit 1; }; sleep 0.1
    done
fi

fastcgi-mono-server4 --applications=/:"$ROOT" --socket=tcp:127.0.0.1:"$FCGI" --logfile="$RUN/fastcgi.log" \
    --loglevels=Standard >"$RUN/fastcgi.out" 2>&1 &
echo $! > "$RUN/fastcgi.pid"

sed -e "s|@RUN@|$RUN|g" -e "s|@ROOT@|$ROOT|g" -e "s|@PORT@|$PORT|g" -e "s|@FCGI@|$FCGI|g" \
    "$SITE/nginx.conf" > "$RUN/nginx.conf"
nginx -c "$RUN/nginx.conf" -e "$RUN/nginx-error.log" >"$RUN/nginx.out" 2>&1 &
echo $! > "$RUN/nginx.pid.start"

i=0; until curl -s -o /dev/null -f "http://127.0.0.1:$PORT/Login.aspx"; do
    i=$((i+1)); [ $i -lt 120 ] || { echo "site not answering on $PORT" >&2; tail -20 "$RUN/fastcgi.log" >&2; exit 1; }; sleep 0.5
done
echo "WOXS site on http://127.0.0.1:$PORT/"
