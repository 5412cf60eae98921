/*
 * Starts the Windows Forms application and opens Form1 on a file path taken from the command line.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace TreeEditor
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。引数は開く .tef ファイルです。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Without arguments, default.tef in the executable's folder is used; arguments after
            // the first are ignored.
            Application.Run(new Form1(0 < args.Length ? args[0] : Path.Combine(Application.StartupPath, "default.tef")));
        }
    }
}
