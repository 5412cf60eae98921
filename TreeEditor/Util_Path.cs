/*
 * Finds the img folder under a file's work folder, and tests whether a path lies under that folder
 * or under the .tef file's folder, returning the part below it. Both tests use TryToRel, which
 * compares full paths as text prefixes.
 */
using System.IO;

namespace TreeEditor
{
    /// <summary>
    /// パスの変換。
    /// </summary>
    public static class Util_Path
    {
        /// <summary>imgフォルダー（イメージフォルダー）を返します。</summary>
        public static string GetImgFolder(Contents contents)
        {
            return Path.Combine(contents.WorkProjectFolder, "img");
        }

        /// <summary>file が imgフォルダーの下にあれば真。rel はその下の相対パス。</summary>
        public static bool TryImageToRel(string file, Contents contents, out string rel)
        {
            return TryToRel(file, GetImgFolder(contents), out rel);
        }

        /// <summary>file が .tef ファイルのあるフォルダーの下にあれば真。rel はその下の相対パス。</summary>
        public static bool TryCutTefToRel(string file, Contents contents, out string rel)
        {
            return TryToRel(file, Path.GetDirectoryName(contents.TefAbs), out rel);
        }

        private static bool TryToRel(string file, string folder, out string rel)
        {
            // Ending the prefix with exactly one separator keeps C:\xy\a from counting as under
            // C:\x; C:\x\img\a.png gives rel img\a.png.
            string prefix = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(file);
            bool under = full.StartsWith(prefix);
            rel = under ? full.Substring(prefix.Length) : "";
            return under;
        }
    }
}
