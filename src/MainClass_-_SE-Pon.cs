/*
 * Starts a script application from assemblies embedded as resources. The static constructor loads
 * five assemblies from the "SE-Pon.PApplication" resources into the shared list dictionary, keyed
 * by full name. It then hooks Resolve so that other assemblies are loaded from the same resources
 * on demand. Main prepares Windows Forms and calls RunCode. RunCode rebuilds the dictionary
 * through PluginManager, unhooks the resolver, registers the five assemblies as standard plugins,
 * configures a ScriptEngine and runs the script file read from the entry assembly.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using Produire;
using Produire.TypeModel;
using System.Windows.Forms;

internal partial class MainClass
{
	private static ScriptEngine se;

	#region Define_Dependency
	/// <summary>使用するアセンブリの一覧。判定に使用されます。</summary>
	public static Dictionary<string, Assembly> list = new Dictionary<string, Assembly> ();

	/// <summary>
	/// アセンブリの依存関係の解決をしているメソッド
	/// </summary>
	/// <param name="sender">イベント送信者</param>
	/// <param name="e">アセンブリの解決をする情報</param>
	/// <returns>解決したアセンブリ</returns>
	static Assembly Resolve(object sender, ResolveEventArgs e)
	{
	    string token = e.Name;
	    // The null entry is stored before loading, so a nested resolve for the same name returns
	    // null instead of recursing, and a failed load is not tried again.
	    if (!list.ContainsKey (token)) {
	        list [token] = null;
	        try {
	            Assembly ass = Assembly.Load ((byte[])MainClass.rm.GetObject (token));
	            // The assembly is stored under its own FullName, so the return below finds it only
	            // when the requested name equals that FullName.
	            list [ass.FullName] = ass;
	        } catch {}
	    }
	    return list [token];
	}
	#endregion

	#region Main
	//アプリケーション内で使われているリソースマネージャ
	static ResourceManager rm = new ResourceManager ("SE-Pon.PApplication"
	                                                 , typeof(MainClass).Assembly);

	// 埋め込まれたアセンブリを読み込み、依存関係の解決を登録する
	static MainClass ()
	{
		// Hooked first, so exceptions left unhandled later in the run reach HandleException.
		AppDomain.CurrentDomain.UnhandledException += HandleException;

		// These full names are also the resource keys, so each must match a resource entry exactly
		// or the load below fails.
		string[] names = {
			"utopiat.Host, Version=0.1.0.0"
			+ ", Culture=neutral, PublicKeyToken=cdfd51753ea89a11",
			"Produire.Core, Version=0.1.0.0"
			+ ", Culture=neutral, PublicKeyToken=cdfd51753ea89a11",
			"utopiat.Control, Version=1.0.0.0"
			+ ", Culture=neutral, PublicKeyToken=cdfd51753ea89a11",
			"Produire.WinControl, Version=1.0.0.0"
			+ ", Culture=neutral, PublicKeyToken=cdfd51753ea89a11",
			"Produire.File, Version=1.0.0.0"
			+ ", Culture=neutral, PublicKeyToken=cdfd51753ea89a11"
		};
		foreach (string name in names) {
			Assembly asm = Assembly.Load ((byte[])rm.GetObject (name));
			list [asm.FullName] = asm;
		}

		// Registered after the preload, so the five assemblies are already in the dictionary.
		AppDomain.CurrentDomain.AssemblyResolve += Resolve;
	}

	// アプリケーションエントリポイント
	[STAThread]
	public static void Main (string[] args)
	{
		System.Windows.Forms.Application.EnableVisualStyles();
		System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
		
		// アプリケーションを初期化
		RuntimeHelper.InitApp ();

		// MainClassを初期化する
		MainClass mainClass = new MainClass ();
		mainClass.RunCode (args);
	}

	/// <summary>
	/// 実行時に使用する情報を取得し、スクリプトを実行する
	/// </summary>
	/// <param name="args">起動に使われた引数</param>
	internal void RunCode (string[] args)
	{
		// リソースのアセンブリを取得する
		list = PluginManager.GetResourceAssemblies (list);
		// Unhooked once the dictionary is rebuilt, so Resolve no longer answers later load
		// requests.
		AppDomain.CurrentDomain.AssemblyResolve -= Resolve;
		PluginManager.LoadBaseLibrary ();
		PluginManager mp = new PluginManager ();
		// The key must be the same full-name string as above, or the lookup throws
		// KeyNotFoundException.
		mp.LoadAsStandard (list ["utopiat.Host, Version=0.1.0.0"
		                         + ", Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "utopiat.Host.dll");
		mp.LoadAsStandard (list ["Produire.Core, Version=0.1.0.0"
		                         + ", Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.Core.dll");
		mp.LoadAsStandard (list ["utopiat.Control, Version=1.0.0.0"
		                         + ", Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "utopiat.Control.dll");
		mp.LoadAsStandard (list ["Produire.WinControl, Version=1.0.0.0"
		                         + ", Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.WinControl.dll");
		mp.LoadAsStandard (list ["Produire.File, Version=1.0.0.0" +
		                         ", Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.File.dll");

		Assembly entry = Assembly.GetEntryAssembly ();

		ScriptEngine.SetMessageNotifierName ("Produire.CoreLibrary.WinFormMessageNotifier"
		                                     + ", Produire.WinControl, Version=1.0.0.0"
		                                     + ", Culture=neutral, PublicKeyToken=cdfd51753ea89a11");

		//ランタイムを作成し、実行する
		se = new ScriptEngine ();

		se.ApplicationArguments = args;

		se.SetDreamer ();

		//コントロールからプロデュースへの介入処理を作成する
		se.SetInvokeControl ();
		se.LoadAppResource ("SE-Pon.PApplication");

		// ファイルを読み込む
		ProduireFile pf = ProduireFile.Load (entry, "SE-Pon", "エスイーポン.rdrx");
		// If the script file is not found, RunCode returns without running anything and Main ends.
		if (pf != null) {
			// ランタイムを実行する
			se.Run (pf, mp);
		}
	}
	#endregion
}
