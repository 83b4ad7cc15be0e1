#!/bin/bash
# Builds everything and runs all tests against the AWS stand-in (stubs/aws/start.sh) and the proxy
# stand-in (stubs/aws/proxy.sh), and stops both after.
set -e
cd "$(dirname "$0")/.."
dotnet build tests/AmazonEC2Monitoring.Tests -c Release
rm -f stubs/aws/keys.txt
bash stubs/aws/start.sh > stubs/aws/start.log 2>&1 &
standin=$!
bash stubs/aws/proxy.sh > stubs/aws/proxy.log 2>&1 &
proxy=$!
trap 'kill $standin $proxy' EXIT
# Seeded once the key pair is written; stops here if the stand-in died.
while [ ! -f stubs/aws/keys.txt ]; do kill -0 $standin; sleep 0.5; done
AWS_ENDPOINT_URL=http://127.0.0.1:5000 xvfb-run -a mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" \
    tests/AmazonEC2Monitoring.Tests/bin/Release/net48/AmazonEC2Monitoring.Tests.dll -parallel none -noshadow
