#!/bin/bash
# Starts the store on http://127.0.0.1:$PORT/ (default 8080) under Mono: installs the scripts the bundles include from
# the npm registry, builds what changed, then starts the stand-in services of stubs/Services (port 8731),
# fastcgi-mono-server4 (port $FASTCGI_PORT, default 9000) and nginx in front of it, and stops them all when it ends.
# Usage: bash start.sh             serves until Ctrl+C
#        bash start.sh CMD ARGS... runs CMD once the home page answers, then stops everything (exits with CMD's status)
# Server logs go to .run/ (kept after the end); the site's own log to src/Yosemite/Web/App_Data/Logs.
set -euo pipefail
cd "$(dirname "$0")"
root=$PWD
web=$root/src/Yosemite/Web
run=$root/.run
PORT=${PORT:-8080}
FASTCGI_PORT=${FASTCGI_PORT:-9000}

pids=()
stop() {
    trap - EXIT INT TERM
    for pid in "${pids[@]}"; do kill "$pid" 2>/dev/null || true; done
    wait 2>/dev/null || true
}
trap stop EXIT
trap 'exit 130' INT TERM

# Scripts: jQuery 1.9.1 (its file name is what the setup bundle includes) and MVC's unobtrusive validation and Ajax.
[ -f node_modules/.package-lock.json ] && [ node_modules/.package-lock.json -nt package-lock.json ] || npm ci --no-audit --no-fund
mkdir -p "$web/Scripts/jQuery.mvc"
cp node_modules/jquery/jquery.js "$web/Scripts/jquery-1.9.1.js"
cp node_modules/jquery-validation/dist/jquery.validate.js \
   node_modules/jquery-validation-unobtrusive/dist/jquery.validate.unobtrusive.js \
   node_modules/jquery-ajax-unobtrusive/dist/jquery.unobtrusive-ajax.js "$web/Scripts/jQuery.mvc/"

dotnet build WebStore.slnx -nologo -v q

rm -rf "$run" && mkdir -p "$run/tmp"
export MONO_IOMAP=all
# Waits until the last started process listens on the given port; fails with its log if it ends first.
listening() {
    until (echo > "/dev/tcp/127.0.0.1/$1") 2>/dev/null; do
        kill -0 "${pids[-1]}" 2>/dev/null || { tail -n 20 "$2"; echo "start.sh: nothing listens on port $1" >&2; exit 1; }
        sleep 0.5
    done
}
if [ -f stubs/Services/Services.csproj ]; then
    mono stubs/Services/bin/Debug/net48/StandInServices.exe 8731 > "$run/services.log" 2>&1 & pids+=($!)
    listening 8731 "$run/services.log"
fi
fastcgi-mono-server4 /applications=/:"$web" /socket=tcp:127.0.0.1:$FASTCGI_PORT > "$run/fastcgi.log" 2>&1 & pids+=($!)
listening $FASTCGI_PORT "$run/fastcgi.log"
cat > "$run/nginx.conf" <<EOF
daemon off;
user $(id -un) $(id -gn);
worker_processes 1;
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events { worker_connections 256; }
http {
  access_log $run/access.log;
  client_body_temp_path $run/tmp/body;
  fastcgi_temp_path $run/tmp/fastcgi;
  proxy_temp_path $run/tmp/proxy;
  uwsgi_temp_path $run/tmp/uwsgi;
  scgi_temp_path $run/tmp/scgi;
  server {
    listen 127.0.0.1:$PORT;
    root $web;
    location / {
      fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_read_timeout 300s;
    }
  }
}
EOF
nginx -e "$run/nginx-error.log" -c "$run/nginx.conf" & pids+=($!)

listening $PORT "$run/nginx-error.log"
# The first request starts the application (and compiles its views), which takes a while under Mono.
curl -s -o /dev/null -m 300 "http://127.0.0.1:$PORT/" || true
echo "The store is at http://127.0.0.1:$PORT/"
if [ $# -gt 0 ]; then
    "$@"
else
    echo "Ctrl+C stops it."
    wait
fi
