/*
 * Tokenizes one font entry inside a font table, from its font number up to its closing brace. Each
 * call consumes a piece of tgt.Rest and adds to rslt.Tokens, reporting through the ref flag
 * isTokenized. When a character set control word is found it creates a FcharsetTokenizerImpl and
 * passes all later input to it until that tokenizer is cleared. A closing brace seen while no
 * charset tokenizer is active ends the entry by clearing the font tokenizer reached through tr.
 * Family words, blanks, line breaks and plain characters are handled the same way as in the other
 * header tokenizers.
 */
using System;

namespace Galdetec.RichCombo
{
    /// <summary>
    /// \fontf
    /// </summary>
    public class FontTokenizerImpl
    {
        // ------------------------------------------------------------
        // 基本機能
        // ------------------------------------------------------------

        /// <summary>
        /// ImplLib.FontTokenizerImpl
        /// </summary>
        private FcharsetTokenizerImpl fcharsetTokenizer_;

        /// <summary>
        /// ImplLib.FontTokenizerImpl
        /// </summary>
        public FontTokenizerImpl()
        {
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
            //    {\f0
            //      　<-- ここ
            //      ー{\fcharset0}
            //    ー}
            // }
            //
            // ----------

            // ----------
            // {\fonttbl
            //    {\f0
            //      {\fcharset 　<-- ここ
            //      ー }
            //    ー}
            // }
            // 
            // ----------

            if (false == isTokenized && null == this.FcharsetTokenizer)
            {
                // The closing brace ends the entry only while no charset tokenizer is active;
                // while one is, a brace falls through to that tokenizer instead.
                Util_Tokenizer.Token2("}", ref isTokenized, tgt, rslt);

                // Clearing the font tokenizer on tr hands the following input back to the font
                // table level.
                if (isTokenized)
                {
                    // 次回以降、文章解析に渡す
                    tr.HeaderTokenizer.FonttblTokenizer.FontTokenizer = null;
                }
            }

            // ----------
            // {\fonttbl
            //    {\f0
            //      {\fcharset0}
            //    ー}
            // }
            // 
            // ----------

            if (false == isTokenized && null != this.FcharsetTokenizer)
            {
                // While a charset tokenizer exists it receives every step, including blanks and
                // line breaks, until it clears itself at its semicolon.
                this.FcharsetTokenizer.Tokenize(ref isTokenized, tgt, tr, rslt);
            }
            else if (false == isTokenized && tgt.Rest.StartsWith("\\"))
            {
                if (false == isTokenized)
                {
                    // The pattern needs at least one digit; the charset tokenizer is created only
                    // after a successful match, so a failed match creates nothing.
                    Util_Tokenizer.TokenPattern(@"^\\fcharset[0-9]+", ref isTokenized, tgt, rslt);
                    if (isTokenized)
                    {
                        this.FcharsetTokenizer = new FcharsetTokenizerImpl();
                    }
                }

                // Family control words are tried after the charset pattern with the same ref flag,
                // so each call sees whether an earlier one has already set it.
                Util_Tokenizer.Token2(@"\fnil", ref isTokenized, tgt, rslt);
                Util_Tokenizer.Token2(@"\froman", ref isTokenized, tgt, rslt);
                Util_Tokenizer.Token2(@"\fswiss", ref isTokenized, tgt, rslt);
                Util_Tokenizer.Token2(@"\fmodern", ref isTokenized, tgt, rslt);
                Util_Tokenizer.Token2(@"\fscript", ref isTokenized, tgt, rslt);
                Util_Tokenizer.Token2(@"\fdecor", ref isTokenized, tgt, rslt);
                Util_Tokenizer.Token2(@"\ftech", ref isTokenized, tgt, rslt);
                Util_Tokenizer.Token2(@"\fbidi", ref isTokenized, tgt, rslt);
            }
            else if (false == isTokenized && tgt.Rest.StartsWith(" "))
            {
                // A blank here is also written to the console, each time it occurs.
                Console.WriteLine(this.GetType().Name + "#Tokenize:　フォントかっこの中でのブランク扱い");

                if (0 == rslt.Tokens.Count)
                {
                    throw new Exception("0==this.Tokens.Count");
                }

                // After a single-backslash control word or a lone brace the blank is a delimiter
                // and opens an empty token; otherwise it is appended to the current text.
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
                // Line breaks are skipped before any character is taken as text.
                Util_Tokenizer.Ignore(ref isTokenized, "\r\n", tgt, tr);

                if (false == isTokenized)
                {
                    int length = 1;
                    string token_one_character = tgt.Rest.Substring(0, length);

                    if (0 == rslt.Tokens.Count)
                    {
                        rslt.Tokens.Add(new Token1Impl(rslt.Indent, ""));
                    }

                    // A character after a control word starts a new token; any other character
                    // extends the last token.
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
        /// ImplLib.FontTokenizerImpl
        /// </summary>
        public FcharsetTokenizerImpl FcharsetTokenizer
        {
            // A null value means no charset part is open, which switches Tokenize back to its own
            // branches.
            get { return fcharsetTokenizer_; }
            set { fcharsetTokenizer_ = value; }
        }


    }
}
