/*
 * Shows the text of an unhandled exception object in an error message box with only an OK button.
 */
using System;
using System.Windows.Forms;

internal partial class MainClass
{
	// 処理されなかった例外を利用者に表示する
	static void HandleException (object sender, UnhandledExceptionEventArgs e)
	{
		MessageBox.Show (e.ExceptionObject.ToString (), "エスイーポン", MessageBoxButtons.OK, MessageBoxIcon.Error);
	}
}
