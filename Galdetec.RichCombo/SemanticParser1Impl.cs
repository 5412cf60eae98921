/*
 * Drives the parse of one tokenized RTF text into ResultDocView. Each token goes to the header
 * parser while HeaderP is set, otherwise to the body parser. The nested parsers move between these
 * stages by setting HeaderP and DocumentP on this object, which they receive as pr. It also holds
 * what the stages share: the font and colour tables collected from the header, and the log. The
 * span being built is a local passed by reference into each stage. After the last token the
 * pending span is flushed and the log text is kept in ResultParsing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Galdetec.RichCombo
{
    /// <summary>
    /// 意味解析器です。字句解析の結果から、ドキュメントのオブジェクト・インスタンスの作成を命令します。
    /// 字句解析の後に生成しています。
    /// </summary>
    public class SemanticParser1Impl
    {
        public SemanticParser1Impl()
        {
            this.ResultDocView = new DocumentViewImpl();
            // The lists are swapped only through SetFonttbl and SetColortbl. The parsers add to
            // them in place, and DocumentParserImpl indexes them by position.
            this.SetFonttbl(new List<FontinfoImpl>());// パーサーが書き換えるようにしている
            this.SetColortbl(new List<ColorItemImpl>());// パーサーが書き換えるようにしている

            this.ResultParsing = "";
        }

        /// <summary>
        /// 字句解析の後に起動する
        /// </summary>
        /// <param name="tokens"></param>
        /// <param name="isLoggingEnable"></param>
        public void Parse(List<Token1Impl> tokens, bool isLoggingEnable)
        {
            // Only the result view and the log are reset per call. HeaderP, DocumentP and both
            // tables keep whatever an earlier call left, so a fresh instance is what starts a
            // parse at the header.
            this.ResultDocView.Clear();

            StringSpanViewImpl spn = null;
            this.Log = new StringBuilder();
            this.IsLoggingEnable = isLoggingEnable;
            foreach (Token1Impl token in tokens)// 全字句をパーサーします
            {
                // isUnderstand starts false for each token, and a stage sets it true when it
                // recognises the token.
                bool isUnderstand = false;

                if (IsLoggingEnable)
                {

                    // Only this echo and the unknown-token line depend on IsLoggingEnable. The
                    // stages append their own notes to Log either way.
                    this.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + token.Text);
                }

                //--------------------
                // ヘッダー区分
                //--------------------
                if (null != this.HeaderP)
                {
                    // Example: in {\rtf1 ... \pard Hi\par}, the first '{' falls through to the
                    // branch below and creates HeaderP. The tokens up to \pard go to the header
                    // parser. Everything after, the final '}' included, goes to the body parser
                    // while DocumentP remains set.
                    this.HeaderP.Parse(ref spn, token, ref isUnderstand, this);
                }
                //--------------------
                // ドキュメント区分
                //--------------------
                else if (null != this.DocumentP)
                {
                    this.DocumentP.Parse(ref spn, token, ref isUnderstand, this);
                }
                //--------------------
                // ドキュメント始めかっこ・終わりかっこ区分
                //--------------------
                else if ("{" == token.Text)
                {
                    this.HeaderP = new HeaderParserImpl();
                    this.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※RTFファイルの始まりかっこ");
                    isUnderstand = true;
                }
                else if ("}" == token.Text)
                {
                    // Reached only while neither stage is set, which is before the opening brace.
                    this.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※RTFファイルの閉じかっこ");
                    isUnderstand = true;
                }
                //--------------------
                else
                {
                }

                if (!isUnderstand&&IsLoggingEnable )
                {
                    StringBuilder message = new StringBuilder();
                    message.Append("意味不明 ");
                    // The message names each nested parser that is open, from the header down to
                    // the charset stage, to show where the token went unrecognised.
                    if (null != this.HeaderP)
                    {
                        message.Append("headerP[有] ");
                        if (null != this.HeaderP.FonttblP)
                        {
                            message.Append("fonttblP[有] ");
                            if (null != this.HeaderP.FonttblP.FontP)
                            {
                                message.Append("fontP[有] ");
                                if (null != this.HeaderP.FonttblP.FontP.FcharsetP)
                                {
                                    message.Append("fcharset[有] ");
                                }
                            }
                        }
                    }

                    this.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※" + message.ToString());
                }
            }//..全parse

            // Text tokens flush themselves, so this catches whatever is still pending, such as a
            // trailing \tab or a span opened by \f or \fs.
            Util_Parser.Flush(ref spn, this);

            this.ResultParsing = this.Log.ToString();
        }//..parse

        public override string ToString()
        {

            // Returns the log of the most recent Parse, or an empty string before the first one.
            return this.ResultParsing;
        }//..ToString

        #region 構造体の項目

        private string resultParsing_;

        public string ResultParsing
        {
            get { return resultParsing_; }
            set { resultParsing_ = value; }
        }

        #endregion

        /// <summary>
        /// ヘッダー部分のパーサー
        /// </summary>
        private HeaderParserImpl headerP_;
        /// <summary>
        /// ヘッダー部分のパーサー
        /// </summary>
        public HeaderParserImpl HeaderP
        {
            get { return headerP_; }
            set { headerP_ = value; }
        }

        /// <summary>
        /// ドキュメントのパーサー
        /// </summary>
        private DocumentParserImpl documentP_;
        /// <summary>
        /// ドキュメントのパーサー
        /// </summary>
        public DocumentParserImpl DocumentP
        {
            get { return documentP_; }
            set { documentP_ = value; }
        }

        /// <summary>
        /// 字句解析中に発見したスパン
        /// </summary>
        private DocumentViewImpl resultDocView_;
        /// <summary>
        /// 字句解析中に発見したスパン
        /// </summary>
        public DocumentViewImpl ResultDocView
        {
            get { return resultDocView_; }
            set { resultDocView_ = value; }
        }

        #region log

        private StringBuilder log_;

        public StringBuilder Log
        {
            get { return log_; }
            set { log_ = value; }
        }

        #endregion

        #region IsLoggingEnable

        private bool isLoggingEnable_;

        public bool IsLoggingEnable
        {
            get { return isLoggingEnable_; }
            set { isLoggingEnable_ = value; }
        }

        #endregion

        // *.rtf.{header}.fonttbl
        private List<FontinfoImpl> header7_fonttbl_;

        public List<FontinfoImpl> Header7_fonttbl
        {
            get { return header7_fonttbl_; }
        }

        public void SetFonttbl(List<FontinfoImpl> value)
        {
            header7_fonttbl_ = value;
        }

        private List<ColorItemImpl> header9_colortbl_;

        public List<ColorItemImpl> Header9_colortbl
        {
            get { return header9_colortbl_; }
        }

        public void SetColortbl(List<ColorItemImpl> value)
        {
            header9_colortbl_ = value;
        }
    }
}
