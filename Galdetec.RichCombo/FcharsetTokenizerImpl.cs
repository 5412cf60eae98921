/*
 * Tokenizes the part of a font entry that follows a character set control word, up to the
 * semicolon that ends the font name. Each call consumes a piece of tgt.Rest and adds to
 * rslt.Tokens, reporting through the ref flag isTokenized whether it did. A semicolon detaches
 * this tokenizer from the font tokenizer reached through tr, so the enclosing font handler resumes
 * there. Inside, it recognizes escaped bytes written as a backslash and quote, font family control
 * words, blanks, line breaks and single plain characters.
 */
using System;

namespace Galdetec.RichCombo
{
    /// <summary>
    /// \fcharset
    /// </summary>
    public class FcharsetTokenizerImpl
    {
        /// <summary>
        /// ImplLib.FcharsetTokenizerImpl
        /// </summary>
        public void Tokenize(
            ref bool isTokenized,
            TokenizerTargetImpl tgt, Tokenizer1Impl tr, TokenizerResultImpl rslt)
        {
            // ----------
            // 
            // 
            //  {\fonttbl
            //    {\f1
            //      {\fcharset128 　<-- ここ
            // 
            // ----------

            if (false == isTokenized && tgt.Rest.StartsWith(";"))
            {
                // The semicolon closes the font name, so the charset tokenizer reached through tr
                // is dropped; from the next call the font tokenizer handles input such as the
                // closing brace itself.
                tr.HeaderTokenizer.FonttblTokenizer.FontTokenizer.FcharsetTokenizer = null;


                // Like the blank branch below, this step needs a previous token to attach to and
                // throws when the list is empty.
                if (0 == rslt.Tokens.Count)
                {
                    throw new Exception("0==this.Tokens.Count");
                }

                if ((rslt.Tokens[rslt.Tokens.Count - 1].Text.StartsWith("\\") && !rslt.Tokens[rslt.Tokens.Count - 1].Text.StartsWith("\\\\")) || "{" == rslt.Tokens[rslt.Tokens.Count - 1].Text || "}" == rslt.Tokens[rslt.Tokens.Count - 1].Text)
                {
                    rslt.Tokens.Add(new Token1Impl(rslt.Indent, ""));

                    // The length of one character is removed from Rest, which consumes the
                    // semicolon.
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
            else if (false == isTokenized && tgt.Rest.StartsWith("\\"))
            {
                // An escaped byte sequence is tried before the family words, which also start with
                // a backslash.
                if (tgt.Rest.StartsWith("\\'"))
                {
                    if (false == isTokenized)
                    {
                        // The helper works on a copy of Rest; the copy is written back only when
                        // the helper reports success, so a failed attempt leaves tgt.Rest as it
                        // was.
                        string tr_rest = tgt.Rest;

                        string value;
                        Util_Tokenizer.SjisB(ref isTokenized, ref tr_rest, out value);

                        if (isTokenized)
                        {
                            // The decoded value is added as a token of its own rather than
                            // appended to the previous text.
                            rslt.Tokens.Add(new Token1Impl(rslt.Indent, value));

                            tgt.Rest = tr_rest;

                            // The decoded value is written to the log only when logging is
                            // switched on for this result.
                            if (rslt.IsLoggingEnable)
                            {
                                rslt.Log.AppendLine("SJIS:　" + value);
                            }

                            isTokenized = true;
                        }
                    }
                }

                // The family control words are passed the ref flag one after another, so each
                // later call sees whether an earlier one has already set it.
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
                if (0 == rslt.Tokens.Count)
                {
                    throw new Exception("0==this.Tokens.Count");
                }

                // Same blank rule as the other header tokenizers: after a single-backslash control
                // word or a lone brace the blank is dropped and an empty token begins; otherwise
                // it is appended, so "MS UI" keeps its inner blank.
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
                // Line breaks are skipped before the fallback that takes one character as text.
                Util_Tokenizer.Ignore(ref isTokenized, "\r\n", tgt, tr);

                if (false == isTokenized)
                {
                    int length = 1;
                    string token_one_character = tgt.Rest.Substring(0, length);

                    if (0 == rslt.Tokens.Count)
                    {
                        rslt.Tokens.Add(new Token1Impl(rslt.Indent, ""));
                    }

                    // Plain characters such as the letters of a font name extend the current text
                    // token; directly after a control word they start a new token.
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
    }
}
