#!/usr/bin/env bash
# 构建全部项目并运行全部测试（Linux：dotnet SDK 编译 net48，Mono 运行，Xvfb 提供显示）
set -euo pipefail
cd "$(dirname "$0")"
dotnet build JaltaVio.OTSClient.slnx
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
cd tests/JaltaVio.OTSClient.Tests/bin/Debug/net48
failed=0
# 程序的状态多为静态（窗体、计时器、后台线程），每个测试类在各自的进程里运行
# 子进程式的测试（更新、重启）偶有超时：失败的测试类再运行一次，两次都失败才算失败
run_class() {
  rm -f test.log
  # 运行器在自己的进程组里（setsid，组号即 $!），它与它启动的进程（主程序、替身服务器）结束时只结束这一组
  setsid xvfb-run -a mono "$runner" JaltaVio.OTSClient.Tests.dll -noshadow -class "JaltaVio.OTSClient.Tests.$cls" > test.log 2>&1 &
  local group=$! rc=0 finished="" started=$SECONDS
  # Mono 卸载测试域时偶尔卡在程序仍未完成的网络请求上：测试跑完 60 秒后仍未退出，就结束它，按输出判定结果
  # 测试中途卡住（Mono 偶尔等不到本机套接字写完的回调）的，5 分钟后结束它，算失败，再运行一次
  while kill -0 "$group" 2>/dev/null; do
    if [ -z "$finished" ] && grep -qs '^  Finished:' test.log; then finished=$SECONDS; fi
    if [ -n "$finished" ] && (( SECONDS - finished > 60 )); then kill -- "-$group"; fi
    if [ -z "$finished" ] && (( SECONDS - started > 300 )); then kill -- "-$group"; fi
    sleep 1
  done
  wait "$group" || rc=$?
  kill -- "-$group" 2>/dev/null || true  # 这个测试类留下的进程
  cat test.log
  if [ -n "$finished" ] && ! grep -q '\[FAIL\]' test.log; then return 0; fi
  [ "$rc" = 0 ]
}
for cls in $(cd ../../../ && ls *Tests.cs | sed 's/\.cs$//'); do
  run_class || run_class || { echo "FAILED: $cls"; failed=1; }
done
exit $failed
