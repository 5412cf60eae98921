/*
 * Turns the opened .tef path into an absolute path and derives from it a work folder under the
 * application's folder.
 */
using System.IO;
using System.Windows.Forms;

namespace TreeEditor
{
    /// <summary>
    /// 開いている .tef ファイルと、その作業フォルダー。
    /// </summary>
    public class Contents
    {
        public Contents(string tef)
        {
            this.TefAbs = Path.GetFullPath(tef);
            // For example C:\docs\a.tef gives the startup folder plus work\a, with the extension
            // dropped.
            this.WorkProjectFolder = Path.Combine(Path.Combine(Application.StartupPath, "work"), Path.GetFileNameWithoutExtension(this.TefAbs));
        }

        /// <summary>.tef ファイルの絶対パス。</summary>
        public string TefAbs { get; private set; }

        /// <summary>TreeEditor.exe があるフォルダー/work/.tef ファイル名</summary>
        public string WorkProjectFolder { get; private set; }
    }
}
