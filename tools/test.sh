#!/usr/bin/env bash
# The README's test command: starts the Samba AD DC when it is not running, then builds and runs
# the tests against it.
set -euo pipefail
cd "$(dirname "$0")/.."
bash tools/samba-dc.sh
source tools/env.sh
dotnet test AdmPwd.slnx "$@"
