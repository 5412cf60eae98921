/*
 * Holds one run of characters with a single style: foreground and background color, a font and a
 * list of character views. Text is set or appended from strings, where each '\n' becomes a newline
 * entry, or from an existing list of views. Save writes the colors, the font style values, the
 * size in half points and the text as attributes of one "str" element under the given parent. Load
 * does nothing, so values written by Save are not read back.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Xml;


namespace Galdetec.RichCombo
{
    /// <summary>
    /// 同一行に並ぶ文字のリスト
    /// </summary>
    public class StringSpanModelImpl
    {
        /// <summary>
        /// 前景色
        /// </summary>
        private System.Drawing.Color foreColor_;

        /// <summary>
        /// 文字の背景色
        /// </summary>
        private System.Drawing.Color backColor_;

        /// <summary>
        /// 文字のリスト
        /// </summary>
        private List<CharViewImpl> text_;

        /// <summary>
        /// フォント
        /// </summary>
        private System.Drawing.Font font_;

        // ------------------------------------------------------------
        // 基本機能
        // ------------------------------------------------------------

        /// <summary>
        /// 初期化
        /// </summary>
        public StringSpanModelImpl()
        {
            // A new run is black on white; the logging in ReversedParseImpl leaves exactly these
            // two colors out of its color list.
            this.ForeColor = Color.Black;
            this.BackColor = Color.White;
            this.text_ = new List<CharViewImpl>();
            // The font is set through SetFont because the Font property has no setter.
            this.SetFont(new Font("MS UI Gothic", 12, System.Drawing.FontStyle.Regular));
        }


        #region データの保存
        /// <summary>
        /// メタファイルを除く、背景色、フォント、などをXMLファイルに保存する。
        /// 
        /// ★呼出先で、例外キャッチしてください。
        /// </summary>
        /// <param name="spanElm">要素を新規追加する親要素</param>
        /// <param name="doc">ドキュメント</param>
        public void Save(XmlElement spanElm, XmlDocument doc)
        {
            // prefix
            XmlElement strElm = doc.CreateElement("str");

            //------------------------------------------------------------
            // 属性
            //------------------------------------------------------------


            // 背景色
            strElm.SetAttribute("back-r", this.BackColor.R.ToString());
            // Each color channel and its alpha are written as separate decimal attributes, so a
            // color can be stored without its own string form.
            strElm.SetAttribute("back-g", this.BackColor.G.ToString());
            strElm.SetAttribute("back-b", this.BackColor.B.ToString());
            strElm.SetAttribute("back-a", this.BackColor.A.ToString());

            // フォント・スタイル
            strElm.SetAttribute("bold", this.Font.Bold.ToString());           // System.Drawing.Color.ToString()はToStringでやっちゃ駄目
            strElm.SetAttribute("font-family", this.Font.FontFamily.Name);
            strElm.SetAttribute("fore-r", this.ForeColor.R.ToString());
            strElm.SetAttribute("fore-g", this.ForeColor.G.ToString());
            strElm.SetAttribute("fore-b", this.ForeColor.B.ToString());
            strElm.SetAttribute("fore-a", this.ForeColor.A.ToString());
            // The size is stored in half points: 10.5 points becomes 21. The value is written as
            // text and is not rounded.
            strElm.SetAttribute("half-size", (this.Font.SizeInPoints * 2).ToString());
            strElm.SetAttribute("italic", this.Font.Italic.ToString());
            strElm.SetAttribute("strikeout", this.Font.Strikeout.ToString());

            // テキスト
            StringBuilder tmp;
            {
                tmp = new StringBuilder();

                // Newline entries become a line break of the platform's newline form, and every
                // other entry adds its character; the whole run becomes one attribute value.
                foreach (CharViewImpl ch in this.Text)
                {
                    if (ch.Model.IsNewline)
                    {
                        tmp.AppendLine();
                    }
                    else
                    {
                        tmp.Append(ch.Model.Value);
                    }
                }
            }
            strElm.SetAttribute("text", tmp.ToString());

            // フォント・スタイル
            strElm.SetAttribute("underline", this.Font.Underline.ToString());



            // The element is appended only after all attributes are set; an exception on the way
            // leaves the parent unchanged.
            spanElm.AppendChild(strElm);
        }
        #endregion


        #region データの取込
        /// <summary>
        /// メタファイルを除く、背景色、フォント、などを、XMLファイルから取り込む。
        /// 
        /// ★呼出先で、例外キャッチしてください。
        /// </summary>
        /// <param name="elm">取込元の要素</param>
        public void Load(XmlElement elm)
        {
        }
        #endregion



        /// <summary>
        /// 改行を追加
        /// </summary>
        public void AddNewline()
        {
            // Newline entries are created with the second argument true, unlike ordinary
            // characters, which pass false.
            this.Text.Add(new CharViewImpl('鏡', true));
        }


        #region テキスト・制御コードリスト

        /// <summary>
        /// 長さ
        /// </summary>
        public int Length
        {
            get
            {
                // The length counts entries, and each newline counts as one entry.
                return this.Text.Count;
            }
        }


        /// <summary>
        /// 背景色のゲッター/セッター
        /// </summary>
        public System.Drawing.Color BackColor
        {
            get
            {
                return this.backColor_;
            }

            set
            {
                this.backColor_ = value;
            }
        }


        /// <summary>
        /// フォアカラーのゲッター/セッター
        /// </summary>
        public System.Drawing.Color ForeColor
        {
            get
            {
                return this.foreColor_;
            }

            set
            {
                this.foreColor_ = value;
            }
        }


        /// <summary>
        /// 文字
        /// </summary>
        public List<CharViewImpl> Text
        {
            get
            {
                // The property returns the live list, so changes made by callers are changes to
                // this run.
                return this.text_;
            }
        }


        /// <summary>
        /// テキスト設定
        /// </summary>
        /// <param name="value">テキスト</param>
        public void SetText(string value)
        {
            // SetText replaces the whole content, while AddText keeps it; both treat only '\n' as
            // a line break.
            this.Text.Clear();

            foreach (char c in value)
            {
                if ('\n' == c)
                {
                    this.AddNewline();
                }
                else
                {
                    // A carriage return is kept as an ordinary character, so "a\r\nb" gives four
                    // entries: 'a', '\r', a newline entry and 'b'.
                    this.Text.Add(new CharViewImpl(c, false));
                }
            }
        }


        /// <summary>
        /// テキスト追加
        /// </summary>
        /// <param name="value">追加して欲しいテキスト</param>
        public void AddText(string value)
        {
            foreach (char c in value)
            {
                if ('\n' == c)
                {
                    this.AddNewline();
                }
                else
                {
                    this.Text.Add(new CharViewImpl(c, false));
                }
            }
        }


        /// <summary>
        /// テキスト設定（直接に文字ビューを指定）
        /// </summary>
        /// <param name="value">文字ビューのリスト</param>
        public void SetText2(List<CharViewImpl> value)
        {
            // The given views are copied into the run's own list, so later changes to the caller's
            // list do not affect it, but the view objects themselves are shared.
            this.text_.Clear();
            this.text_.AddRange(value);
        }
        #endregion






        #region スタイルの設定
        /// <summary>
        /// フォントのゲッター/セッター
        /// </summary>
        public System.Drawing.Font Font
        {
            get
            {
                // The font is replaced only through SetFont or by the view's FontHalfsize setter,
                // which builds a new font.
                return this.font_;
            }
        }

        /// <summary>
        /// フォントのセッター
        /// </summary>
        /// <param name="value">新しいフォント</param>
        public void SetFont(System.Drawing.Font value)
        {
            this.font_ = value;
        }
        #endregion

    }
}
