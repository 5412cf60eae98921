/*
 * A test bench control. A three-column table puts two buttons on top, the RTF source and a
 * RichTextBox on the left, the canvas across two rows in the middle, and the tokenizer and
 * semantic logs on the right. The RTF-to-canvas button tokenizes the source, parses the tokens and
 * hands the resulting document view to the canvas. The other button runs the reverse parse over
 * this control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Galdetec.RichCombo
{
    /// <summary>
    /// RTF のコード、その描画、キャンバス、字句解析と意味解析のログを並べた部品。
    /// ボタン一つで RTF をキャンバスへ、もう一つでキャンバスを RTF へ変換します。
    /// </summary>
    public class UcRichCombo : UserControl
    {
        /// <summary>RTF のコード。</summary>
        public TextBox Rtf2Txt;
        /// <summary>RTF を描画したもの。</summary>
        public RichTextBox RichTextBox1;
        /// <summary>キャンバス。</summary>
        public UcRichCanvas UcRichCanvas1;
        /// <summary>字句解析のログ。</summary>
        public TextBox TokenizerTxt;
        /// <summary>意味解析のログ。</summary>
        public TextBox SemanticTxt;
        public Button RtfToCanvasBtn;
        public Button CanvasToRtfBtn;

        public UcRichCombo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// RTF コードを字句解析、意味解析して、キャンバスに表示します。字句解析に失敗したら、ポップアップ表示します。
        /// </summary>
        public void RtfToCanvas()
        {
            Tokenizer1Impl tokenizer = new Tokenizer1Impl();
            // The tokenizer reads line ends as a Windows text box gives them (CRLF); a text box
            // under Mono gives a bare LF for each typed line.
            tokenizer.Rtf = this.Rtf2Txt.Text.Replace("\r\n", "\n").Replace("\n", "\r\n");
            string failureMsg;
            bool succeeded = tokenizer.Tokenize(out failureMsg, true);
            // The log is shown before the success check, so a failed tokenize still leaves its log
            // visible.
            this.TokenizerTxt.Text = tokenizer.TokenizerResult.Log.ToString();
            if (!succeeded)
            {
                MessageBox.Show(this, failureMsg, "RTF→新テキストエリア　字句解析のエラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            SemanticParser1Impl parser = new SemanticParser1Impl();
            parser.Parse(tokenizer.TokenizerResult.Tokens, true);
            this.SemanticTxt.Text = parser.ResultParsing;

            // Coordinates of the new document view are computed before the scroll pane is
            // refreshed and the canvas repainted.
            this.UcRichCanvas1.DocView = parser.ResultDocView;
            this.UcRichCanvas1.DocView.RefreshCoordinate();
            this.UcRichCanvas1.RefreshScrollpane();
            this.UcRichCanvas1.Refresh();
        }

        private void RtfToCanvasBtn_Click(object sender, EventArgs e)
        {
            RtfToCanvas();
        }

        private void CanvasToRtfBtn_Click(object sender, EventArgs e)
        {
            new ReversedParseImpl().Parse(this, true);
        }

        private void InitializeComponent()
        {
            this.Rtf2Txt = new TextBox();
            this.RichTextBox1 = new RichTextBox();
            this.UcRichCanvas1 = new UcRichCanvas();
            this.TokenizerTxt = new TextBox();
            this.SemanticTxt = new TextBox();
            this.RtfToCanvasBtn = new Button();
            this.CanvasToRtfBtn = new Button();
            TableLayoutPanel table = new TableLayoutPanel();
            table.SuspendLayout();
            this.SuspendLayout();

            table.ColumnCount = 3;
            table.RowCount = 3;
            for (int i = 0; i < 3; i++)
            {
                table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.3F));
            }
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            table.Dock = DockStyle.Fill;

            this.RtfToCanvasBtn.Text = "RTF→キャンバス";
            this.RtfToCanvasBtn.Dock = DockStyle.Fill;
            this.RtfToCanvasBtn.Click += new EventHandler(this.RtfToCanvasBtn_Click);
            this.CanvasToRtfBtn.Text = "キャンバス→RTF";
            this.CanvasToRtfBtn.Dock = DockStyle.Fill;
            this.CanvasToRtfBtn.Click += new EventHandler(this.CanvasToRtfBtn_Click);

            foreach (TextBox txt in new TextBox[] { this.Rtf2Txt, this.TokenizerTxt, this.SemanticTxt })
            {
                txt.Multiline = true;
                txt.ScrollBars = ScrollBars.Both;
                txt.WordWrap = false;
                txt.Dock = DockStyle.Fill;
            }
            this.TokenizerTxt.ReadOnly = true;
            this.SemanticTxt.ReadOnly = true;
            this.RichTextBox1.Dock = DockStyle.Fill;
            this.UcRichCanvas1.Dock = DockStyle.Fill;

            table.Controls.Add(this.RtfToCanvasBtn, 0, 0);
            table.Controls.Add(this.CanvasToRtfBtn, 1, 0);
            table.Controls.Add(this.Rtf2Txt, 0, 1);
            table.Controls.Add(this.RichTextBox1, 0, 2);
            table.Controls.Add(this.UcRichCanvas1, 1, 1);
            table.SetRowSpan(this.UcRichCanvas1, 2);
            table.Controls.Add(this.TokenizerTxt, 2, 1);
            table.Controls.Add(this.SemanticTxt, 2, 2);

            this.Controls.Add(table);
            this.Name = "UcRichCombo";
            this.Size = new Size(900, 600);
            table.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
