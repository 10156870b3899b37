#!/bin/sh
# Stops what site/start.sh started (same WOXS_RUN).
RUN=${WOXS_RUN:-/tmp/woxs}
for p in nginx.pid.start fastcgi.pid sql.pid; do
    [ -f "$RUN/$p" ] && kill "$(cat "$RUN/$p")" 2>/dev/null
    rm -f "$RUN/$p"
done
exit 0
