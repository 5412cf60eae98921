/*
 * Entry point: turns on visual styles, makes controls default to GDI text rendering, then runs the
 * message loop on Form1 until it closes.
 */
using System;
using System.Windows.Forms;

namespace Galdetec.TreeBox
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
