/*
 * Accumulates the output of tokenizing: the token list, an optional text log and the current brace
 * depth that new tokens record. Clear resets all three for reuse and leaves IsLoggingEnable as it
 * was set.
 */
namespace Galdetec.RichCombo
{
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// トークン分割の結果
    /// </summary>
    public class TokenizerResultImpl
    {
        public TokenizerResultImpl()
        {
            this.Log = new System.Text.StringBuilder();

            this.Tokens = new List<Token1Impl>();

            // Runs after both objects exist, because Clear calls methods on Log and Tokens.
            this.Clear();
        }

        /// <summary>
        /// Empties the existing list and builder in place, so code holding references to them sees
        /// them cleared.
        /// </summary>
        public void Clear()
        {
            this.Indent = 0;
            this.Log.Clear();
            this.Tokens.Clear();
        }


        public List<Token1Impl> Tokens
        {
            get
            {
                return this.tokens_;
            }
            set
            {
                this.tokens_ = value;
            }
        }
        private List<Token1Impl> tokens_;


        /// <summary>
        /// ログ
        /// </summary>
        public System.Text.StringBuilder Log
        {
            get
            {
                return this.log_;
            }
            set
            {
                this.log_ = value;
            }
        }
        private System.Text.StringBuilder log_;


        /// <summary>
        /// ログを記録するならtrue
        /// </summary>
        public bool IsLoggingEnable
        {
            get
            {
                return this.isLoggingEnable_;
            }
            set
            {
                this.isLoggingEnable_ = value;
            }
        }
        private bool isLoggingEnable_;



        /// <summary>
        /// 字下げの深さ
        /// </summary>
        public int Indent
        {
            get
            {
                return this.indent_;
            }
            set
            {
                this.indent_ = value;
            }
        }
        /// <summary>
        /// Raised after an opening brace and lowered before a closing one by Util_Tokenizer.Token2;
        /// nothing here keeps it from going negative.
        /// </summary>
        private int indent_;
    }
}
