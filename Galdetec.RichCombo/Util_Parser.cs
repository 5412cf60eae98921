/*
 * Static helpers for the semantic parser.
 */
namespace Galdetec.RichCombo
{
    /// <summary>
    /// コラム。
    /// </summary>
    public abstract class Util_Parser
    {

        /// <summary>
        /// Adds a pending span to the model's span list and resets the caller's variable through
        /// ref, so calling it twice adds the span only once; a null span does nothing.
        /// </summary>
        public static void Flush(
                ref StringSpanViewImpl span, SemanticParser1Impl pr)
        {

            if (!(null == span))
            {
                pr.ResultDocView.Model.SpanList.Add(span);
                span = null;
            }

        }


        /// <summary>
        /// 正規表現にマッチさせて、トークンを設定します。
        /// </summary>
        public static bool TokenPattern(string pattern, string src,
    out string token)
        {

            // Only the first match counts, found anywhere unless the pattern is anchored; with no
            // match, token is "" and the result is false.
            bool isMatched = false;
            token = "";

            // 正規表現にマッチさせます。
            System.Text.RegularExpressions.MatchCollection ms =
                System.Text.RegularExpressions.Regex.Matches(src, pattern);
            foreach (System.Text.RegularExpressions.Match m in ms)
            {

                token = m.Value;
                isMatched = true;
                break;

            }

            return isMatched;
        }

    }


}
