/*
 * Shared building blocks for the tokenizers. The step methods check isTokenized first and do
 * nothing if it is already true, so a caller can run several in a row and only the first that
 * matches consumes input. A matching step removes its text from the front of the remaining input,
 * either adds a new token or extends the last one through AppendText, may log, and sets
 * isTokenized. Token2 also keeps rslt.Indent in step with braces.
 */
namespace Galdetec.RichCombo
{
    using System;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// コラム。
    /// </summary>
    public abstract class Util_Tokenizer
    {
        /// <summary>
        /// 字下げ（Indent/インデント）の文字列を得る。
        /// </summary>
        public static string Indent(int indent)
        {
            // Four spaces per level, e.g. 2 gives eight spaces; a depth of zero or below gives an
            // empty string.
            StringBuilder buf = new StringBuilder();

            for (int i = 0; i < indent; i++)
            {
                buf.Append("    ");
            }

            return buf.ToString();
        }


        /// <summary>
        /// Shift_JIS文字列を変換(B)
        /// </summary>
        public static void SjisB(ref bool isTokenized,
            ref string rest, out string matchedToken)
        {

            // Decodes a Shift_JIS character written as two \'hh escapes into a string for the
            // caller rather than a token. Only lowercase hex digits match, and the ^ anchor limits
            // Regex.Matches to a single match at the start, so the loop runs at most once; with no
            // match, matchedToken is empty and rest is unchanged.
            StringBuilder buf = new StringBuilder();

            if (!isTokenized)
            {

                // Shift_JIS文字列
                MatchCollection mcs
                    = Regex.Matches(rest, @"^\\'([0-9a-f][0-9a-f])\\'([0-9a-f][0-9a-f])");
                foreach (Match m2 in mcs)
                {
                    string matchedText2 = m2.Value;
                    int matchedLen2 = matchedText2.Length;

                    //1を16進数の文字列として解釈して整数に変換する
                    byte[] bytes2 = new byte[2];
                    bytes2[0] = (byte)Convert.ToInt32(m2.Groups[1].Value, 16);
                    bytes2[1] = (byte)Convert.ToInt32(m2.Groups[2].Value, 16);

                    // Both bytes are converted together from Shift_JIS to UTF-8 and then decoded,
                    // since a Shift_JIS double-byte character needs both of its bytes.
                    byte[] bytes22 = System.Text.Encoding.Convert(
                            System.Text.Encoding.GetEncoding("Shift_JIS"),
                            System.Text.Encoding.UTF8,
                            bytes2);

                    buf.Append(System.Text.Encoding.UTF8.GetString(bytes22));


                    // 文字列Restから、マッチした文字列を削除
                    rest = rest.Substring(matchedLen2, rest.Length - matchedLen2);

                    isTokenized = true;

                }
            }

            matchedToken = buf.ToString();
        }


        /// <summary>
        /// Shift_JIS文字列を変換(A)
        /// </summary>
        public static void SjisA(ref bool isTokenized,
            TokenizerTargetImpl tgt, TokenizerResultImpl rslt)
        {

            // Same decoding as SjisB, but the text goes into the token stream through AppendText
            // and Rest loses the eight-character match, e.g. two escapes followed by abc leave
            // abc.
            if (!isTokenized)
            {

                // Shift_JIS文字列
                MatchCollection mcs
                    = Regex.Matches(tgt.Rest, @"^\\'([0-9a-f][0-9a-f])\\'([0-9a-f][0-9a-f])");
                foreach (Match m2 in mcs)
                {
                    string matchedText2 = m2.Value;
                    int matchedLen2 = matchedText2.Length;

                    //1を16進数の文字列として解釈して整数に変換する
                    byte[] bytes2 = new byte[2];
                    bytes2[0] = (byte)Convert.ToInt32(m2.Groups[1].Value, 16);
                    bytes2[1] = (byte)Convert.ToInt32(m2.Groups[2].Value, 16);

                    byte[] bytes22 = System.Text.Encoding.Convert(
                            System.Text.Encoding.GetEncoding("Shift_JIS"),
                            System.Text.Encoding.UTF8,
                            bytes2);

                    string text2 = System.Text.Encoding.UTF8.GetString(bytes22);

                    // トークンに文字列を追加する。
                    AppendText(text2, rslt);


                    // 文字列Restから、マッチした文字列を削除
                    tgt.Rest = tgt.Rest.Substring(matchedLen2, tgt.Rest.Length - matchedLen2);


                    if (rslt.IsLoggingEnable)
                    {
                        rslt.Log.AppendLine("SjisA:　" + matchedText2);
                    }


                    isTokenized = true;
                    break;

                }
            }

        }



        /// <summary>
        /// トークンに文字列を追加する。
        /// </summary>
        public static void AppendText(string text, TokenizerResultImpl rslt)
        {
            // Text must follow some token; an empty list is an error rather than a place to start.
            if (0 == rslt.Tokens.Count)
            {
                throw new Exception("0==this.Tokens.Count");
            }

            // A control word (one backslash, not a doubled one) or a brace closes its token, so
            // the text starts a new one. Otherwise it joins the current text token, e.g. "ab" then
            // "c" gives "abc".
            if ((rslt.Tokens[rslt.Tokens.Count - 1].Text.StartsWith("\\") && !rslt.Tokens[rslt.Tokens.Count - 1].Text.StartsWith("\\\\"))  || rslt.Tokens[rslt.Tokens.Count - 1].Text == "{" || rslt.Tokens[rslt.Tokens.Count - 1].Text == "}")
            {
                // 直前のトークンが、コントロールかっこなどの場合、
                // 新規発行
                rslt.Tokens.Add(new Token1Impl(rslt.Indent, text));

            }
            else
            {
                // トークンを結合
                rslt.Tokens[rslt.Tokens.Count - 1].AppendText(text);
            }

        }


        /// <summary>
        /// フォントナンバー
        /// </summary>
        public static void FontNumber(ref bool isTokenized,
            TokenizerTargetImpl tgt, TokenizerResultImpl rslt)
        {

            // Matches \f followed by digits at the start, such as \f0 or \f12, and adds it as a
            // token of its own; \fs24 does not match because s is not a digit.
            if (!isTokenized)
            {
                // \f0
                MatchCollection mcs
                    = Regex.Matches(tgt.Rest, @"^\\f[0-9]+");
                foreach (Match m2 in mcs)
                {
                    string matchedText2 = m2.Value;
                    int matchedLen2 = matchedText2.Length;

                    // トークンを追加する
                    rslt.Tokens.Add(
                        new Token1Impl(rslt.Indent,
                        tgt.Rest.Substring(0, matchedLen2)));

                    // 文字列Restから、マッチした文字列を削除
                    tgt.Rest = tgt.Rest.Substring(matchedLen2, tgt.Rest.Length - matchedLen2);
                    isTokenized = true;
                    break;
                }
            }
        }


        /// <summary>
        /// フォントサイズ
        /// </summary>
        public static void FontSize(
            ref bool isTokenized,
            TokenizerTargetImpl tgt, TokenizerResultImpl rslt)
        {

            // Matches \fs with digits, e.g. \fs24 becomes one token and Rest loses five
            // characters.
            if (!isTokenized)
            {
                // フォントサイズ

                // \fs0
                MatchCollection mcs
                    = Regex.Matches(tgt.Rest, @"^\\fs[0-9]+");
                foreach (Match m2 in mcs)
                {
                    string matchedText2 = m2.Value;
                    int matchedLen2 = matchedText2.Length;

                    // トークンを追加する
                    rslt.Tokens.Add(
                        new Token1Impl(rslt.Indent,
                        tgt.Rest.Substring(0, matchedLen2)));

                    // 文字列Restから、マッチした文字列を削除
                    tgt.Rest = tgt.Rest.Substring(matchedLen2, tgt.Rest.Length - matchedLen2);
                    isTokenized = true;
                    break;

                }
            }
        }



        /// <summary>
        /// ベタ文字（代替を含む）
        /// </summary>
        public static void Literal(string expected, string alter,
            ref bool isTokenized,
            TokenizerTargetImpl tgt, TokenizerResultImpl rslt)
        {
            // Text that joins the current text token rather than standing alone. A non-empty alter
            // is appended in place of the matched text, while Rest still loses expected.Length
            // characters.
            if (!isTokenized && tgt.Rest.StartsWith(expected))
            {
                int len = expected.Length;

                // 直前の１文字を結合
                if ("" != alter)
                {
                    AppendText(alter, rslt);
                }
                else
                {
                    AppendText(tgt.Rest.Substring(0, len), rslt);
                }

                // 文字列Restの先頭の文字列を削除
                tgt.Rest = tgt.Rest.Substring(len, tgt.Rest.Length - len);
                if (rslt.IsLoggingEnable)
                {
                    rslt.Log.AppendLine("Literal:" + expected);
                }
                isTokenized = true;
            }
        }


        /// <summary>
        /// 無視する文字列
        /// </summary>
        public static void Ignore(
            ref bool isTokenized,
            string expected,
            TokenizerTargetImpl tgt, Tokenizer1Impl tr)
        {

            // Drops expected from the front of Rest without adding a token or logging, e.g. a \r\n
            // line break removes two characters.
            if (!isTokenized && tgt.Rest.StartsWith(expected))
            {
                int len = expected.Length;

                // 文字列Restの先頭の文字列を削除
                tgt.Rest = tgt.Rest.Substring(len, tgt.Rest.Length - len);
                isTokenized = true;
            }
        }



        /// <summary>
        /// トークン１
        /// </summary>
        public static void Token1(
            ref bool isTokenized,
            string expected, TokenizerTargetImpl tgt, string alter,
            TokenizerResultImpl rslt)
        {

            // Adds expected as a new token, or alter in its place when alter is not empty; either
            // way Rest loses expected.Length characters.
            if (!isTokenized && tgt.Rest.StartsWith(expected))
            {
                int len = expected.Length;

                // 代替文字列を含めてトークンを追加する
                if ("" != alter)
                {
                    rslt.Tokens.Add(
                        new Token1Impl(
                            rslt.Indent,
                            alter));
                }
                else
                {
                    rslt.Tokens.Add(
                        new Token1Impl(
                            rslt.Indent,
                            tgt.Rest.Substring(0, len)));
                }


                // 文字列Restの先頭の文字列を削除
                tgt.Rest = tgt.Rest.Substring(len, tgt.Rest.Length - len);
                if (rslt.IsLoggingEnable)
                {
                    rslt.Log.AppendLine("Token1:　" + expected);
                }
                isTokenized = true;
            }
        }

        /// <summary>
        /// トークン２
        /// </summary>
        public static void Token2(string expected, ref bool isTokenized,
            TokenizerTargetImpl tgt, TokenizerResultImpl rslt)
        {
            // Token1 with brace-depth tracking. A closing brace lowers Indent before its token is
            // made and an opening brace raises it afterwards, so both braces record the outer
            // depth and their contents the inner one. From depth 0, the opening brace gets 0, the
            // text inside gets 1, and the closing brace gets 0 again.
            if (!isTokenized && tgt.Rest.StartsWith(expected))
            {
                if (expected == "}")
                {
                    rslt.Indent -= 1;
                }

                Util_Tokenizer.Token1(ref isTokenized, expected, tgt, "", rslt);
                if (expected == "{")
                {
                    rslt.Indent += 1;
                }
            }
        }


        /// <summary>
        /// 正規表現を使ってトークン分割
        /// </summary>
        public static void TokenPattern(
            string pattern,
            ref bool isTokenized, TokenizerTargetImpl tgt, TokenizerResultImpl rslt)
        {

            // Adds the first regex match as a token and cuts that many characters from the start
            // of Rest, so the pattern must be anchored with ^ for the token to be the text
            // actually matched. For example, the \rtf pattern on \rtf1\ansi gives \rtf1 and leaves
            // \ansi.
            if (!isTokenized)
            {

                MatchCollection mcs
                    = Regex.Matches(tgt.Rest, pattern);
                foreach (Match m2 in mcs)
                {
                    string value = m2.Value;
                    int matchedLen2 = value.Length;

                    rslt.Tokens.Add(new Token1Impl(rslt.Indent,
                        tgt.Rest.Substring(0, matchedLen2)));

                    // 文字列Restから、マッチした文字列を削除
                    tgt.Rest = tgt.Rest.Substring(matchedLen2, tgt.Rest.Length - matchedLen2);

                    if (rslt.IsLoggingEnable)
                    {
                        rslt.Log.AppendLine("TokenPattern:　pattern=[" + pattern + "]　matched=[" + value + "]");
                    }

                    isTokenized = true;
                    break;

                }
            }

        }



    }


}
