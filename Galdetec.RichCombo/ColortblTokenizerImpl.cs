/*
 * Tokenizes the body of an RTF color table one step per call: each call looks at the start of
 * tgt.Rest, consumes some characters from it and adds to or extends the last entry of rslt.Tokens.
 * The ref flag isTokenized tells the caller whether this step consumed input, and every branch
 * runs only while it is still false. A closing brace ends the table by clearing this tokenizer
 * from tr.HeaderTokenizer, so later calls go to other handlers. Control words for the color parts,
 * blanks, line breaks and plain characters each have their own branch.
 */
using System;

namespace Galdetec.RichCombo
{
    /// <summary>
    /// {\colortbl}
    /// </summary>
    public class ColortblTokenizerImpl
    {
        // ------------------------------------------------------------
        // 基本機能
        // ------------------------------------------------------------

        /// <summary>
        /// ImplLib.ColortblTokenizerImpl
        /// </summary>
        public ColortblTokenizerImpl()
        {
        }

        /// <summary>
        /// 字句解析
        /// </summary>
        /// <param name="isTokenized">字句解析済みならtrue</param>
        /// <param name="tgt">解析対象</param>
        /// <param name="tr">状態管理クラス</param>
        /// <param name="rslt">結果と状態</param>
        public void Tokenize(
            ref bool isTokenized,
            TokenizerTargetImpl tgt, Tokenizer1Impl tr, TokenizerResultImpl rslt)
        {
            // ----------
            // {
            //    {\colortbl の中
            //    　<-- ここ
            //    ー}
            // }
            // 
            // ----------

            if (false == isTokenized)
            {
                // A closing brace is handled here, before any other branch, so the table's end is
                // recognized even right after a color entry.
                Util_Tokenizer.Token2("}", ref isTokenized, tgt, rslt);

                // Clearing the reference on tr ends this tokenizer's part; the caller that holds
                // it decides what handles the next input.
                if (isTokenized)
                {
                    // 次回以降、文章解析に渡す
                    tr.HeaderTokenizer.ColortblTokenizer = null;
                }
            }

            // ----------
            // {
            //    {\colortbl
            //    　<-- ここ
            //    ー}
            // }
            // 
            // ----------

            if (false == isTokenized && tgt.Rest.StartsWith("\\"))
            {
                // The three patterns start with different words, so at most one can match a given
                // start of Rest. Each pattern includes the digits, so a control word such as
                // \red255 is matched together with its value.
                Util_Tokenizer.TokenPattern(@"^\\blue[0-9]+", ref isTokenized, tgt, rslt);
                Util_Tokenizer.TokenPattern(@"^\\green[0-9]+", ref isTokenized, tgt, rslt);
                Util_Tokenizer.TokenPattern(@"^\\red[0-9]+", ref isTokenized, tgt, rslt);
            }
            else if (false == isTokenized && tgt.Rest.StartsWith(" "))
            {
                // A blank can only follow something already tokenized in this branch; with no
                // previous token there is nothing to attach it to, so the input is rejected.
                if (0 == rslt.Tokens.Count)
                {
                    throw new Exception("0==this.Tokens.Count");
                }

                // A blank right after a control word (text starting with one backslash, not an
                // escaped double backslash) or after a lone brace is a delimiter. It is dropped
                // and an empty token is opened for following text. Example: last token \red255 and
                // Rest " x" gives a new empty token. Any other blank belongs to the text: last
                // token "abc" becomes "abc ".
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
                // Line breaks carry no meaning inside the table and are passed to the skip helper
                // before any character is taken as text.
                Util_Tokenizer.Ignore(ref isTokenized, "\r\n", tgt, tr);

                if (false == isTokenized)
                {
                    int length = 1;
                    string token_one_character = tgt.Rest.Substring(0, length);

                    if (0 == rslt.Tokens.Count)
                    {
                        rslt.Tokens.Add(new Token1Impl(rslt.Indent, ""));
                    }

                    // Plain characters extend the last token unless it is a control word. Example:
                    // after \blue0 the separator ";" starts its own token, and a following
                    // character would then be appended to ";".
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
