#!/bin/bash
# Stand-in for a user's proxy, used by the tests of the proxy settings: Debian's squid on
# 127.0.0.1:8899, which lets through only the Basic credentials tester / proxysecret and answers
# 407 to any others. Runs until killed.
dir=$(mktemp -d)
chmod 755 "$dir"
printf 'tester:%s\n' "$(openssl passwd -1 proxysecret)" > "$dir/passwd"
chmod 644 "$dir/passwd"
cat > "$dir/squid.conf" <<EOF
http_port 127.0.0.1:8899
pid_filename none
cache_log /dev/null
access_log none
cache deny all
shutdown_lifetime 1 second
auth_param basic program /usr/lib/squid/basic_ncsa_auth $dir/passwd
acl users proxy_auth REQUIRED
http_access allow users
http_access deny all
EOF
exec squid -N -f "$dir/squid.conf"
