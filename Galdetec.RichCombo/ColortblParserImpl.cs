/*
 * Interprets tokens inside an RTF color table and updates the entry list shared on the semantic
 * parser. A semicolon appends a fresh entry, the channel control words write into the newest
 * entry, and the closing brace ends color-table mode by clearing HeaderP.ColortblP. Each
 * recognized token sets isUnderstand to true; any other token is written to the console and leaves
 * the flag unchanged.
 */
namespace Galdetec.RichCombo
{
    using System;


    public class ColortblParserImpl
    {

        public void Parse(
            Token1Impl token,
            ref bool isUnderstand,
            SemanticParser1Impl pr)
        {


            if (token.Text == "}")
            {

                // ここでカラーテーブルが終わるかっこ

                pr.HeaderP.ColortblP = null;

                // スタックを最後１つを削除し、代わりに、先頭に１つ追加
                pr.Header9_colortbl.RemoveAt(pr.Header9_colortbl.Count - 1);
                // Removing the last entry and inserting null at index 0 keeps the list's count the
                // same while moving every remaining entry up by one index.
                pr.Header9_colortbl.Insert(0, null);


                if (pr.IsLoggingEnable)
                {
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※カラーテーブルが終わるかっこ");
                }

                isUnderstand = true;

            }
            else if (token.Text == ";")
            {

                // ここでカラーテーブルのなかのセミコロン

                pr.Header9_colortbl.Add(new ColorItemImpl());

                if (pr.IsLoggingEnable)
                {
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※カラーテーブルのなかのセミコロン");
                }

                isUnderstand = true;

            }
            else if (token.Text.StartsWith("\\red"))
            {
                {
                    int iVal;
                    // Substring(4) strips the four characters of \red, so \red128 yields 128; if
                    // the rest is not a number, R keeps its old value. The list must already hold
                    // an entry, since the last index is written.
                    if (Int32.TryParse(token.Text.Substring(4), out iVal))
                    {
                        pr.Header9_colortbl[pr.Header9_colortbl.Count - 1].R = iVal;
                    }
                }

                if (pr.IsLoggingEnable)
                {
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※赤");
                }
                isUnderstand = true;

            }
            else if (token.Text.StartsWith("\\green"))
            {
                {
                    int iVal;
                    // Same as red but skips six characters, e.g. \green64 gives 64.
                    if (Int32.TryParse(token.Text.Substring(6), out iVal))
                    {
                        pr.Header9_colortbl[pr.Header9_colortbl.Count - 1].G = iVal;
                    }
                }

                if (pr.IsLoggingEnable)
                {
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※緑");
                }

                isUnderstand = true;

            }
            else if (token.Text.StartsWith("\\blue"))
            {
                {
                    int iVal;
                    if (Int32.TryParse(token.Text.Substring(5), out iVal))
                    {
                        pr.Header9_colortbl[pr.Header9_colortbl.Count - 1].B = iVal;
                    }
                }

                if (pr.IsLoggingEnable)
                {
                    pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent) + "　※青");
                }
                isUnderstand = true;

            }
            else
            {
                Console.WriteLine("p:　colortbl/【" + token.Text + "】");
            }


        }


    }
}
