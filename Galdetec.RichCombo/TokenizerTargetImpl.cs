/*
 * Holds the input not yet tokenized; each successful tokenizing step replaces Rest with the text
 * after the consumed prefix.
 */
namespace Galdetec.RichCombo
{
    /// <summary>
    /// トークン分割化の対象
    /// </summary>
    public class TokenizerTargetImpl
    {
        public TokenizerTargetImpl()
        {
            // Starts empty rather than null, so StartsWith calls on it do not throw.
            this.Rest = "";
        }


        /// <summary>
        /// まだ残っている解析対象
        /// </summary>
        public string Rest
        {
            get
            {
                return this.rest_;
            }
            set
            {
                this.rest_ = value;
            }
        }
        private string rest_;


    }
}
