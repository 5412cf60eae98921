/*
 * Finishes a font-table entry once \fcharsetN has been read. Every token up to the entry's closing
 * brace is appended to the font's name. The brace commits the entry to Header7_fonttbl and
 * detaches this parser and its font parser.
 */
namespace Galdetec.RichCombo
{
    /// <summary>
    /// "\fcharset"の次のフォントの文字（たぶん一文字だけだろう。。）を処理する
    /// </summary>
    public class FcharsetParserImpl
    {
        public void Parse(Token1Impl token, ref bool isUnderstand, SemanticParser1Impl pr)
        {
            if ("}" == token.Text)
            {
                // Clearing FontP returns the font-table parser to waiting for the next entry's
                // '{'.
                pr.Header7_fonttbl.Add(pr.HeaderP.FonttblP.FontP.Fontinfo);
                pr.HeaderP.FonttblP.FontP.Fontinfo = null;
                pr.HeaderP.FonttblP.FontP.FcharsetP = null;
                pr.HeaderP.FonttblP.FontP = null;

                pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※\\fcharsetとフォントの終わりの}。");
                isUnderstand = true;
            }
            else
            {
                // フォント名の続きの文字かも知れない
                pr.HeaderP.FonttblP.FontP.Fontinfo.Name += token.Text;
                pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※\\fcharsetのフォント名の一文字かと思う");
                isUnderstand = true;
            }
        }//..Parse
    }
}
