/*
 * Reads one font-table entry, the tokens between a '{' and its '}' inside \fonttbl, into a
 * FontinfoImpl. \fN starts the entry and sets its number, family words such as \fmodern are stored
 * as text, and plain text before any \fcharset becomes the name. A \fcharsetN hands the rest of
 * the entry to FcharsetParserImpl, which extends the name and commits the entry at the closing
 * brace; without \fcharset the brace is committed here. Either way entries join Header7_fonttbl in
 * the order they close, and FontP is cleared so FonttblParserImpl waits for the next entry.
 */
using System;

namespace Galdetec.RichCombo
{
    public class FontParserImpl
    {
        public FontParserImpl()
        {
        }

        public void Parse(Token1Impl token, ref bool isUnderstand, SemanticParser1Impl pr)
        {
            //-----------------------------------
            // フォント名はfcharsetの引数とは別に予習が必要です。だから順序はフォント名→\fcharsetです
            //-----------------------------------
            if (null != this.FcharsetP)
            {
                this.FcharsetP.Parse(token, ref isUnderstand, pr);
            }
            else if ("}" == token.Text)
            {
                // The entry is added even when no \fN created a Fontinfo, in which case null is
                // added. DocumentParserImpl skips null entries when looking up a font.
                pr.Header7_fonttbl.Add(this.Fontinfo);
                this.Fontinfo = null;
                pr.HeaderP.FonttblP.FontP = null;

                pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※「\\fcharset」が無かった時のフォント終わりのかっこ");
                isUnderstand = true;
            }
            else if (token.Text.StartsWith("\\"))
            {
                string work;
                if (Util_Parser.TokenPattern(@"^\\f[0-9]+", token.Text, out work))
                {
                    /*://
\fN フォントテーブルでのフォント番号を参照する
Refers to the font number in the font table (0 relates to f0, 1 to f1, etc.)
                    //*/
                    this.Fontinfo = new FontinfoImpl();

                    // A new entry starts with the charset remembered from the last \fcharset in
                    // this table, so an entry that never names its own keeps the previous entry's.
                    // The first entries of a table get an empty string.
                    this.Fontinfo.Fcharset = pr.HeaderP.FonttblP.PreviousFcharset;

                    string num = work.Substring("\\f".Length);
                    int n;
                    // If the digits do not fit an int, TryParse leaves n at 0, and Number keeps
                    // its default of 0.
                    if (int.TryParse(num, out n))
                    {
                        this.Fontinfo.Number = n;
                    }
                    pr.Log.AppendLine(
                        Util_Tokenizer.Indent(token.Indent) + "　※フォント番号　num=(" + n + ")　info(" + Fontinfo.Fcharset + ")");
                    isUnderstand = true;
                }
                else if (Util_Parser.TokenPattern(@"^\\fcharset[0-9]+", token.Text, out work))
                {
                    FcharsetP = new FcharsetParserImpl();
                    // The charset is remembered on the table parser before the null check, so it
                    // seeds later entries even when this entry has no Fontinfo yet.
                    pr.HeaderP.FonttblP.PreviousFcharset = work;// 覚えておこう
                    if (null != this.Fontinfo)
                    {
                        this.Fontinfo.Fcharset = work;
                        pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※キャラクターセット番号　新しいPreviousFcharset（" + pr.HeaderP.FonttblP.PreviousFcharset + "）");
                        isUnderstand = true;
                    }
                    else
                    {
                        pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※キャラクターセット番号（ただしヌルで失敗）");
                        isUnderstand = true;
                    }
                }
                else if ("\\fnil" == token.Text
                    || "\\froman" == token.Text
                    || "\\fswiss" == token.Text
                    || "\\fmodern" == token.Text
                    || "\\fscript" == token.Text
                    || "\\fdecor" == token.Text
                    || "\\ftech" == token.Text
                    || "\\fbidi" == token.Text)
                {
                    if (null != this.Fontinfo)
                    {
                        this.Fontinfo.FontFamily = token.Text;
                        pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※フォント・ファミリー");
                        isUnderstand = true;
                    }
                    else
                    {
                        pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※フォント・ファミリー（ただしヌルで失敗）");
                        isUnderstand = true;
                    }
                }
                else
                {
                    // Other control words are only echoed to the console and left not understood.
                    // When logging is on, the caller then writes its unknown-token line for them.
                    Console.WriteLine("p:　isFonttbl/isFont/制御【" + token.Text + "】");
                }
            }//..tokenが制御ワードだった
            else// 通常テキストが来た
            {
                // Text is taken as the name only after \fN has created the Fontinfo, and each text
                // token replaces the name. Text before \fN is left not understood.
                if (null != this.Fontinfo)
                {
                    this.FcharsetP = null;
                    // フォント名→\fcharset文字列なので、入れ替えてはいけません
                    this.Fontinfo.Name = token.Text;
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※フォントかっこの中でのテキスト。仮にフォント名と判断します。");
                    isUnderstand = true;
                }
            }//...テキストだった
        }//..Parse

        /// <summary>
        /// 字句解析中に発見した、ヘッダのスタイルテーブル中にあるフォントの意味解析用buffer
        /// </summary>
        private FontinfoImpl fontinfo_;

        /// <summary>
        /// 字句解析中に発見した、ヘッダのスタイルテーブル中にあるフォントの意味解析用buffer
        /// </summary>
        public FontinfoImpl Fontinfo
        {
            get { return fontinfo_; }
            set { fontinfo_ = value; }
        }

        private FcharsetParserImpl fcharsetP_;

        /// <summary>
        /// フォント名などに文字を追加するため、残ったのでプロパティのままにしました
        /// </summary>
        public FcharsetParserImpl FcharsetP
        {
            get { return fcharsetP_; }
            set { fcharsetP_ = value; }
        }
    }
}
