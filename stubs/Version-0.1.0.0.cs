// Produire ランタイムのスタンドインの版 (Produire.Core, utopiat.Host)
[assembly: System.Reflection.AssemblyVersion ("0.1.0.0")]
