/*
 * Builds the editor window around a UcMain for one .tef file, with a menu that opens the picture
 * property dialog or a read-only copy of the text area. The picture settings last confirmed with
 * OK live in this form's fields, so each opening of the dialog starts from the last accepted
 * values, and a cancelled dialog changes none of them.
 */
using System;
using System.Windows.Forms;

namespace TreeEditor
{
    /// <summary>
    /// エディターの窓。
    /// </summary>
    public class Form1 : Form
    {
        public UcMain UcMain1;

        // 最後に確定した画像プロパティー
        private string pictFile_ = "";
        private int pictMode_ = 0;
        private string mark_ = "[0]";
        private int rows_ = 1, columns_ = 1, row_ = 0, column_ = 0;
        private double zoom_ = 1.0;
        private bool border_ = false;

        public Form1(string tef)
        {
            this.UcMain1 = new UcMain(new Contents(tef));
            this.UcMain1.Dock = DockStyle.Fill;
            MenuStrip menu = new MenuStrip();
            menu.Items.Add("画像のプロパティー", null, (sender, e) => OpenPictureProperty());
            menu.Items.Add("読取専用で別窓に開く", null, (sender, e) => OpenReadonly());
            // WinForms docks the controls added last first, so the menu, added after UcMain, takes
            // the top strip and the fill-docked UcMain gets the rest.
            this.Controls.Add(this.UcMain1);
            this.Controls.Add(menu);
            this.MainMenuStrip = menu;
            this.ClientSize = new System.Drawing.Size(1000, 650);
            this.Text = this.UcMain1.Contents.TefAbs;
        }

        /// <summary>
        /// 画像プロパティーのダイアログを、最後に確定した値で開きます。OK で閉じたら、その値を覚えます。
        /// </summary>
        public DialogResult OpenPictureProperty()
        {
            using (DlgPictureProperty3 dlg = new DlgPictureProperty3())
            {
                UcPictureProperty3 uc = dlg.UcPictureProperty3;
                // SetFile reads ParentForm.Owner through the mode combo, so the owner comes first.
                dlg.Owner = this;
                uc.SetFile(pictFile_, this.UcMain1.Contents, pictMode_);
                uc.Mark = mark_;
                uc.Rows = rows_;
                uc.Columns = columns_;
                uc.Row = row_;
                uc.Column = column_;
                uc.Zoom = zoom_;
                uc.Border = border_;

                // ShowDialog blocks until the dialog closes; any result but OK leaves every stored
                // value as it was.
                DialogResult result = dlg.ShowDialog(this);
                if (DialogResult.OK == result)
                {
                    mark_ = uc.Mark;
                    pictMode_ = uc.ParentMode;
                    // The value read back from GetFileLiteral is the one that the next opening
                    // passes to SetFile as its file.
                    pictFile_ = uc.GetFileLiteral();
                    rows_ = uc.Rows;
                    columns_ = uc.Columns;
                    row_ = uc.Row;
                    column_ = uc.Column;
                    zoom_ = uc.Zoom;
                    border_ = uc.Border;
                }
                return result;
            }
        }

        /// <summary>
        /// テキストエリアの RTF を、読取専用の別窓に表示します。
        /// </summary>
        public Form OpenReadonly()
        {
            UcReadonly viewer = new UcReadonly();
            viewer.Dock = DockStyle.Fill;
            Form window = new Form();
            window.Text = "読取専用";
            window.Controls.Add(viewer);
            window.Show(this);
            // Under Mono a box given RTF before its window exists keeps the text and drops the formatting.
            viewer.Rtf = this.UcMain1.UcRichCombo1.RichTextBox1.Rtf;
            // The window is not disposed here; this form owns it, and it is returned to the
            // caller.
            return window;
        }
    }
}
