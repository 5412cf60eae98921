/*
 * Represents one token as its text plus the nesting depth that was current when it was created;
 * tokenizers grow the text of the last token with AppendText.
 */
namespace Galdetec.RichCombo
{
    using System;
    using System.Text;


    /// <summary>
    /// トークンのクラス。
    /// </summary>
    public class Token1Impl
    {

        /// <summary>
        /// Private, so every token is made with an explicit depth and text.
        /// </summary>
        private Token1Impl()
        {
            this.Indent = 0;
            this.SetText("");
        }


        public Token1Impl(int indent, string text)
        {
            this.Indent = indent;
            this.SetText(text);
        }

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
        private int indent_;


        public String Text
        {
            get
            {
                return this.text_;
            }
        }
        private string text_;


        public void SetText(string value)
        {
            this.text_ = value;
        }


        /// <summary>
        /// Adds value at the end, e.g. "ab" plus "c" gives "abc"; the token's depth is not changed.
        /// </summary>
        public void AppendText(string value)
        {
            System.Text.StringBuilder text2 = new System.Text.StringBuilder();
            text2.Append(this.text_);
            text2.Append(value);
            this.text_ = text2.ToString();
        }



    }
}
