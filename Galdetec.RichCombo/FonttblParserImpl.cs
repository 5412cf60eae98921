/*
 * Tracks the font table after \fonttbl. A '{' starts a FontParserImpl for one entry, and every
 * token goes to that parser until the entry's closing brace clears FontP. A '}' with no entry open
 * ends the table by clearing the header parser's FonttblP, which hands control back to
 * HeaderParserImpl. Other tokens between entries are ignored.
 */
namespace Galdetec.RichCombo
{
    public class FonttblParserImpl
    {
        public FonttblParserImpl()
        {
            // PreviousFcharset starts empty, so entries read before any \fcharset get an empty
            // charset.
            this.PreviousFcharset = "";
        }

        public void Parse(Token1Impl token, ref bool isUnderstand, SemanticParser1Impl pr)
        {
            if (null != this.FontP)
            {
                this.FontP.Parse(token, ref isUnderstand, pr);
            }
            else if ("}" == token.Text)
            {
                pr.HeaderP.FonttblP = null;
                pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※フォントテーブルの中の何らかの要素が終わるかっこ");
                isUnderstand = true;
            }
            else if ("{" == token.Text)
            {
                this.FontP = new FontParserImpl();
                pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※フォントテーブルの中の何らかの要素が始まるかっこ");
                isUnderstand = true;
            }
            else// 通常テキストが来た
            {
            }//...テキストだった
        }//..Parse

        /// <summary>
        /// フォントテーブルの１文を意味解析するパーサー
        /// </summary>
        private FontParserImpl fontP_;

        /// <summary>
        /// フォントテーブルの１文を意味解析するパーサー
        /// </summary>
        public FontParserImpl FontP
        {
            get { return fontP_; }
            set { fontP_ = value; }
        }

        private string previousFcharset_;

        /// <summary>
        /// "\fcharset"がフォントより後ろに来ることがあるので小細工している
        /// </summary>
        public string PreviousFcharset
        {
            get { return previousFcharset_; }
            set { previousFcharset_ = value; }
        }
    }
}
