/*
 * Declares the members every span exposes for layout and hover, and the enum telling whether a
 * caret hit found a character, a picture or nothing.
 */
using System.Drawing;

namespace Galdetec.RichCombo
{
	/// <summary>
	/// ●スパン。文字列、画像、制御コードのまとまり。
	/// </summary>
	public interface Span
	{
		Rectangle Bounds { get; }
		Char2Position Pos { get; }
		bool ContainsIndex(int index);
		void SetBounds(Point location, int width, int height);
		void SetHeight(int height);
		void SetMouseOvered(bool value);
	}

	/// <summary>
	/// ●キャレット位置のヒットの種類。
	/// </summary>
	public enum Char2Enum { None, Char, Pict }
}
