// Produire ランタイム (Produire.Core) のスタンドイン。本物は作者のクローズドなエンジンであり、
// これはランチャーが呼ぶメンバーだけを持ち、プロデルのコードは実行せず、渡されたものを報告する。
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using Produire.TypeModel;

namespace Produire
{
	public static class RuntimeHelper
	{
		public static void InitApp () {}
	}

	public class PluginManager
	{
		// 標準ライブラリのファイル名と読み込んだアセンブリ (読み込んだ順)
		internal List<KeyValuePair<string, Assembly>> standards = new List<KeyValuePair<string, Assembly>> ();

		// 入口アセンブリの *.PApplication リソースに埋め込まれたアセンブリを、リソースの名前で加える
		public static Dictionary<string, Assembly> GetResourceAssemblies (Dictionary<string, Assembly> list)
		{
			Dictionary<string, Assembly> result = new Dictionary<string, Assembly> (list);
			Assembly entry = Assembly.GetEntryAssembly ();
			foreach (string res in entry.GetManifestResourceNames ()) {
				if (!res.EndsWith (".PApplication.resources"))
					continue;
				using (ResourceReader reader = new ResourceReader (entry.GetManifestResourceStream (res))) {
					foreach (DictionaryEntry d in reader) {
						string name = new AssemblyName ((string)d.Key).Name;
						result [(string)d.Key] = list.Values.FirstOrDefault (a => a != null && a.GetName ().Name == name)
							?? Assembly.Load ((byte[])d.Value);
					}
				}
			}
			return result;
		}

		public static void LoadBaseLibrary () {}

		public void LoadAsStandard (Assembly asm, string fileName)
		{
			standards.Add (new KeyValuePair<string, Assembly> (fileName, asm));
		}
	}

	public class ScriptEngine
	{
		public string[] ApplicationArguments;

		public static void SetMessageNotifierName (string name) {}
		public void SetDreamer () {}
		public void SetInvokeControl () {}
		public void LoadAppResource (string name) {}

		// エンジンの代わりに、スクリプト・標準ライブラリ・引数を一行で書き出す
		public void Run (ProduireFile file, PluginManager plugins)
		{
			string line = file.Name + " (" + file.Size + " bytes)";
			foreach (KeyValuePair<string, Assembly> p in plugins.standards)
				line += "; " + p.Key + "=" + p.Value.GetName ().Name + " " + p.Value.GetName ().Version;
			Console.WriteLine (line + "; args: " + string.Join (" ", ApplicationArguments));
		}
	}
}

namespace Produire.TypeModel
{
	public class ProduireFile
	{
		public string Name;
		public long Size;

		// asm に埋め込まれたスクリプト ns.name を開く。無ければ null
		public static ProduireFile Load (Assembly asm, string ns, string name)
		{
			using (Stream s = asm.GetManifestResourceStream (ns + "." + name)) {
				if (s == null)
					return null;
				return new ProduireFile { Name = name, Size = s.Length };
			}
		}
	}
}
