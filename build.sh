#!/usr/bin/env bash
# 构建全部项目并运行全部测试（Linux：dotnet SDK 编译 net48，Mono 运行，Xvfb 提供显示）
set -euo pipefail
cd "$(dirname "$0")"
dotnet build JaltaVio.OTSClient.slnx
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
cd tests/JaltaVio.OTSClient.Tests/bin/Debug/net48
xvfb-run -a mono "$runner" JaltaVio.OTSClient.Tests.dll -noshadow
