using System.Windows.Forms;

namespace Galdetec.RichCombo
{
/// <summary>
/// ●文字。Model。
/// </summary>
public class CharImpl
{
	#region ■フィールド
	/// <summary>
	/// ●データ。
	/// </summary>
	private char						value_;

	/// <summary>
	/// ●改行文字すかどうか。
	/// </summary>
	private bool						isNewline_;
	#endregion

	#region ■コンストラクター
	/// <summary>
	/// ●コンストラクタ
	/// </summary>
	/// <param name="ch"></param>
	/// <param name="isNewline"></param>
	public CharImpl( char ch, bool isNewline )
	{
		// The character value is fixed after construction, but the newline flag can be changed
		// later.
		value_ = ch;
		IsNewline = isNewline;
	}
	#endregion

	#region ■プロパティーゲッター　文字
	/// <summary>
	/// ●文字。
	/// </summary>
	public char Value
	{
		get{ return value_; }
	}
	#endregion

	#region ■プロパティーゲッターセッター　改行すかどうか
	/// <summary>
	/// ●改行文字すかどうか。
	/// </summary>
	public bool IsNewline
	{
		get{ return isNewline_; }
		// Writable so that a leading newline can be cleared when the span is split.
		set{ isNewline_ = value; }
	}
	#endregion

}
}
