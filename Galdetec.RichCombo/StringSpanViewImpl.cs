/*
 * Presents one styled run of characters as a span on the canvas, wrapping a StringSpanModelImpl
 * that holds the text, colors and font. Alongside the model it keeps what painting needs: brushes
 * for both colors, a location and height, a mouse-over flag and the span's position in the
 * document. ContainsIndex tests a document index against that position and the run's length. Text
 * can be turned into a string with line breaks, or into a short preview of at most 16 characters,
 * and the font size can be read and set in half points.
 */
using System;
using System.Drawing;
using System.Text;

namespace Galdetec.RichCombo
{
    /// <summary>
    /// 同一行に並ぶ文字のリスト
    /// </summary>
    public class StringSpanViewImpl : Span
    {
        /// <summary>
        /// モデル
        /// </summary>
        private StringSpanModelImpl model_;

        /// <summary>
        /// 背景色
        /// </summary>
        private System.Drawing.Brush paintsBackBrush_;

        /// <summary>
        /// 前景色
        /// </summary>
        private System.Drawing.Brush paintsForeBrush_;

        /// <summary>
        /// このスパンの大きさと位置
        /// </summary>
        private Point paintsLocation_;
        /// <summary>
        /// Only the height is stored; the width is summed from the character views each time Bounds
        /// is read.
        /// </summary>
        private int paintsHeight_;

        /// <summary>
        /// このスパンにマウスが乗っているかどうか
        /// </summary>
        private bool isMouseOvered_;

        /// <summary>
        /// このスパンの始点から終点の位置
        /// </summary>
        private Char2Position pos_;

        // ------------------------------------------------------------
        // 基本機能
        // ------------------------------------------------------------


        /// <summary>
        /// 初期化
        /// </summary>
        public StringSpanViewImpl()
        {
            // A new span starts at index 0, black on white, matching the default colors of its
            // model.
            this.model_ = new StringSpanModelImpl();
            this.Pos = new Char2Position(0, 0, 0);
            this.PaintsBackBrush = Brushes.White;
            // The brushes are set apart from the model colors; ImportStyleFrom copies both, so
            // they stay in step when styles are copied between spans.
            this.PaintsForeBrush = Brushes.Black;

            // dummy
            this.SetBounds(new System.Drawing.Point(), 0, 0);
        }


        // ------------------------------------------------------------
        // メソッド
        // ------------------------------------------------------------

        /// <summary>
        /// 渡されたインデックスがこのスパンの中にあればtrue
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <returns>含んでいればtrue</returns>
        public bool ContainsIndex(int index)
        {
            // The range is half-open: with Pos.Index 5 and a length of 3 it contains 5, 6 and 7
            // but not 8. An empty span contains no index.
            return (Pos.Index <= index && index < Pos.Index + this.Length);
        }

        /// <summary>
        /// 渡された本文スパンのスタイルをコピーする
        /// </summary>
        /// <param name="src">スタイルの取得先</param>
        public void ImportStyleFrom(StringSpanViewImpl src)
        {
            // The colors are copied as values; the brushes and the font are assigned by reference,
            // so both spans then use the same brush and font objects.
            this.Model.BackColor = src.Model.BackColor;
            this.PaintsBackBrush = src.PaintsBackBrush;

            this.Model.ForeColor = src.Model.ForeColor;
            this.PaintsForeBrush = src.PaintsForeBrush;

            this.Model.SetFont(src.Model.Font);
        }


        // ------------------------------------------------------------
        // プロパティ
        // ------------------------------------------------------------

        // --------------------
        // 要素
        // --------------------

        /// <summary>
        /// 長さ
        /// </summary>
        public int Length
        {
            get
            {
                // The length is the count of model entries, so a newline counts as one.
                return this.Model.Text.Count;
            }
        }


        // --------------------
        // 文字列
        // --------------------

        /// <summary>
        /// 文字列
        /// </summary>
        /// <returns>文字列化した値</returns>
        public override string ToString()
        {
            StringBuilder rslt = new StringBuilder();

            // Newline entries become a line break in the platform's form; all other entries add
            // their character.
            foreach (CharViewImpl char_view in this.Model.Text)
            {
                if (char_view.Model.IsNewline)
                {
                    rslt.AppendLine();
                }
                else
                {
                    rslt.Append(char_view.Model.Value);
                }
            }

            return rslt.ToString();
        }


        /// <summary>
        /// デバッグ用の文字列化
        /// </summary>
        /// <returns>デバッグ用文字列</returns>
        public string ToDebug()
        {
            // Runs longer than 16 entries are cut to their first 16 characters. Newline entries
            // are not turned into line breaks here; their stored character is appended as it is.
            if (16 < this.Model.Text.Count)
            {
                StringBuilder rslt = new StringBuilder();
                for (int i = 0; i < 16; i++)
                {
                    rslt.Append(this.Model.Text[i].Model.Value);
                }
                return rslt.ToString();
            }
            else
            {
                StringBuilder rslt = new StringBuilder();
                foreach (CharViewImpl ch in this.Model.Text)
                {
                    rslt.Append(ch.Model.Value);
                }
                return rslt.ToString();
            }
        }

        /// <summary>
        /// モデル
        /// </summary>
        public StringSpanModelImpl Model
        {
            get { return model_; }
            set { model_ = value; }
        }

        /// <summary>
        /// フォント・サイズ（半角単位）
        /// </summary>
        public int FontHalfsize
        {
            get
            {
                // The size in points is doubled and truncated: 10.5 points gives 21, and 10.7
                // points gives 21 as well.
                return (int)(this.Model.Font.SizeInPoints * 2.0f);
            }
            set
            {
                int halfsize = value;

                // Values below 2 are raised to 2, so the smallest font set here is 1 point; family
                // and style are kept.
                if (halfsize < 2)
                {
                    halfsize = 2;
                }

                // An odd half-size keeps its half point: 21 becomes 10.5pt, and reading it back
                // gives 21.
                this.Model.SetFont(
                    new Font
                        (
                        this.Model.Font.FontFamily,
                        halfsize / 2.0f,
                        this.Model.Font.Style
                        )
                    );
            }
        }

        /// <summary>
        /// 背景色
        /// </summary>
        public Brush PaintsBackBrush
        {
            get { return this.paintsBackBrush_; }
            set { this.paintsBackBrush_ = value; }
        }

        /// <summary>
        /// 前景色
        /// </summary>
        public Brush PaintsForeBrush
        {
            get { return this.paintsForeBrush_; }
            set { this.paintsForeBrush_ = value; }
        }

        /// <summary>
        /// このスパンの大きさと位置
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                int width = 0;

                // The width is recomputed on every read from the current character views, so it
                // follows text changes without a separate update.
                foreach (CharViewImpl charView in this.Model.Text)
                {
                    width += charView.Bounds.Width;
                }

                Size size = new Size(width, this.paintsHeight_);
                return new Rectangle(this.paintsLocation_, size);
            }
        }

        /// <summary>
        /// 大きさと位置のセット
        /// </summary>
        /// <param name="location">場所</param>
        /// <param name="noUseWidth">（無効値）</param>
        /// <param name="height">高さ</param>
        public void SetBounds(Point location, int noUseWidth, int height)
        {
            // The width argument is ignored; the width always comes from the characters.
            this.paintsLocation_ = location;
            this.paintsHeight_ = height;
        }

        /// <summary>
        /// 高さのセット
        /// </summary>
        /// <param name="height">高さ</param>
        public void SetHeight(int height)
        {
            this.paintsHeight_ = height;
        }

        /// <summary>
        /// このスパンにマウスがのっているかどうか
        /// </summary>
        public bool IsMouseOvered
        {
            get
            {
                return this.isMouseOvered_;
            }
        }

        /// <summary>
        /// このスパンにマウスがのっているかどうか
        /// </summary>
        /// <param name="value">マウスがの乗っているか否か</param>
        public void SetMouseOvered(bool value)
        {
            this.isMouseOvered_ = value;
        }

        /// <summary>
        /// 文字が始まる位置と終わる位置
        /// </summary>
        public Char2Position Pos
        {
            get { return pos_; }
            set { pos_ = value; }
        }
    }
}
