/*
 * Splits RTF header text into tokens, one step per call, consuming a prefix of tgt.Rest and adding
 * to rslt.Tokens. An opening brace is tried first. After that, an active font-table or color-table
 * sub-tokenizer receives the input; otherwise the header's own control words, spaces and plain
 * characters are handled here. Matching \fonttbl or \colortbl creates the corresponding
 * sub-tokenizer, and \pard clears the owning tokenizer's HeaderTokenizer. Each helper does nothing
 * once isTokenized is true, so the first match in call order wins.
 */
namespace Galdetec.RichCombo
{
    using System;

    /// <summary>
    /// ヘッダー部をトークン分割するクラス。
    /// </summary>
    public class HeaderTokenizerImpl
    {

        /// <summary>
        /// Both sub-tokenizers start unset, so the first calls handle header control words
        /// directly.
        /// </summary>
        public HeaderTokenizerImpl()
        {
            this.FonttblTokenizer = null;
            this.ColortblTokenizer = null;
        }

        public void Tokenize(
            ref bool isTokenized,
            TokenizerTargetImpl tgt, Tokenizer1Impl tr, TokenizerResultImpl rslt)
        {

            // { 開きかっこ
            Util_Tokenizer.Token2("{", ref isTokenized, tgt, rslt);

            // The font table takes precedence: while FonttblTokenizer is set, ColortblTokenizer is
            // not consulted.
            if (!isTokenized && null != this.FonttblTokenizer)
            {
                // フォントテーブルのトークン分割
                this.FonttblTokenizer.Tokenize(
                    ref isTokenized, tgt, tr, rslt);

            }
            else if (!isTokenized && null != this.ColortblTokenizer)
            {
                // カラーテーブルのトークン分割
                this.ColortblTokenizer.Tokenize(
                    ref isTokenized, tgt, tr, rslt);


            }
            else
            {

                // A backslash starts a control word. Order matters because Token2 matches by
                // prefix: \ansicpg932 must be tried before \ansi, and \pca before \pc, or the
                // shorter word would match and leave the rest behind. If nothing below matches,
                // isTokenized stays false and Rest is unchanged.
                if (!isTokenized && tgt.Rest.StartsWith("\\"))
                {

                    // \rtf1
                    Util_Tokenizer.TokenPattern("^\\\\rtf[0-9]+", ref isTokenized, tgt, rslt);

                    // \ansicpg932
                    Util_Tokenizer.TokenPattern("^\\\\ansicpg[0-9]+", ref isTokenized, tgt, rslt);

                    // \ansi
                    Util_Tokenizer.Token2("\\ansi", ref isTokenized, tgt, rslt);

                    // \mac
                    Util_Tokenizer.Token2("\\mac", ref isTokenized, tgt, rslt);

                    // \pca
                    Util_Tokenizer.Token2("\\pca", ref isTokenized, tgt, rslt);

                    // \pc
                    Util_Tokenizer.Token2("\\pc", ref isTokenized, tgt, rslt);


                    // \deff0
                    Util_Tokenizer.TokenPattern("^\\\\deff[0-9]+", ref isTokenized, tgt, rslt);

                    // \deflang1033
                    Util_Tokenizer.TokenPattern("^\\\\deflang[0-9]+", ref isTokenized, tgt, rslt);

                    // \deflangfe1033
                    Util_Tokenizer.TokenPattern("^\\\\deflangfe[0-9]+", ref isTokenized, tgt, rslt);


                    if (!isTokenized)
                    {
                        // \fonttbl
                        Util_Tokenizer.Token2("\\fonttbl", ref isTokenized, tgt, rslt);

                        // フォントテーブルの分割を始める。
                        if (isTokenized)
                        {
                            // From the next call on, input not starting with a brace goes to the
                            // font-table tokenizer instead of the header rules here.
                            this.FonttblTokenizer = new FonttblTokenizerImpl();
                        }
                    }

                    if (!isTokenized)
                    {
                        // \colortbl
                        Util_Tokenizer.Token2("\\colortbl", ref isTokenized, tgt, rslt);

                        // カラーテーブルの分割を始める。
                        if (isTokenized)
                        {
                            // Routes later input to the color-table tokenizer; this point is
                            // reached only while no font-table tokenizer is set.
                            this.ColortblTokenizer = new ColortblTokenizerImpl();
                        }
                    }


                    // \viewkind4
                    Util_Tokenizer.TokenPattern("^\\\\viewkind[0-9]+", ref isTokenized, tgt, rslt);

                    // \uc1
                    Util_Tokenizer.TokenPattern("^\\\\uc[0-9]+", ref isTokenized, tgt, rslt);


                    if (!isTokenized)
                    {

                        // \pard
                        Util_Tokenizer.Token2("\\pard", ref isTokenized, tgt, rslt);

                        // Consuming \pard ends the header, so the owning tokenizer's reference to
                        // its header tokenizer is cleared.
                        if (isTokenized && null != tr.HeaderTokenizer)
                        {
                            tr.HeaderTokenizer = null;
                        }

                    }

                }
                else
                {

                    // 空白
                    if (!isTokenized && tgt.Rest.StartsWith(" "))
                    {

                        // A space needs a previous token to attach to or follow, so a space at the
                        // very start of the input is an error.
                        if (0 == rslt.Tokens.Count)
                        {
                            throw new Exception("0==this.Tokens.Count");
                        }

                        // After a control word (one leading backslash, not a doubled one) or a
                        // brace, the space only delimits it. The space is dropped and an empty
                        // token is started for the text that follows, e.g. "\ansi abc" gives \ansi
                        // and then abc.
                        if ((rslt.Tokens[rslt.Tokens.Count - 1].Text.StartsWith("\\") && !rslt.Tokens[rslt.Tokens.Count - 1].Text.StartsWith("\\\\"))  || rslt.Tokens[rslt.Tokens.Count - 1].Text == "{" || rslt.Tokens[rslt.Tokens.Count - 1].Text == "}")
                        {
                            // 直前のトークンが、1個かっこの場合、
                            // 空白のトークンを だます
                            rslt.Tokens.Add(new Token1Impl(rslt.Indent, ""));

                            // 文字列Restの先頭の1文字を削除
                            int rmvlen = " ".Length;
                            tgt.Rest = tgt.Rest.Substring(rmvlen, tgt.Rest.Length - rmvlen);

                            // 文字列をトークン分割ずみ
                            isTokenized = true;

                        }
                        else
                        {
                            // 空白を結合
                            rslt.Tokens[rslt.Tokens.Count - 1].AppendText(" ");

                            // 文字列Restの先頭の1文字を削除
                            int rmvlen = " ".Length;
                            tgt.Rest = tgt.Rest.Substring(rmvlen, tgt.Rest.Length - rmvlen);

                            // 文字列をトークン分割ずみ
                            isTokenized = true;
                        }
                    }
                    else
                    {

                        // 無視する部分
                        Util_Tokenizer.Ignore(ref isTokenized, "\r\n", tgt, tr);

                        if (!isTokenized)
                        {

                            // 先頭の１文字
                            int fstlen = 1;
                            String lit = tgt.Rest.Substring(0, fstlen);

                            if (0 == rslt.Tokens.Count)
                            {
                                // トークンがゼロなら何か設定する。
                                rslt.Tokens.Add(new Token1Impl(rslt.Indent, ""));
                            }

                            // トークンを結合する
                            if (!rslt.Tokens[rslt.Tokens.Count - 1].Text.StartsWith("\\"))
                            {
                                // Characters accumulate into the current text token, so abc
                                // becomes one token over three calls; after a control word a new
                                // token is started instead.
                                rslt.Tokens[rslt.Tokens.Count - 1].AppendText(lit);
                            }
                            else
                            {
                                rslt.Tokens.Add(new Token1Impl(rslt.Indent, lit));
                            }

                            // 文字列Restの先頭の1文字を削除
                            tgt.Rest = tgt.Rest.Substring(fstlen, tgt.Rest.Length - fstlen);
                            isTokenized = true;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Set when \colortbl is consumed; while it is non-null and no font table is active,
        /// Tokenize delegates to it.
        /// </summary>
        public ColortblTokenizerImpl ColortblTokenizer
        {
            get
            {
                return this.colortblTokenizer_;
            }
            set
            {
                this.colortblTokenizer_ = value;
            }
        }
        private ColortblTokenizerImpl colortblTokenizer_;


        /// <summary>
        /// Set when \fonttbl is consumed; while it is non-null, Tokenize delegates to it all input
        /// that does not start with a brace.
        /// </summary>
        public FonttblTokenizerImpl FonttblTokenizer
        {
            get
            {
                return this.fonttblTokenizer_;
            }
            set
            {
                this.fonttblTokenizer_ = value;
            }
        }
        private FonttblTokenizerImpl fonttblTokenizer_;


    }
}
