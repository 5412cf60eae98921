/*
 * Collects the hex text and size values of an RTF picture, then turns them into a picture span
 * view. Callers append hex chunks through AppendWindowsMetafile and set the sizes and bounds.
 * ToPictSpan then decodes the hex via ToStream and tries to load the bytes as a Windows metafile.
 * An odd-length hex string and a metafile that fails to load are written to the console instead of
 * thrown.
 */
namespace Galdetec.RichCombo
{
    using System;
    using System.Collections.Generic;
    using System.Text;


    /// <summary>
    /// \pictスパンを作成する部分
    /// </summary>
    public class PictSpanBuilderImpl
    {
        /// <summary>
        /// Starts with empty hex text and a zero-sized rectangle at the origin, so ToStream yields
        /// an empty stream until data is appended.
        /// </summary>
        public PictSpanBuilderImpl()
        {
            this.SetWindowsMetafile("");
            this.SetPaintsBounds(new System.Drawing.Point(), 0, 0);

        }

        /// <summary>
        /// Builds the view from the current state; if the decoded bytes cannot be loaded as a
        /// metafile, the exception is logged and the view receives a null metafile.
        /// </summary>
        public PictSpanViewImpl ToPictSpan()
        {

            // メモリストリームを得る。
            System.IO.Stream stream = this.ToStream();



            //メモリストリームから参照する
            System.Drawing.Imaging.Metafile metafile = null;
            try
            {
                metafile = new System.Drawing.Imaging.Metafile(stream);
            }
            catch (Exception e)
            {
                Console.WriteLine(this.GetType().Name + "#UcRichCanvas_Paint:" + "e2=[" + e.GetType().Name + "]=" + e.ToString());
            }


            PictSpanViewImpl pictSpan = new PictSpanViewImpl(
                this.IsMouseOvered, this.PaintsBounds,
                new Char2Position(0, 0, 0), metafile, this.Pich, this.Pichgoal, this.Picw, this.Picwgoal);


            return pictSpan;
        }


        /// <summary>
        /// Reads WindowsMetafile two characters at a time as hexadecimal bytes, e.g. "0aff" gives
        /// the bytes 0x0A and 0xFF. An odd character count is logged and yields an empty stream,
        /// while a pair that is not hex makes Convert.ToInt32 throw.
        /// </summary>
        public System.IO.MemoryStream ToStream()
        {
            System.IO.MemoryStream ms;
            if (0 == this.WindowsMetafile.Length % 2)
            {

                List<byte> bs = new List<byte>();

                string txt = this.WindowsMetafile;
                while (0 < txt.Length)
                {
                    string ch2 = txt.Substring(0, 2);
                    bs.Add((byte)Convert.ToInt32(ch2, 16));
                    txt = txt.Substring(2, txt.Length - 2);
                }

                byte[] bytes = bs.ToArray();


                //作成したバイト配列からメモリストリームを作成する
                ms = new System.IO.MemoryStream(bytes);
            }
            else
            {
                Console.WriteLine(GetType().Name + "#ToStream: " + "エラー。文字数が2で割り切れません。[" + this.WindowsMetafile.Length + "][" + this.WindowsMetafile + "]");
                ms = new System.IO.MemoryStream();
            }
            return ms;
        }


        /// <summary>
        /// Passed unchanged to the span view in ToPictSpan, together with Pich, Picwgoal and
        /// Pichgoal.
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
        private int picw_;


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
        private int pich_;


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
        private int picwgoal_;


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
        private int pichgoal_;


        /// <summary>
        /// ウィンドウズ・メタファイル
        /// </summary>
        public string WindowsMetafile
        {
            get
            {
                return this.windowsMetafile_;
            }

        }
        private string windowsMetafile_;


        public void SetWindowsMetafile(string value)
        {
            this.windowsMetafile_ = value;
        }


        /// <summary>
        /// Concatenates a chunk onto the hex text, so data split across several tokens can be
        /// gathered before decoding.
        /// </summary>
        public void AppendWindowsMetafile(string value)
        {
            StringBuilder buf = new StringBuilder();

            this.windowsMetafile_ = buf.Append(this.windowsMetafile_).Append(value).ToString();
        }


        /// <summary>
        /// 塗る範囲
        /// </summary>
        public System.Drawing.Rectangle PaintsBounds
        {
            get
            {
                return this.paintsBounds_;
            }
        }
        private System.Drawing.Rectangle paintsBounds_;


        /// <summary>
        /// Replaces the whole rectangle; SetPaintsHeight later changes only the height.
        /// </summary>
        public void SetPaintsBounds(System.Drawing.Point location, int width, int height)
        {
            this.paintsBounds_ = new System.Drawing.Rectangle(location.X, location.Y, width, height);
        }


        /// <summary>
        /// Keeps location and width, e.g. (10, 20, 30, 40) with height 5 becomes (10, 20, 30, 5).
        /// </summary>
        public void SetPaintsHeight(int height)
        {
            this.paintsBounds_ = new System.Drawing.Rectangle(
                this.paintsBounds_.X, this.paintsBounds_.Y, this.paintsBounds_.Width, height);

        }


        /// <summary>
        /// マウスがここにかぶさっているならtrue。
        /// </summary>
        public bool IsMouseOvered
        {
            get
            {
                return this.isMouseOvered_;
            }
            set
            {
                this.isMouseOvered_ = value;
            }
        }
        private bool isMouseOvered_;


    }
}
