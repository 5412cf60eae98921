/*
 * Starts a Windows Forms application with visual styles enabled and runs Form1 as the main window
 * until it closes.
 */
using System;
using System.Windows.Forms;
using Galdetec.Layout;

namespace Galdetec.RichCombo
{
	static class Program
	{
		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main()
		{        
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
		}
	}
}
