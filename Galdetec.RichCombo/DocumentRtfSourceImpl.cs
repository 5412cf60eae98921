/*
 * Holds an RTF source's header control words as plain strings, one property per header group,
 * numbered as in the sample at the top of the class. HeaderParserImpl writes properties with these
 * names through ResultDocView.Model.RtfSource. It sets the version from \rtfN and the default font
 * from \deffN, and it accumulates character-set words. The font and colour tables, numbers 7 and
 * 9, have no property here; they are kept as lists on SemanticParser1Impl.
 */
namespace Galdetec.RichCombo
{
    /// <summary>
    /// Plain storage with no parsing logic: each property reads and writes its own backing field.
    /// </summary>
    public class DocumentRtfSourceImpl
    {
        // {
        // ^\\rtf[0-9]+\h  ==> header1_rtfVersion   申請レセプト用の病院コードの脇に出現する\rtf1も、この変数に入れます。
        // \h    ==> spectail
        // ...   ==> specail the below
        // \ansicpg932
        // \fonttbl
        // \f0
        // \fmodern
        // \fcharset128 MS Gothic;}
        // \viewkind4
        // \uc1
        // \pard\f0\highlight0\fs22
        // ..

        public DocumentRtfSourceImpl()
        {
            // Every field starts as an empty string, so Header3_characterSet can be appended to
            // and unset fields read as empty rather than null.
            this.Header1_rtfVersion = "";
            this.Header3_characterSet = "";
            this.Header4_from = "";
            this.Header5_deffont = "";
            this.Header6_deflang = "";
            this.Header8_filetbl = "";
            this.Header10_stylesheet = "";
            this.Header11_stylerestrictions = "";
            this.Header12_listtables = "";
            this.Header13_revtbl = "";
            this.Header14_rsidtable = "";
            this.Header15_mathprops = "";
            this.Header16_generator = "";
        }

        /// <summary>
        /// \rtf1
        /// </summary>
        private string header1_rtfVersion_;

        /// <summary>
        /// Receives the text TokenPattern returned for the \rtfN word. Another such word in the
        /// header overwrites it.
        /// </summary>
        public string Header1_rtfVersion
        {
            get { return header1_rtfVersion_; }
            set { header1_rtfVersion_ = value; }
        }

        /// <summary>
        /// \ansi, \ansicpg932, \colortbl, \fbidis, \fonttbl, \mac, \pc
        /// </summary>
        private string header3_characterSet_;

        /// <summary>
        /// Character-set words are concatenated in arrival order with no separator: \ansi then
        /// \ansicpg932 leaves "\ansi\ansicpg932". The header parser also appends \fbidis, \mac, \pc
        /// and \pca here. \colortbl and \fonttbl only start their table parsers.
        /// </summary>
        public string Header3_characterSet
        {
            get { return header3_characterSet_; }
            set { header3_characterSet_ = value; }
        }

        /// <summary>
        /// \cocoartf949とか、com.apple などがヘッダーに出てきませんか。\fromstxt1、\fromhtml1（ファイル）、\fromemf（クリップボード）
        /// </summary>
        private string header4_from_;

        public string Header4_from
        {
            get { return header4_from_; }
            set { header4_from_ = value; }
        }

        /// <summary>
        /// \deff0
        /// </summary>
        private string header5_deffont_;

        /// <summary>
        /// Set to the whole \deffN token, for example "\deff0". A second \deff replaces the first
        /// instead of appending.
        /// </summary>
        public string Header5_deffont
        {
            get { return header5_deffont_; }
            set { header5_deffont_ = value; }
        }

        /// <summary>
        /// \deflang1041, \deflangfe1041
        /// </summary>
        private string header6_deflang_;

        public string Header6_deflang
        {
            get { return header6_deflang_; }
            set { header6_deflang_ = value; }
        }

        /// <summary>
        /// \*\filetbl
        /// </summary>
        private string header8_filetbl_;

        public string Header8_filetbl
        {
            get { return header8_filetbl_; }
            set { header8_filetbl_ = value; }
        }

        /// <summary>
        /// \stylesheet
        /// </summary>
        private string header10_stylesheet_;

        public string Header10_stylesheet
        {
            get { return header10_stylesheet_; }
            set { header10_stylesheet_ = value; }
        }

        /// <summary>
        /// \*\stylerestrictions
        /// </summary>
        private string header11_stylerestrictions_;

        public string Header11_stylerestrictions
        {
            get { return header11_stylerestrictions_; }
            set { header11_stylerestrictions_ = value; }
        }

        /// <summary>
        /// \*\listtables
        /// </summary>
        private string header12_listtables_;

        public string Header12_listtables
        {
            get { return header12_listtables_; }
            set { header12_listtables_ = value; }
        }

        /// <summary>
        /// \*\revtbl
        /// </summary>
        private string header13_revtbl_;

        public string Header13_revtbl
        {
            get { return header13_revtbl_; }
            set { header13_revtbl_ = value; }
        }

        /// <summary>
        /// \rsid9253381, \rsidroot9253381, \rsidtbl
        /// </summary>
        private string header14_rsidtable_;

        public string Header14_rsidtable
        {
            get { return header14_rsidtable_; }
            set { header14_rsidtable_ = value; }
        }

        /// <summary>
        /// \*\mathprops
        /// </summary>
        private string header15_mathprops_;

        public string Header15_mathprops
        {
            get { return header15_mathprops_; }
            set { header15_mathprops_ = value; }
        }

        /// <summary>
        /// \*\generator
        /// </summary>
        private string header16_generator_;

        public string Header16_generator
        {
            get { return header16_generator_; }
            set { header16_generator_ = value; }
        }
    }
}
