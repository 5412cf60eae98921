/*
 * Holds the size values and metafile of one picture and turns the picture into an RTF fragment.
 * GetRtf draws the metafile as a PNG image, scales it to the goal size, places it on the clipboard
 * and pastes it into a new RichTextBox. It then cuts a fixed-length header and trailer off that
 * box's RTF and keeps the rest. The result is cached, so the clipboard work runs only on the first
 * call that finds the cache empty.
 */
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;

namespace Galdetec.RichCombo
{
    /// <summary>
    /// RTF上の画像部分の一部
    /// </summary>
    public class RtfPictSpanImpl
    {
        private int picw_;
        private int pich_;
        private int picwgoal_;
        private int pichgoal_;
        private System.Drawing.Imaging.Metafile metafile_;

        /// <summary>
        /// エクスポートに使うCLB
        /// </summary>
        private string rtf_;

        /// <summary>
        /// 画像に関するRTF制御ワードの一部を作成
        /// 
        /// metafile　画像に関するRTF制御ワードの一部
        /// picw　画像に関するRTF制御ワードの一部
        /// pich　画像に関するRTF制御ワードの一部
        /// picwgoal　画像に関するRTF制御ワードの一部
        /// pichgoal　画像に関するRTF制御ワードの一部
        /// </summary>
        /// <param name="metafile">画像に関するRTF制御ワードの一部</param>
        /// <param name="picw">画像に関するRTF制御ワードの一部</param>
        /// <param name="pich">画像に関するRTF制御ワードの一部</param>
        /// <param name="picwgoal">画像に関するRTF制御ワードの一部</param>
        /// <param name="pichgoal">画像に関するRTF制御ワードの一部</param>
        public RtfPictSpanImpl(System.Drawing.Imaging.Metafile metafile, int pich, int pichgoal, int picw, int picwgoal)
        {
            // The constructor takes height before width (pich, pichgoal, picw, picwgoal), unlike
            // the order of the fields; callers must pass the values in that order.
            this.Pich = pich;
            this.Picw = picw;
            this.Pichgoal = pichgoal;
            this.Picwgoal = picwgoal;
            this.Metafile = metafile;
            // An empty string marks the fragment as not yet built; GetRtf fills it on first use.
            this.rtf_ = "";
        }

        /// <summary>
        /// getter/setter
        /// </summary>
        public int Picw
        {
            get
            {
                return this.picw_;
            }
            set
            {
                this.picw_ = value;
            }
        }


        /// <summary>
        /// getter/setter
        /// </summary>
        public int Pich
        {
            get
            {
                return this.pich_;
            }
            set
            {
                this.pich_ = value;
            }
        }


        /// <summary>
        /// getter/setter
        /// </summary>
        public int Picwgoal
        {
            get
            {
                return this.picwgoal_;
            }
            set
            {
                this.picwgoal_ = value;
            }
        }


        /// <summary>
        /// getter/setter
        /// </summary>
        public int Pichgoal
        {
            get
            {
                return this.pichgoal_;
            }
            set
            {
                this.pichgoal_ = value;
            }
        }


        /// <summary>
        /// getter/setter
        /// </summary>
        public System.Drawing.Imaging.Metafile Metafile
        {
            get
            {
                return this.metafile_;
            }
            set
            {
                this.metafile_ = value;
            }
        }

        /// <summary>
        /// 画像部分の制御ワードを、文字列にして返します。
        /// </summary>
        /// <returns>画像部分のRTF文字列</returns>
        public string GetRtf()
        {
            // A fragment that turns out empty is not cached, so the work is repeated on the next
            // call.
            if ("" == this.rtf_)
            {
                // The clipboard is shared with the rest of the system, so whatever it held before
                // is lost here.
                Clipboard.Clear();

                MemoryStream memory = new MemoryStream();

                System.Drawing.Image image1;
                System.Drawing.Image image2;

                if (null != this.Metafile)
                {
                    this.Metafile.Save(memory, ImageFormat.Png);
                    // Save leaves the stream at its end; the image is read from its start.
                    memory.Position = 0;

                    image1 = System.Drawing.Image.FromStream(memory);
                    // The goal sizes are in twips and are divided by 15, the number of twips per
                    // pixel at 96 dpi. Example: a picwgoal of 1500 gives an image 100 pixels wide.
                    image2 = new System.Drawing.Bitmap(image1, new System.Drawing.Size(this.Picwgoal / 15, this.Pichgoal / 15));

                    Clipboard.SetImage(image2);
                }
                else
                {
                    // With no metafile nothing is put on the clipboard, and the paste below finds
                    // it empty.
                    System.Console.WriteLine(this.GetType().Name + "#ToStream:\u3000メタファイル・ヌルエラー。");
                }


                // 作り方①：何か操作しないと効かない
                RichTextBox richTextBox1 = new RichTextBox();
                // Select and paste insert the clipboard image into the empty box, which gives it
                // the RTF of that picture.
                richTextBox1.SelectAll();
                richTextBox1.Paste();

                // The header length is counted from fixed strings: the box's opening group with
                // its font table, a newline, the view and paragraph settings, and another newline.
                // The cut is by length only, so it holds only while the box writes exactly this
                // header.
                int trimmedHeaderElements =
                    ("{\\rtf1\\ansi\\ansicpg932\\deff0\\deflang1033\\deflangfe1041{\\fonttbl{\\f0\\fnil\\fcharset128 MS UI Gothic;}}").Length + "\n".Length +
                    ("\\viewkind4\\uc1\\pard\\lang1041\\f0\\fs18").Length + "\n".Length;

                // From the end, 9 characters are removed: newline, the \par word, newline, the
                // closing brace and two more newlines. What remains between header and trailer is
                // cached as the picture fragment.
                this.rtf_ = richTextBox1.Rtf.Substring(trimmedHeaderElements, richTextBox1.Rtf.Length - trimmedHeaderElements - (
                    ("\n".Length + "\\par".Length + "\n".Length + "}".Length + "\n".Length + "\n".Length)
                    ));
            }


            return this.rtf_;
        }
    }
}
