/*
 * Holds the Contents of the open .tef file and fills itself with one rich text combo control,
 * which Form1 reaches to copy its RTF into the read-only window.
 */
using System.Windows.Forms;
using Galdetec.RichCombo;

namespace TreeEditor
{
    /// <summary>
    /// エディターの本体。テキストエリアと、開いている .tef ファイル。
    /// </summary>
    public class UcMain : UserControl
    {
        /// <summary>テキストエリア。</summary>
        public UcRichCombo UcRichCombo1;

        public UcMain(Contents contents)
        {
            this.Contents = contents;
            this.UcRichCombo1 = new UcRichCombo();
            this.UcRichCombo1.Dock = DockStyle.Fill;
            this.Controls.Add(this.UcRichCombo1);
        }

        public Contents Contents { get; private set; }
    }
}
