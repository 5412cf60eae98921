using System;
using System.IO;

namespace TreeEditor
{
    /// <summary>
    /// 画像の指定。
    /// </summary>
    public static class PictBox
    {
        /// <summary>
        /// 指定の仕方 mode（1: .tef のフォルダーからの相対、2: 絶対、3: imgフォルダーからの相対）で書かれた literal を、絶対パスにします。
        /// それ以外の mode や、パスにならない literal は空文字列。
        /// </summary>
        public static string LiteralToAbs(int mode, string literal, Contents contents)
        {
            try
            {
                switch (mode)
                {
                    case 1: return Path.Combine(Path.GetDirectoryName(contents.TefAbs), literal);
                    case 2: return literal;
                    case 3: return Path.Combine(Util_Path.GetImgFolder(contents), literal);
                    default: return "";
                }
            }
            catch (ArgumentException)
            {
                return "";
            }
        }
    }
}
