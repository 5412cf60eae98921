/*
 * Turns the body tokens of an RTF text into spans on pr.ResultDocView. Bold, italic, underline,
 * strikeout, half-point size, fore and back colour and the chosen font family are kept as fields.
 * Control words change these fields, and the current state is stamped onto a span whenever plain
 * text or a \par arrives. Pending text sits in the span passed by reference, which is handed to
 * Util_Parser.Flush at paragraph, picture and text boundaries. Colour and font numbers are looked
 * up in the tables SemanticParser1Impl collected from the header, so the header has to be parsed
 * first. While a PictParserImpl is set after \pict, tokens are forwarded to it instead.
 */
using System;
using System.Linq;
using System.Drawing;

namespace Galdetec.RichCombo
{
    /// <summary>
    /// RTFのドキュメント（header付属のpard以降）の字句解析意味解析用buffer
    /// </summary>
    public class DocumentParserImpl
    {

        /// <summary>
        /// These defaults are the state a body starts in: 24 half-points is 12 pt, black on white.
        /// The same black and white are what \cf0 and \highlight0 restore.
        /// </summary>
        public DocumentParserImpl()
        {
            this.LastFontHalfsize = 24;
            this.ForeColor = Color.Black;
            this.BackColor = Color.White;
        }

        /// <summary>
        /// ドキュメントの中身を解析します。画像の要素の中では、画像解析のための字句解析意味解析用buffer pictP_に解析させます。
        /// </summary>
        /// <param name="spn"></param>
        /// <param name="token"></param>
        /// <param name="isUnderstand"></param>
        /// <param name="pr"></param>
        public void Parse(ref StringSpanViewImpl spn, Token1Impl token, ref bool isUnderstand, SemanticParser1Impl pr)
        {
            // While a picture parser is set, every token goes to it, braces and control words
            // included, and none of the branches below run. It is set by the \pict branch further
            // down.
            if (null != this.PictP)
            {
                //----------------------------
                // ドキュメントが画像の要素に遭遇した
                //----------------------------
                this.PictP.Parse(token, ref isUnderstand, pr);
            }
            else if ("{" == token.Text)
            {
                // Braces are only logged. No formatting is saved or restored at group boundaries,
                // so a \b inside a group still applies to text after that group's closing brace.
                pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※ドキュメントの中の何らかの要素が始まるかっこ");
                isUnderstand = true;

            }
            else if ("}" == token.Text)
            {
                pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※ドキュメントの中の何らかの要素が終わる閉じかっこ");
                isUnderstand = true;

            }
            //-------------------------
            // 制御ワードが来た
            //-------------------------
            else if (token.Text.StartsWith("\\"))
            {
                // Toggle words are compared exactly, so \b0 and \b never shadow each other. A form
                // such as \b1 matches no branch and stays not understood.
                if ("\\b0" == token.Text)
                {
                    this.IsBold = false;
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※太字終了");
                    isUnderstand = true;
                }
                else if ("\\b" == token.Text)
                {
                    this.IsBold = true;
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※太字開始");
                    isUnderstand = true;
                }
                else if (Util_Parser.TokenPattern(@"^\\cf[0-9]+", token.Text, out this.controlWord_))
                {
                    /*//
\cf1: 色。\cf0が「デフォルトの色」で、次にカラーテーブルが出てくる「\cf1」以下は色番号1番。
                    //*/
                    this.numberText_ = this.controlWord_.Substring("\\cf".Length);
                    int number;
                    // The first three characters of controlWord_, the \cf prefix, are dropped to
                    // leave the digits. Example: \cf2 gives "2", so ForeColor becomes the entry at
                    // list position 2. If the digits do not fit an int, TryParse fails and the
                    // colour is left unchanged, though the word still counts as understood.
                    if (int.TryParse(this.numberText_, out number))
                    {
                        if (0 == number)
                        {
                            this.ForeColor = Color.Black;
                        }
                        else
                        {
                            // Zero is handled above, so any other number reads Header9_colortbl at
                            // that position. The three-component Color.FromArgb gives an opaque
                            // colour.
                            ColorItemImpl info = pr.Header9_colortbl[number];
                            this.ForeColor = Color.FromArgb(info.R, info.G, info.B);
                        }
                    }
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※文字色");
                    isUnderstand = true;
                }
                else if (Util_Parser.TokenPattern(@"^\\f[0-9]+", token.Text, out this.controlWord_))
                {
                    /*//
フォント番号。
                    //*/
                    this.numberText_ = this.controlWord_.Substring("\\f".Length);
                    // A fresh FontinfoImpl is stored on every \fN; its Name gets the family taken
                    // from the header font table, and later text and \par spans start from it.
                    this.Fontinfo = new FontinfoImpl();
                    int number;
                    // The digits are used as a position in Header7_fonttbl, not matched against
                    // FontinfoImpl.Number. So \f1 picks the second entry the table parsers added.
                    if (int.TryParse(this.numberText_, out number))
                    {
                        // A span is created when none is pending so that the font can be set on
                        // it. The font chosen here stays with that span until it is flushed.
                        if (null == spn) spn = new StringSpanViewImpl();

                        // An out-of-range number or a null entry leaves the new Fontinfo with its
                        // empty Name. Later text and \par spans then keep the span's own font
                        // family.
                        if (number < pr.Header7_fonttbl.Count)
                        {
                            FontinfoImpl sourceInfo = pr.Header7_fonttbl[number];
                            if (null != sourceInfo)
                            {
                                string family = sourceInfo.Name;// フォントテーブルに書いてあるフォント・ファミリーの名前をセットします
                                if ("" == family) // 未使用なら、なんとかします
                                {
                                    // An entry whose name is empty falls back to the family of
                                    // DocumentViewImpl.DEFAULT_FONT.
                                    family = DocumentViewImpl.DEFAULT_FONT.Name;
                                }
                                // Size and style are fixed at 12 pt regular here. The bold,
                                // italic, underline and strikeout flags are applied only when text
                                // or \par builds its span.
                                float size = 12;
                                FontStyle style = FontStyle.Regular;
                                spn.Model.SetFont(
                                    new Font(family.Trim(), size, style));
                                // The trimmed family is stored so that text and \par spans built
                                // later use the same name that was just set on this span.
                                this.Fontinfo.Name = family.Trim();
                            }
                        }
                    }
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※フォント番号（フォントテーブルではない）");
                    isUnderstand = true;

                }
                else if (Util_Parser.TokenPattern(@"^\\fs[0-9]+", token.Text, out this.controlWord_))
                {
                    /*//
\fs22: フォントサイズ。\fsの後には「二分の一ポイント」単位のサイズを置きます。
「\fs22」の場合、22÷2＝11ポイント
                    //*/
                    this.numberText_ = this.controlWord_.Substring("\\fs".Length);
                    int number;
                    if (int.TryParse(this.numberText_, out number))
                    {
                        if (null == spn) spn = new StringSpanViewImpl();

                        // \fs22 gives 22 half-points, which is 11 pt. The value is kept both on
                        // the pending span and in LastFontHalfsize, and later text and \par spans
                        // copy it from there.
                        spn.FontHalfsize = number;
                        this.LastFontHalfsize = number;
                        float size;
                        size = spn.FontHalfsize / 2f;
                        // \fs0 and \fs1 give 0 and 0.5 pt, and both become 12 pt here. The stored
                        // half-point value stays the original 0 or 1.
                        if (size < 1)
                            size = 12;
                        // The new Font keeps the span's current name and style and changes only
                        // the size.
                        spn.Model.SetFont(new Font(spn.Model.Font.Name, size, spn.Model.Font.Style));
                    }
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※フォントサイズ（ハーフポイント）");
                    isUnderstand = true;
                }
                else if (Util_Parser.TokenPattern(@"^\\highlight[0-9]+", token.Text, out this.controlWord_))
                {
                    /*//
\highlight1:トークン背景色
\highlight0デフォルト
※「背景色なし＝デフォルト」に戻すということ
                    //*/
                    this.numberText_ = this.controlWord_.Substring("\\highlight".Length);
                    int number;
                    if (int.TryParse(this.numberText_, out number))
                    {
                        // \highlight0 restores white. Any other number takes the colour at that
                        // position in Header9_colortbl, as \cf does for the text colour.
                        if (0 == number)
                        {
                            this.BackColor = Color.White;
                        }
                        else
                        {
                            ColorItemImpl info = pr.Header9_colortbl[number];
                            this.BackColor = Color.FromArgb(info.R, info.G, info.B);
                        }
                    }
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※背景色");
                    isUnderstand = true;
                }
                else if ("\\i0" == token.Text)
                {
                    this.IsItalic = false;
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※斜体終了");
                    isUnderstand = true;

                }
                else if ("\\i" == token.Text)
                {
                    // 斜体
                    this.IsItalic = true;
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※斜体開始");
                    isUnderstand = true;

                }
                else if (Util_Parser.TokenPattern(@"^\\lang[0-9]+", token.Text, out this.controlWord_))
                {
                    /*//
lang: 言語指示。無視して良さそう
\lang1041}
                    //*/
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※言語");
                    isUnderstand = true;
                }
                else if ("\\pard" == token.Text)
                {
                    // \pard flushes the pending span but leaves the style flags, colours, font and
                    // size as they were, so they carry into the new paragraph.
                    Util_Parser.Flush(ref spn, pr);
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※新段落");
                    isUnderstand = true;
                }
                else if ("\\par" == token.Text)
                {
                    // The pending text is flushed first so that the paragraph break lands after it
                    // in the result.
                    Util_Parser.Flush(ref spn, pr);

                    // The break becomes its own span holding just a newline, and it is flushed at
                    // once. It takes the current flags, font name and half-point size, but no
                    // colours are set on it.
                    spn = new StringSpanViewImpl();
                    FontStyle style = FontStyle.Regular;
                    if (this.IsBold)
                        style |= FontStyle.Bold;
                    if (this.IsItalic)
                        style |= FontStyle.Italic;
                    if (this.IsUnderline)
                        style |= FontStyle.Underline;
                    if (this.IsStrikeout)
                        style |= FontStyle.Strikeout;
                    spn.Model.SetFont(new Font(null != this.Fontinfo && "" != this.Fontinfo.Name ? this.Fontinfo.Name : spn.Model.Font.Name, spn.Model.Font.Size, style));
                    spn.FontHalfsize = this.LastFontHalfsize;
                    spn.Model.Text.Clear();
                    spn.Model.AddNewline();
                    Util_Parser.Flush(ref spn, pr);
                    
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※段落区切り");
                    isUnderstand = true;
                }
                else if ("\\pict" == token.Text)
                {
                    //--------------------------------------------
                    // 画像を見つけたら、当フラグメントを終了し保存（UIオブジェクトの作成を命令）
                    // 画像だけのRTFフラグメントがあることがわかったため
                    //--------------------------------------------
                    Util_Parser.Flush(ref spn, pr);


                    //--------------------------------------------
                    // 画像中の文字列をスパン解析するかもしれないので、新しく字句解析意味解析器を作って行う
                    //--------------------------------------------
                    pr.DocumentP.PictP = new PictParserImpl();

                    // When SemanticParser1Impl does the routing, pr.DocumentP is this instance, so
                    // the assignment above sets this.PictP. From then on the check at the top of
                    // Parse sends later tokens to the picture parser.
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※画像");
                    isUnderstand = true;
                }
                else if ("\\strike0" == token.Text)
                {
                    this.IsStrikeout = false;
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※打消線終了");
                    isUnderstand = true;
                }
                else if ("\\strike" == token.Text)
                {
                    this.IsStrikeout = true;
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※打消線開始");
                    isUnderstand = true;
                }
                else if ("\\tab" == token.Text)
                {
                    // The tab is appended to the pending span without flushing it. A text token
                    // flushes and drops its span, so the tokens 'a', \tab, 'b' give 'a' alone,
                    // then a new span holding the tab. 'b' is then appended to that span, so the
                    // tab takes the style set for 'b'.
                    if (null == spn) spn = new StringSpanViewImpl();
                    spn.Model.Text.Add(new CharViewImpl('\t', false));
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※タブ");
                    isUnderstand = true;
                }
                else if ("\\ulnone" == token.Text)
                {
                    this.IsUnderline = false;
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※下線終了");
                    isUnderstand = true;
                }
                else if ("\\ul" == token.Text)
                {
                    this.IsUnderline = true;
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※下線開始");
                    isUnderstand = true;
                }
                else
                {
                }
            }//..制御ワード
            else if (!isUnderstand) // 字句解析器が意味解析を拒否しなかったトークン
            {

                //-----------------------------------------------------------
                // ありえない制御ワードが混入したとき、Textに表示禁止制御文字\がプリントされます
                // 見た目汚いので、制御ワードは一行にまとめることにします。
                //-----------------------------------------------------------
                if (token.Text.StartsWith("\\"))
                {
                    Util_Parser.Flush(ref spn, pr);
                    CtrlwardSpanImpl ctrlSpn = new CtrlwardSpanImpl();
                    CtrlwardChImpl ctrl = new CtrlwardChImpl();
                    ctrl.Name = token.Text;
                    ctrlSpn.CtrlwardList.Add(ctrl);
                    pr.ResultDocView.Model.SpanList.Add(ctrlSpn);


                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※制御ワード");

                    isUnderstand = true;
                }//..制御ワード
                else
                {
                    // Each text token gets a span styled from the current state and is flushed at
                    // once, so every token becomes a separate span. If \f or \fs left a span
                    // pending, the text joins that span, and its font size carries into the Font
                    // built below through spn.Model.Font.Size.
                    if (null == spn) spn = new StringSpanViewImpl();

                    spn.Model.AddText(token.Text);

                    FontStyle style = FontStyle.Regular;
                    if (this.IsBold)
                        style |= FontStyle.Bold;
                    if (this.IsItalic)
                        style |= FontStyle.Italic;
                    if (this.IsUnderline)
                        style |= FontStyle.Underline;
                    if (this.IsStrikeout)
                        style |= FontStyle.Strikeout;
                    // The family is the one the last \fN chose (else the span's own), and the
                    // point size comes from LastFontHalfsize just below.
                    spn.Model.SetFont(new Font(null != this.Fontinfo && "" != this.Fontinfo.Name ? this.Fontinfo.Name : spn.Model.Font.Name, spn.Model.Font.Size, style));
                    spn.FontHalfsize = this.LastFontHalfsize;
                    // Color is a value type, so a later \cf or \highlight does not change spans
                    // already flushed.
                    spn.Model.ForeColor = this.ForeColor;
                    spn.Model.BackColor = this.BackColor;

                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※テキスト");
                    isUnderstand = true;

                    Util_Parser.Flush(ref spn, pr);
                    // Dropping the reference makes the next text or \tab start a new span instead
                    // of appending to the one just flushed.
                    spn = null;
                }//..テキスト
            }//..字句解析器が意味解析を拒否しなかったトークン
        }//..Parse

        /// <summary>
        /// The four style flags are combined into a FontStyle whenever a text or \par span is
        /// built. They persist across \pard and across group braces.
        /// </summary>
        private bool isBold_;

        public bool IsBold
        {
            get { return isBold_; }
            set { isBold_ = value; }
        }

        private bool isItalic_;

        public bool IsItalic
        {
            get { return isItalic_; }
            set { isItalic_ = value; }
        }

        private bool isUnderline_;

        public bool IsUnderline
        {
            get { return isUnderline_; }
            set { isUnderline_ = value; }
        }

        private bool isStrikeout_;

        public bool IsStrikeout
        {
            get { return isStrikeout_; }
            set { isStrikeout_ = value; }
        }

        /// <summary>
        /// Half-points copied onto each text and \par span. The value starts at 24 (12 pt) and
        /// changes only on a \fs whose digits parse.
        /// </summary>
        private int lastFontHalfsize_;

        public int LastFontHalfsize
        {
            get { return lastFontHalfsize_; }
            set { lastFontHalfsize_ = value; }
        }

        private Color foreColor_;

        public Color ForeColor
        {
            get { return foreColor_; }
            set { foreColor_ = value; }
        }

        private Color backColor_;

        public Color BackColor
        {
            get { return backColor_; }
            set { backColor_ = value; }
        }

        /// <summary>
        /// Scratch values: each numbered control word overwrites them, and they are read only
        /// within that word's branch.
        /// </summary>
        private string controlWord_;

        private string numberText_;

        /// <summary>
        /// Null until the first \f in the body. While it is null, or its Name is empty, text and
        /// \par spans keep the span's own font family.
        /// </summary>
        private FontinfoImpl fontinfo_;

        public FontinfoImpl Fontinfo
        {
            get { return fontinfo_; }
            set { fontinfo_ = value; }
        }

        /// <summary>
        /// 字句解析中に発見した、ドキュメントの画像の解析器。ドキュメントにある画像の
        /// 字句解析意味解析を行います。
        /// </summary>
        private PictParserImpl pictP_;

        public PictParserImpl PictP
        {
            get { return pictP_; }
            set { pictP_ = value; }
        }
    }//..DocumentParser
}//..namespace
