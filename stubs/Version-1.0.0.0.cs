// Produire ランタイムのスタンドインの版 (utopiat.Control, Produire.WinControl, Produire.File)
[assembly: System.Reflection.AssemblyVersion ("1.0.0.0")]
