/*
 * Copies the images of a WinForms ImageList into a dictionary keyed by position, so an image can
 * be looked up by a file-name-like key.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
namespace Galdetec.TreeBox
{
    public class ImageList2
    {
        public ImageList2()
        {
        }

        /// <summary>
        /// ImageMap の ファイル名はやっぱ拡張子も必用やん
        /// </summary>
        public void SetImageList(ImageList il)
        {
            // Clearing first means the map holds only the latest list and the keys never collide;
            // images get 0.png, 1.png and so on, in list order.
            this.ImageMap.Clear();
            int index = 0;
            foreach (Image image in il.Images)
            {
                ImageMap.Add(index + ".png", image);
                System.Console.WriteLine("ImageList2.cs リストアイコン追加[" + index + ".png]");
                index++;
            }
        }

        private Dictionary<string, Image> imageMap_;

        public Dictionary<string, Image> ImageMap
        {
            get
            {
                // The map is created on first read, so a null assigned through the setter becomes
                // a new empty map on the next read.
                if (null == imageMap_)
                {
                    imageMap_ = new Dictionary<string, Image>();
                }
                return imageMap_;
            }
            set { imageMap_ = value; }
        }

    }
}
