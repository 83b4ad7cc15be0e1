#!/bin/bash
# Stand-in for AWS (EC2, CloudWatch, IAM): moto_server on 127.0.0.1:5000, seeded by seed.py, which
# then adds one point per metric and running instance each minute. Only the seeded key pair, printed
# and written to keys.txt here, is accepted. Stop it by killing this script's process.
cd "$(dirname "$0")"
rm -f keys.txt
INITIAL_NO_AUTH_ACTION_COUNT=3 moto_server -H 127.0.0.1 -p 5000 > moto.log 2>&1 &
server=$!
python3 seed.py &
seeder=$!
trap 'kill $seeder $server 2>/dev/null' EXIT
trap 'exit 0' TERM INT
wait $seeder
