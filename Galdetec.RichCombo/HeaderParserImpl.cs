/*
 * Consumes the RTF header tokens that come before the first \pard. Table tokens are routed first:
 * everything goes to an open font-table parser, otherwise to an open colour-table parser. Outside
 * the tables, the header's control words are recorded into ResultDocView.Model.RtfSource, open a
 * table parser, or are only logged. \pard ends the header: it flushes any pending span, clears
 * SemanticParser1Impl.HeaderP and installs a fresh DocumentParserImpl. Unknown control words,
 * plain text and header-level closing braces are left not understood.
 */
using System;

namespace Galdetec.RichCombo
{
    public class HeaderParserImpl
    {
        /// <summary>
        /// ヘッダーをパーサーします
        /// </summary>
        /// <param name="spn"></param>
        /// <param name="token"></param>
        /// <param name="isUnderstand"></param>
        /// <param name="pr"></param>
        public void Parse(ref StringSpanViewImpl spn, Token1Impl token, ref bool isUnderstand, SemanticParser1Impl pr)
        {
            // Only one table is fed per token, the font table first. Braces inside a table never
            // reach the checks below, so the table parsers decide where each table ends.
            if (null != this.FonttblP)
            {
                //-----------------
                // フォントテーブルの中
                //-----------------
                this.FonttblP.Parse(token, ref isUnderstand, pr);
            }
            else if (null != this.ColortblP)
            {
                //-----------------
                // カラーテーブルの中
                //-----------------
                this.ColortblP.Parse(token, ref isUnderstand, pr);
            }
            else if ("{" == token.Text)
            {
                // A '{' at header level is only logged. The table word that follows, such as
                // \fonttbl, opens the table parser, and the font-table parser then consumes the
                // table's closing '}'.
                pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※ヘッダーの中で何らかの要素が始まるかっこ");
                isUnderstand = true;
            }
            else if (token.Text.StartsWith("\\"))
            {
                //-----------------
                // メインの制御ワードの処理
                //-----------------

                string result = "";

                //--------------------------------------------
                // ansicpg932制御ワードだったら
                //--------------------------------------------
                if (Util_Parser.TokenPattern(@"^\\ansicpg[0-9]+", token.Text, out result))
                {
                    // Appended in the order met. \ansi, \fbidis, \mac, \pca and \pc below are
                    // appended the same way.
                    pr.ResultDocView.Model.RtfSource.Header3_characterSet += token.Text;
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※番号付きキャラクターセット");
                    isUnderstand = true;
                }
                //--------------------------------------------
                // ansiだったら
                //--------------------------------------------
                else if ("\\ansi" == token.Text)
                {
                    pr.ResultDocView.Model.RtfSource.Header3_characterSet += token.Text;
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※デフォルトのキャラクターセット");
                    isUnderstand = true;
                }
                else if ("\\colortbl" == token.Text)
                {
                    // From the next token on, every header token goes to this colour-table parser,
                    // unless a font table is open, until ColortblP is cleared again.
                    this.ColortblP = new ColortblParserImpl();
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※カラーテーブル");
                    isUnderstand = true;
                }
                //--------------------------------------------
                // deflangfe制御ワードだったら
                //--------------------------------------------
                else if (Util_Parser.TokenPattern(@"\\deflangfe[0-9]+", token.Text, out result))
                {
                    // Language words are logged and otherwise dropped; nothing is stored for them.
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※デフォルトfe・言語番号？");
                    isUnderstand = true;
                }
                //--------------------------------------------
                // deflang制御ワードだったら
                //--------------------------------------------
                else if (Util_Parser.TokenPattern(@"\\deflang[0-9]+", token.Text, out result))
                {
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※デフォルト・言語番号？");
                    isUnderstand = true;
                }
                //--------------------------------------------
                // deff制御ワードだったら
                //--------------------------------------------
                else if (Util_Parser.TokenPattern(@"\\deff[0-9]+", token.Text, out result))
                {
                    // \deffN is stored as the whole token and replaces any earlier value. It is
                    // not applied to text: DocumentParserImpl chooses fonts only from \fN words.
                    pr.ResultDocView.Model.RtfSource.Header5_deffont = token.Text;
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※デフォルト・フォント番号");
                    isUnderstand = true;
                }
                //--------------------------------------------
                // fbidisだったら
                //--------------------------------------------
                else if ("\\fbidis" == token.Text)
                {
                    pr.ResultDocView.Model.RtfSource.Header3_characterSet += token.Text;
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※デフォルトのキャラクターセット");
                    isUnderstand = true;
                }
                else if ("\\fonttbl" == token.Text)
                {
                    // A new table parser replaces any earlier one and starts with an empty
                    // PreviousFcharset.
                    this.FonttblP = new FonttblParserImpl();
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※フォントテーブル");
                    isUnderstand = true;
                }
                //--------------------------------------------
                // macだったら
                //--------------------------------------------
                else if ("\\mac" == token.Text)
                {
                    pr.ResultDocView.Model.RtfSource.Header3_characterSet += token.Text;
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※デフォルトのキャラクターセット");
                    isUnderstand = true;
                }
                //--------------------------------------------
                // pardだったら
                //--------------------------------------------
                else if ("\\pard" == token.Text)
                {
                    // ヘッダーの終わりをパーサーし終えた
                    Util_Parser.Flush(ref spn, pr);
                    // Clearing HeaderP is what moves the routing, because SemanticParser1Impl
                    // tests HeaderP before DocumentP. The \pard token itself is consumed here and
                    // never reaches the body parser.
                    pr.HeaderP = null;

                    // The body parser starts fresh: 12 pt, black on white, no style flags and no
                    // font chosen.
                    pr.DocumentP = new DocumentParserImpl();

                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※RTFヘッダー終わりの段落開始");
                    isUnderstand = true;
                }
                //--------------------------------------------
                // pcaだったら
                //--------------------------------------------
                else if ("\\pca" == token.Text)
                {
                    pr.ResultDocView.Model.RtfSource.Header3_characterSet += token.Text;
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※デフォルトのキャラクターセット");
                    isUnderstand = true;
                }
                else if ("\\pc" == token.Text)
                {
                    pr.ResultDocView.Model.RtfSource.Header3_characterSet += token.Text;
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※デフォルトのキャラクターセット");
                    isUnderstand = true;
                }
                //--------------------------------------------
                // rtf版バージョンだったら
                //--------------------------------------------
                else if (Util_Parser.TokenPattern(@"^\\rtf[0-9]+", token.Text, out result))
                {
                    // Unlike \deff, the version keeps the text TokenPattern returned in result
                    // rather than the whole token.
                    pr.ResultDocView.Model.RtfSource.Header1_rtfVersion = result;
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※RTFバージョン");
                    isUnderstand = true;
                }
                //--------------------------------------------
                // uc制御ワードだったら
                //--------------------------------------------
                else if (Util_Parser.TokenPattern(@"^\\uc[0-9]+", token.Text, out result))
                {
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※ユニコードの種類？");
                    isUnderstand = true;
                }
                //--------------------------------------------
                // viewkind制御ワードだったら
                //--------------------------------------------
                else if (Util_Parser.TokenPattern(@"^\\viewkind[0-9]+", token.Text, out result))
                {
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※表示モード");
                    isUnderstand = true;
                }
                else
                {
                    //-------------------------------------------------
                    // 無視（わからん制御ワードが来たら、飛ばす）してる。
                    //-------------------------------------------------
                }
            }//..制御ワード
            else// 通常テキストが来た
            {
                //-------------------------------------------------
                // 無視してる
                //-------------------------------------------------
            }//...テキストだった
        }//..Parse

        /// <summary>
        /// フォントテーブルのパーサー。字句解析中に発見した、ヘッダのフォントテーブルの意味解析用buffer
        /// </summary>
        private FonttblParserImpl fonttblP_;

        /// <summary>
        /// フォントテーブルのパーサー。字句解析中に発見した、ヘッダのフォントテーブルの意味解析用buffer
        /// </summary>
        public FonttblParserImpl FonttblP
        {
            get { return fonttblP_; }
            set { fonttblP_ = value; }
        }

        /// <summary>
        /// 字句解析中に発見した、ドキュメントのカラーテーブル（ヘッダー）の意味解析器
        /// </summary>
        private ColortblParserImpl colortblP_;

        /// <summary>
        /// 字句解析中に発見した、ドキュメントのカラーテーブル（ヘッダー）の意味解析器
        /// </summary>
        public ColortblParserImpl ColortblP
        {
            get { return colortblP_; }
            set { colortblP_ = value; }
        }
    }
}
