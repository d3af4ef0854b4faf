#!/bin/sh
# 替身：Windows 的 gdi32.dll。在程序集的 .config（$1）里让 Mono 把 gdi32 交给程序旁的 libgdi32.so
# （Mono 自带的 /etc/mono/config 把 gdi32 映射到 libgdiplus，那里没有 GetDeviceCaps 等函数）；已写过则不再写
f="$1"
[ -f "$f" ] || printf '<?xml version="1.0" encoding="utf-8"?>\n<configuration>\n</configuration>\n' > "$f"
grep -q 'dllmap dll="i:gdi32' "$f" && exit 0
sed -i 's#</configuration>#  <dllmap dll="i:gdi32" target="libgdi32.so" os="!windows" />\n  <dllmap dll="i:gdi32.dll" target="libgdi32.so" os="!windows" />\n</configuration>#' "$f"
