#!/usr/bin/env bash
# 构建全部项目并运行全部测试（Linux：dotnet SDK 编译 net48，Mono 运行，Xvfb 提供显示）
set -euo pipefail
cd "$(dirname "$0")"
dotnet build JaltaVio.OTSClient.slnx
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
cd tests/JaltaVio.OTSClient.Tests/bin/Debug/net48
rm -f test.log test.rc test.pid
(set +e; xvfb-run -a sh -c 'echo $$ > test.pid; exec mono "$0" JaltaVio.OTSClient.Tests.dll -noshadow' "$runner" > test.log 2>&1; echo $? > test.rc) &
# Mono 卸载测试域时偶尔卡在程序仍未完成的网络请求上：测试全部跑完 60 秒后仍未退出，就结束它，按输出判定结果
finished=""
while [ ! -f test.rc ]; do
  if [ -z "$finished" ] && grep -q '^  Finished:' test.log; then finished=$SECONDS; fi
  if [ -n "$finished" ] && (( SECONDS - finished > 60 )); then kill "$(cat test.pid)"; fi
  sleep 2
done
cat test.log
if [ -n "$finished" ] && ! grep -q '\[FAIL\]' test.log && grep -q '^  Finished:' test.log; then exit 0; fi
exit "$(cat test.rc)"
