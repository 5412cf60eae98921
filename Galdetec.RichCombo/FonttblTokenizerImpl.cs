/*
 * Tokenizes the body of an RTF font table: escaped characters, opening braces, font numbers,
 * blanks, line breaks and plain text. Each call consumes a piece of tgt.Rest, adds to rslt.Tokens
 * and reports through the ref flag isTokenized. A font number creates a FontTokenizerImpl, and all
 * later input that is not an escape or an opening brace is passed to it until it clears itself. A
 * closing brace seen while no font entry is open ends the table by clearing this tokenizer from
 * tr.HeaderTokenizer.
 */
using System;

namespace Galdetec.RichCombo
{
    /// <summary>
    /// {\fonttbl
    /// </summary>
    public class FonttblTokenizerImpl
    {
        // ----------
        // インスタンス変数
        // ----------

        /// <summary>
        /// ImplLib.FonttblTokenizerImpl
        /// </summary>
        private FontTokenizerImpl fontTokenizer_;


        // ------------------------------------------------------------
        // 基本機能
        // ------------------------------------------------------------

        /// <summary>
        /// ImplLib.FonttblTokenizerImpl
        /// </summary>
        public FonttblTokenizerImpl()
        {
            // A null font tokenizer means no font entry is open, so the first closing brace ends
            // the table.
            this.FontTokenizer = null;
        }


        /// <summary>
        /// 字句解析
        /// </summary>
        public void Tokenize(
            ref bool isTokenized,
            TokenizerTargetImpl tgt, Tokenizer1Impl tr, TokenizerResultImpl rslt)
        {
            // ----------
            // {\fonttbl
            //    　<-- ここ
            //    ー{\f0}
            // }
            // 
            // ----------

            Util_Tokenizer.Literal(@"\\", @"\", ref isTokenized, tgt, rslt);
            // The escaped backslash and brace literals are tried before the plain braces, so an
            // escaped brace is never taken as the start or end of a group.
            Util_Tokenizer.Literal(@"\{", @"{", ref isTokenized, tgt, rslt);
            Util_Tokenizer.Literal(@"\}", @"}", ref isTokenized, tgt, rslt);
            // Opening braces are taken at table level on every call, even while a font entry is
            // open, so the font tokenizer never sees them.
            Util_Tokenizer.Token2("{", ref isTokenized, tgt, rslt);

            if (false == isTokenized && null == this.FontTokenizer)
            {
                // With no font entry open, a closing brace ends the whole table.
                Util_Tokenizer.Token2("}", ref isTokenized, tgt, rslt);

                if (isTokenized)
                {
                    // 次回以降、文章解析に渡す
                    tr.HeaderTokenizer.FonttblTokenizer = null;
                }
            }

            // ----------
            // {\fonttbl
            //    {\f0
            //      　<-- ここ
            //      ー{\fcharset}
            //    ー}
            // }
            // 
            // ----------

            if (false == isTokenized && null != this.FontTokenizer)
            {
                // An open font entry receives every remaining kind of input, including closing
                // braces, blanks and line breaks.
                this.FontTokenizer.Tokenize(ref isTokenized, tgt, tr, rslt);
            }
            else if (false == isTokenized && tgt.Rest.StartsWith("\\"))
            {
                if (false == isTokenized)
                {
                    // A font tokenizer is created only when the font number helper reports
                    // success; other backslash input in this branch is left unconsumed.
                    Util_Tokenizer.FontNumber(ref isTokenized, tgt, rslt);

                    if (isTokenized)
                    {
                        this.FontTokenizer = new FontTokenizerImpl();
                    }
                }
            }
            else if (false == isTokenized && tgt.Rest.StartsWith(" "))
            {
                if (0 == rslt.Tokens.Count)
                {
                    throw new Exception("0==this.Tokens.Count");
                }

                // Same blank rule as the nested tokenizers: after a control word or a lone brace
                // the blank opens an empty token, otherwise it is appended.
                if ((rslt.Tokens[rslt.Tokens.Count - 1].Text.StartsWith("\\") && !rslt.Tokens[rslt.Tokens.Count - 1].Text.StartsWith("\\\\")) || "{" == rslt.Tokens[rslt.Tokens.Count - 1].Text || "}" == rslt.Tokens[rslt.Tokens.Count - 1].Text)
                {
                    rslt.Tokens.Add(new Token1Impl(rslt.Indent, ""));

                    int length = " ".Length;
                    tgt.Rest = tgt.Rest.Substring(length, tgt.Rest.Length - length);

                    isTokenized = true;
                }
                else
                {
                    // エスケープ記号の\と混同するので、次のスペルからは弾く
                    rslt.Tokens[rslt.Tokens.Count - 1].AppendText(" ");

                    int length = " ".Length;
                    tgt.Rest = tgt.Rest.Substring(length, tgt.Rest.Length - length);

                    isTokenized = true;
                }
            }
            else
            {
                // Line breaks are skipped first; any other single character extends the last
                // token, or starts a new one after a control word.
                Util_Tokenizer.Ignore(ref isTokenized, "\r\n", tgt, tr);

                if (false == isTokenized)
                {
                    int length = 1;
                    string token_one_character = tgt.Rest.Substring(0, length);

                    if (0 == rslt.Tokens.Count)
                    {
                        rslt.Tokens.Add(new Token1Impl(rslt.Indent, ""));
                    }

                    if (!rslt.Tokens[rslt.Tokens.Count - 1].Text.StartsWith("\\"))
                    {
                        rslt.Tokens[rslt.Tokens.Count - 1].AppendText(token_one_character);
                    }
                    else
                    {
                        rslt.Tokens.Add(new Token1Impl(rslt.Indent, token_one_character));
                    }

                    tgt.Rest = tgt.Rest.Substring(length, tgt.Rest.Length - length);

                    isTokenized = true;
                }
            }
        }



        /// <summary>
        /// ImplLib.FonttblTokenizerImpl
        /// </summary>
        public FontTokenizerImpl FontTokenizer
        {
            get { return fontTokenizer_; }
            set { fontTokenizer_ = value; }
        }
    }
}
