/*
 * Holds one color-table entry as three integer channels and renders it as a readable RGB label;
 * the color-table parser creates one entry per semicolon and then fills in its channel values.
 */
namespace Galdetec.RichCombo
{
    using System.Text;

    /// <summary>
    ///カラーテーブルの１項目。 
    /// </summary>
    public class ColorItemImpl
    {

        public ColorItemImpl()
        {
        }


        /// <summary>
        /// Builds the label with full-width parentheses and the Japanese list comma, e.g. R=255,
        /// G=0, B=0 gives "RGB（255、0、0）". No range check is made, so any int is printed as is.
        /// </summary>
        public override string ToString()
        {
            StringBuilder buf = new StringBuilder();

            buf.Append("RGB（");
            buf.Append(this.R);

            buf.Append("、");
            buf.Append(this.G);

            buf.Append("、");
            buf.Append(this.B);
            buf.Append("）");

            return buf.ToString();
        }


        public int R
        {
            get
            {
                return this.r_;
            }
            set
            {
                this.r_ = value;
            }
        }
        private int r_;


        public int G
        {
            get
            {
                return this.g_;
            }
            set
            {
                this.g_ = value;
            }
        }
        private int g_;


        public int B
        {
            get
            {
                return this.b_;
            }
            set
            {
                this.b_ = value;
            }
        }
        private int b_;

    }
}
