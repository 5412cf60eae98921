/*
 * A WinForms user control edits one picture's properties: the caption mark it sits under, how its
 * file path is given, a crop cell in a rows-by-columns grid, a border flag and a zoom factor. The
 * path style comes from comboBox1, whose indexes 0, 1 and 2 become ParentMode 1 (relative to the
 * .tef folder), 2 (absolute) and 3 (relative to the img folder); every other index becomes -1.
 * SetFile fills the path and picks the style, and that selection change refreshes the folder
 * field. OK, or Return in any input, runs Entered, which closes the owning dialog with OK only
 * when the path resolves to an existing file. The control expects its form's Owner to be a Form1,
 * whose UcMain1.Contents supplies the .tef and img locations.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace TreeEditor
{
	/// <summary>
	/// 画像プロパティの編集
	/// </summary>
	public partial class UcPictureProperty3 : UserControl
	{
		/// <summary>
		/// マーク テキスト ボックス
		/// </summary>
		public string Mark { get { return this.markTxt.Text; } set { this.markTxt.Text = value; } }

		public UcPictureProperty3()
		{
			// The designer leaves comboBox1 unselected, so ParentMode is -1 until SetFile runs or
			// the user picks a style.
			this.InitializeComponent();
		}
        /// <summary>
        /// ファイル。
        /// </summary>
        public string GetFileLiteral()
        {
            // Only the three valid styles return the typed path unchanged; index 3 (the error
            // entry) or no selection gives a marker text instead.
            string result;

            switch (this.comboBox1.SelectedIndex)
            {
                case 0: result = this.fileTxt.Text; break;
                case 1: result = this.fileTxt.Text; break;
                case 2: result = this.fileTxt.Text; break;
                default:
                    result = "★エラーが発生しています。";
                    break;
            }
            return result;
        }

        /// <summary>
        /// 相対パスで読込みOK。
        /// </summary>
        public bool GetAbs(Contents contents, out string result_Out)
        {
            // The converted path is set before the existence check, so a caller such as Entered
            // can show it even when the result is false.
            result_Out = PictBox.LiteralToAbs(this.ParentMode, this.fileTxt.Text, contents);
            bool result;
            try
            {

                // True only when the converted path names an existing file; a folder path, an
                // empty path or a missing file all give false.
                if (System.IO.File.Exists(result_Out))
                {
                    result = true;
                }
                else
                {
                    //エラーにする。
                    result = false;
                }

            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// デザイナーの初期化時に呼ぶ。
        /// </summary>
        public void SetFile(string file, Contents contents, int parentMode)
        {

            //C:を含んではならない。

            switch (parentMode)
            {
                // Relative styles 1 and 3 refuse "C:" anywhere once the text is longer than two
                // characters; the text "C:" alone passes because 2 < 2 is false.
                case 1:
                    //C:があったらエラーにする。
                    if (2 < file.Length && 0 <= file.IndexOf("C:"))
                    {
                        throw new Exception("fileに「C:」という文字が含まれています。");
                    }
                    else
                    {
                        this.fileTxt.Text = file;
                        // Setting SelectedIndex raises comboBox1_SelectedIndexChanged, so
                        // RefreshImgFolder runs and needs ParentForm; the folder field updates
                        // only when the index actually changes.
                        this.comboBox1.SelectedIndex = 0;
                    }
                    break;
                // The search starts at index 1, so a leading drive is allowed: "C:\img\a.png"
                // passes, while "D:\C:\a.png" finds "C:" at 3 and throws.
                case 2:
                    //C:の先頭以外に、C:があったらエラーにする。
                    if (3 < file.Length && 0 < file.IndexOf("C:", 1))
                    {
                        throw new Exception("fileに「C:」という文字が先頭以外に含まれています。");
                    }
                    else
                    {
                        this.fileTxt.Text = file;
                        this.comboBox1.SelectedIndex = 1;
                    }
                    break;
                case 3:
                    //C:があったらエラーにする。
                    if (2 < file.Length && 0 <= file.IndexOf("C:"))
                    {
                        throw new Exception("fileに「C:」という文字が含まれています。");
                    }
                    else
                    {
                        this.fileTxt.Text = file;
                        this.comboBox1.SelectedIndex = 2;
                    }
                    break;
                // Any other parentMode infers the style from the path itself: an empty string
                // gives style 1, a path that TryImageToRel can make relative to the img folder
                // gives style 3 with the relative text stored, and anything else is kept as an
                // absolute path in style 2.
                default:
                    if (file == "")
                    {
                        this.fileTxt.Text = "";
                        this.comboBox1.SelectedIndex = 0;
                    }
                    else
                    {
                        //C:があったらエラーにする。
                        string imgFolderPath_Rel;
                        if (Util_Path.TryImageToRel(file, contents, out imgFolderPath_Rel))
                        {
                            if (2 < file.Length && 0 <= file.IndexOf("C:"))
                            {
                                throw new Exception("fileに「C:」という文字が含まれています。");
                            }
                            else
                            {
                                // The relative form is stored here, not the incoming path.
                                this.fileTxt.Text = imgFolderPath_Rel;
                                this.comboBox1.SelectedIndex = 2;
                            }
                        }
                        else
                        {
                            //C:の先頭以外に、C:があったらエラーにする。
                            if (3 < file.Length && 0 < file.IndexOf("C:", 1))
                            {
                                throw new Exception("fileに「C:」という文字が先頭以外に含まれています。");
                            }
                            else
                            {
                                this.fileTxt.Text = file;
                                this.comboBox1.SelectedIndex = 1;
                            }
                        }
                    }

                    break;
            }








        }

		private void okBtn_Click(object sender, EventArgs e)
		{
            // OK and Return in each input share Entered, so the validation lives in one place.
            this.Entered();
        }

		private void markTxt_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
                this.Entered();
            }
		}

        private void fileTxt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.Entered();
            }
        }
        /// <summary>
        /// These values match the designer defaults: a 1-by-1 grid whose only cell is column 0, row
        /// 0.
        /// </summary>
        private void clearCropBtn_Click(object sender, EventArgs e)
        {
            this.rowsTxt.Text = "1";
            this.columnsTxt.Text = "1";
            this.rowTxt.Text = "0";
            this.columnTxt.Text = "0";
        }

        private void clearZoomBtn_Click(object sender, EventArgs e)
        {
            this.zoomTxt.Text = "1.0";
        }


        /// <summary>
        /// Maps the combo index to the style number used by SetFile, GetAbs and button1_Click;
        /// index 3 or -1 gives -1, which button1_Click ignores and with which GetFileLiteral and
        /// RefreshImgFolder show error texts.
        /// </summary>
        public int ParentMode
        {
            get {
                int result;
                switch (this.comboBox1.SelectedIndex)
                {
                    case 0: result = 1; break;
                    case 1: result = 2; break;
                    case 2: result = 3; break;
                    default: result = -1; break;
                }
                return result;
            }
        }

        /// <summary>
        /// TryParse leaves 0 on text it cannot read, so "abc" or an empty box reads as 0 rather
        /// than throwing; the same holds for Row, Columns and Column.
        /// </summary>
        public int Rows { get { int result; Int32.TryParse(this.rowsTxt.Text, out result); return result; } set { this.rowsTxt.Text = value.ToString(); } }

        public int Row { get { int result; Int32.TryParse(this.rowTxt.Text, out result); return result; } set { this.rowTxt.Text = value.ToString(); } }

        public int Columns { get { int result; Int32.TryParse(this.columnsTxt.Text, out result); return result; } set { this.columnsTxt.Text = value.ToString(); } }

        public int Column { get { int result; Int32.TryParse(this.columnTxt.Text, out result); return result; } set { this.columnTxt.Text = value.ToString(); } }

        /// <summary>
        /// Parsing and formatting both use the current culture, and unreadable text reads as 0
        /// rather than the default 1.0.
        /// </summary>
        public double Zoom { get { double result; Double.TryParse(this.zoomTxt.Text, out result); return result; } set { this.zoomTxt.Text = value.ToString(); } }

        public bool Border { get { return this.borderChk.Checked; } set { this.borderChk.Checked = value; } }

        private void UcPictureProperty3_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            // Five gold frames are drawn behind the controls, each numbered at its top-left
            // corner: 1 around the mark row, 2 around the style, folder and file fields, and 3, 4
            // and 5 around the crop inputs, the border and zoom inputs, and the OK button.
            Pen pen = new Pen( Brushes.Gold,3);
            Font font = new System.Drawing.Font("MS UI Gothic", 16, FontStyle.Bold);


            Rectangle rect = new Rectangle(10, 10, 620, 80);
            g.DrawRectangle(pen, rect);
            g.DrawString("1", font, Brushes.Gold, new Point(rect.X + 5, rect.Y + 5));

            rect = new Rectangle(10, 100, 620, 190);
            g.DrawRectangle(pen, rect);
            g.DrawString("2", font, Brushes.Gold, new Point(rect.X + 5, rect.Y + 5));

            using (Font bigFont = new Font("MS UI Gothic", 32, FontStyle.Bold))
            {
                // With frame 2 at (10, 100), the word is drawn at (250, 170), between the style
                // combo and the folder field.
                g.DrawString("そして", bigFont, Brushes.Gold, new Point(rect.X + 240, rect.Y + 70));
            }

            rect = new Rectangle(10, 300, 200, 200);
            g.DrawRectangle(pen, rect);
            g.DrawString("3", font, Brushes.Gold, new Point(rect.X + 5, rect.Y + 5));

            rect = new Rectangle(220, 300, 200, 200);
            g.DrawRectangle(pen, rect);
            g.DrawString("4", font, Brushes.Gold, new Point(rect.X + 5, rect.Y + 5));

            rect = new Rectangle(430, 300, 200, 200);
            g.DrawRectangle(pen, rect);
            g.DrawString("5", font, Brushes.Gold, new Point(rect.X + 5, rect.Y + 5));

            // The pen and fonts are made on every paint, so they are released here.
            pen.Dispose();
            font.Dispose();
        }

        private void columnsTxt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.Entered();
            }
        }

        private void rowsTxt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.Entered();
            }
        }

        private void columnTxt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.Entered();
            }
        }

        private void rowTxt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.Entered();
            }
        }

        private void borderChk_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.Entered();
            }
        }

        private void zoomTxt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.Entered();
            }
        }

        private void Entered()
        {
            // Entered assumes the hosting form's Owner is a Form1; the cast throws otherwise.
            Form1 editor = (Form1)this.ParentForm.Owner;
            string abs;
            if (this.GetAbs( editor.UcMain1.Contents, out abs ))
            {
                // Setting DialogResult on a form shown with ShowDialog closes it, and the caller
                // can then read Mark, GetFileLiteral, Rows, Zoom and the rest.
                this.ParentForm.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                // On failure the dialog stays open and the message shows both the typed path and
                // the converted absolute path that was checked.
                StringBuilder message = new StringBuilder();
                message.AppendLine("入力したファイルパスを確認してください。");
                message.AppendLine();
                message.AppendLine("入力された、imgフォルダーからの相対パス（優先）を、ファイルパスにした場合、");
                message.AppendLine("ファイルを読み込めませんでした。");
                message.AppendLine();
                message.AppendLine("パス欄\u3000\u3000\u3000\u3000=[" + fileTxt.Text + "]");
                message.AppendLine("変換後絶対パス=[" + abs + "]");

                MessageBox.Show(
                    this,
                    message.ToString(),
                    "警告",
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Hand
                    );
            }
         }

        private void button1_Click(object sender, EventArgs e)
        {
            switch (this.ParentMode)
            {
                // Style 1 opens the browser in the folder of the .tef file and keeps the choice
                // only as the relative form TryCutTefToRel gives; on failure the path field is
                // cleared.
                case 1:
                    {
                        Form1 editor = (Form1)this.ParentForm.Owner;

                        OpenFileDialog openFileDialog1 = new OpenFileDialog();
                        openFileDialog1.FileName = "default.png";
                        openFileDialog1.InitialDirectory = System.IO.Directory.GetParent(editor.UcMain1.Contents.TefAbs).FullName;
                        openFileDialog1.Filter = "すべてのファイル(*.*)|*.*";
                        openFileDialog1.FilterIndex = 1;
                        openFileDialog1.Title = "相対パスで指定したい画像ファイルを、選択してください";
                        // RestoreDirectory puts the process's current directory back after the
                        // dialog closes, so browsing does not shift later relative file calls.
                        openFileDialog1.RestoreDirectory = true;

                        if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            string file_cut;
                            if (Util_Path.TryCutTefToRel( openFileDialog1.FileName, editor.UcMain1.Contents, out file_cut ))
                            {
                                this.fileTxt.Text = file_cut;
                            }
                            else
                            {
                                MessageBox.Show(
                                    this,
                                    "よく分からないエラー\n.tefがあるフォルダーの中の相対パスを開こうとしたら絶対パスだった。",
                                    "警告",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Question
                                    );
                                this.fileTxt.Text = "";
                            }
                        }
                    }
                    break;
                // Style 2 starts in the img folder but stores the chosen file's full absolute path
                // unchanged.
                case 2:
                    {
                        Form1 editor = (Form1)this.ParentForm.Owner;

                        OpenFileDialog openFileDialog1 = new OpenFileDialog();
                        openFileDialog1.FileName = "default.png";
                        // imgフォルダー（イメージフォルダー）を返します
                        openFileDialog1.InitialDirectory = Util_Path.GetImgFolder( editor.UcMain1.Contents );
                        openFileDialog1.Filter = "すべてのファイル(*.*)|*.*";
                        openFileDialog1.FilterIndex = 1;
                        openFileDialog1.Title = "絶対パスで指定したい画像ファイルを選択してください";
                        openFileDialog1.RestoreDirectory = true;
                        if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            this.fileTxt.Text = openFileDialog1.FileName;
                        }
                    }
                    break;
                // Style 3 stores the path relative to the img folder, and falls back to the
                // absolute path when the chosen file lies outside it.
                case 3:
                    {
                        Form1 editor = (Form1)this.ParentForm.Owner;

                        OpenFileDialog openFileDialog1 = new OpenFileDialog();
                        openFileDialog1.FileName = "default.png";
                        // imgフォルダー（イメージフォルダー）を返します
                        openFileDialog1.InitialDirectory = Util_Path.GetImgFolder( editor.UcMain1.Contents );
                        openFileDialog1.Filter = "すべてのファイル(*.*)|*.*";
                        openFileDialog1.FilterIndex = 1;
                        openFileDialog1.Title = "相対パスで指定したい画像ファイルを、imgフォルダーの下から選択してください";
                        openFileDialog1.RestoreDirectory = true;
                        if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            //絶対パスの文字列から、相対パスに変更して、画像ファイル欄に代入するだけ。
                            string rel;
                            if(Util_Path.TryImageToRel( openFileDialog1.FileName, editor.UcMain1.Contents, out rel ))
                            {
                                this.fileTxt.Text = rel;
                            }
                            else
                            {
                                //imgフォルダーの下ではなかった。
                                this.fileTxt.Text = openFileDialog1.FileName;
                            }
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// 選択中の指定の仕方に応じて、フォルダー欄を更新する。
        /// </summary>
        public void RefreshImgFolder()
        {
            // ParentForm must be set when this runs, as setting the combo index in SetFile can
            // trigger it; only a missing Owner returns early.
            Form1 editor = (Form1)this.ParentForm.Owner;
            if (null == editor)
            {
                return;
            }

            switch (this.comboBox1.SelectedIndex)
            {
                case 0:
                    //.tefファイルの置いてあるフォルダーを表示する。
                    this.imgFolderTxt.Text = System.IO.Directory.GetParent( editor.UcMain1.Contents.TefAbs ).FullName + "\\";
                    break;
                case 1:
                    //なし
                    this.imgFolderTxt.Text = "";
                    break;
                case 2:
                    //imgフォルダーを表示する。
                    this.imgFolderTxt.Text = editor.UcMain1.Contents.WorkProjectFolder + "\\img\\";
                    break;
                default:
                    //エラー
                    this.imgFolderTxt.Text = "1～3の中から選択してください。";
                    break;
            }

        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshImgFolder();
        }
    }
}
