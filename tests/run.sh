#!/bin/bash
# 利用者と同じく SE-Pon を起動し、ランチャーがランタイムのスタンドインに渡したものを確かめる
out=$(xvfb-run -a mono build/SE-Pon.exe one two 2>&1)
passed=0 failed=0
check () {
	if [[ $out == *"$1"* ]]; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $1 が出力に無い: $out"; fi
}
check "エスイーポン.rdrx ("
check "; utopiat.Host.dll=utopiat.Host 0.1.0.0; Produire.Core.dll=Produire.Core 0.1.0.0; utopiat.Control.dll=utopiat.Control 1.0.0.0; Produire.WinControl.dll=Produire.WinControl 1.0.0.0; Produire.File.dll=Produire.File 1.0.0.0;"
check "args: one two"
echo "$passed passed, $failed failed"
[ $failed = 0 ]
