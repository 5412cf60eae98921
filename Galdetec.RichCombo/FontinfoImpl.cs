/*
 * Describes one entry of an RTF font table as a set of strings plus its number. FontParserImpl and
 * FcharsetParserImpl fill the number, family word, charset and name. DocumentParserImpl later
 * reads the name to build fonts for body text. Equality compares the string fields only.
 */
namespace Galdetec.RichCombo
{
    /// <summary>
    /// フォントテーブルの一行（rtf.fonttbl.各行)。
    /// entry in rtf font table.
    /// </summary>
    public class FontinfoImpl
    {
        public FontinfoImpl()
        {
            // All strings start empty, never null. DocumentParserImpl relies on this when it tests
            // Name against an empty string, and FcharsetParserImpl can append to Name.
            this.Themefont = "";
            this.FontFamily = "";
            this.Fcharset = "";
            this.Fprq = "";
            this.Panose = "";
            this.Nontaggedname = "";
            this.Fontemb = "";
            this.CpgNumber = "";
            this.Name = "";
            this.AltName = "";
        }

        /// <summary>
        /// Two entries are equal when all ten string fields match by ordinal string equality.
        /// Number is not compared, so entries \f0 and \f1 with the same name, family and charset
        /// are equal. Null, or an object of another type, gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if( null == obj )
            {
                return false;
            }
            else
            {
                FontinfoImpl other = obj as FontinfoImpl;
                if (null == other)
                {
                    return false;
                }
                else
                {
                    return (this.Themefont == other.Themefont &&
                    this.FontFamily == other.FontFamily &&
                    this.Fcharset == other.Fcharset &&
                    this.Fprq == other.Fprq &&
                    this.Panose == other.Panose &&
                    this.Nontaggedname == other.Nontaggedname &&
                    this.Fontemb == other.Fontemb &&
                    this.CpgNumber == other.CpgNumber &&
                    this.Name == other.Name &&
                    this.AltName == other.AltName);
                }
            }//..if null != obj
        }//..Equals

        /// <summary>
        /// no produce
        /// </summary>
        private string themefont_;

        public string Themefont
        {
            get { return themefont_; }
            set { themefont_ = value; }
        }

        /// <summary>
        /// フォントテーブルの何行目か
        /// </summary>
        private int number_;

        /// <summary>
        /// Set from the digits of \fN. DocumentParserImpl looks entries up by their position in
        /// Header7_fonttbl, not by this value.
        /// </summary>
        public int Number
        {
            get { return number_; }
            set { number_ = value; }
        }

        /// <summary>
        /// \fnil等、フォントの名字を英語で表しています
        /// </summary>
        private string fontFamily_;

        /// <summary>
        /// Holds the whole family control word as written, for example "\fmodern", backslash
        /// included.
        /// </summary>
        public string FontFamily
        {
            get { return fontFamily_; }
            set { fontFamily_ = value; }
        }

        /// <summary>
        /// {\fmodern\fprq1\fcharset128 ＭＳ ゴシック;}。
        /// フォントファミリーを選択した場合、0=ansi, 128=Ｓｈｉｆｔ＿ＪＩＳ，2=Symbol，255=OEM
        /// フォント名を選択した場合、0=Western,1=Default,2=Symbol,77=Mac,128=Shift_JIS,129=Hangul,130=Johab,134=GB2313,136=Big5,161=Greek_Windows,177=Hebrew_Windows,178=Arabic_Windows,186=Baltic_Windows,204=Russian_Windows,222=Thai_Windows,238=Easter_European_Windows,255=OEM。
        /// </summary>
        private string fcharset_;

        /// <summary>
        /// Holds the matched \fcharsetN text. Until the entry names its own, it holds the one
        /// carried over from the previous entry.
        /// </summary>
        public string Fcharset
        {
            get { return fcharset_; }
            set { fcharset_ = value; }
        }

        /// <summary>
        /// \fmodern\fprq1\fcharset128
        /// </summary>
        private string fprq_;

        public string Fprq
        {
            get { return fprq_; }
            set { fprq_ = value; }
        }

        /// <summary>
        /// \*\panose: 
        /// fontemb, fprq, panose, altName, cpgNo
        /// </summary>
        private string panose_;

        public string Panose
        {
            get { return panose_; }
            set { panose_ = value; }
        }

        /// <summary>
        /// no produce 
        /// </summary>
        private string nontaggedname_;

        public string Nontaggedname
        {
            get { return nontaggedname_; }
            set { nontaggedname_ = value; }
        }

        /// <summary>
        /// no produce 
        /// </summary>
        private string fontemb_;

        public string Fontemb
        {
            get { return fontemb_; }
            set { fontemb_ = value; }
        }

        /// <summary>
        /// no produce 
        /// </summary>
        private string cpgNumber_;

        public string CpgNumber
        {
            get { return cpgNumber_; }
            set { cpgNumber_ = value; }
        }

        /// <summary>
        /// produce
        /// フォント名の名前。",",";"，"{" は使えません。
        /// </summary>
        private string name_;

        /// <summary>
        /// Each plain text token before \fcharset replaces it, and every token after \fcharset is
        /// appended to it. DocumentParserImpl trims it before use.
        /// </summary>
        public string Name
        {
            get { return name_; }
            set { name_ = value; }
        }

        /// <summary>
        /// no produce{\*\falt MS Gothic};
        /// </summary>
        private string altName_;

        public string AltName
        {
            get { return altName_; }
            set { altName_ = value; }
        }
    }
}
