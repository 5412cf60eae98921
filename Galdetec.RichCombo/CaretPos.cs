/*
 * Holds one caret placement as plain settable properties: the character position, whether the
 * caret sits on the right edge of a character, the hit kind, and the span and character that were
 * hit.
 */
using System;
using System.Windows.Forms;

namespace Galdetec.RichCombo
{
/// <summary>
/// ●キャレット位置。
/// </summary>
public class CaretPos
{
	#region ■フィールド
	/// <summary>
	/// This and the span and character fields stay null until a caller sets them, because the
	/// parameterless constructor sets nothing.
	/// </summary>
	private Char2Position					pos_;
	private bool							isRightest;
	private Char2Enum						hits;
	private Span							span_;
	private CharViewImpl					ch_;
	#endregion

	#region ■コンストラクター
	public CaretPos()
	{
	}
	#endregion

	#region ■プロパティーゲッターセッター
	/// <summary>
	/// ●文字位置。
	/// </summary>
	public Char2Position Pos
	{
		get{ return pos_; }
		set{ pos_ = value; }
	}
	/// <summary>
	/// ●文字の右にくっついているか。
	/// </summary>
	public bool IsRightest
	{
		get{ return isRightest; }
		set{ isRightest = value; }
	}
	/// <summary>
	/// ●ヒットの種類。
	/// </summary>
	public Char2Enum Hits
	{
		get{ return hits; }
		set{ hits = value; }
	}
	/// <summary>
	/// ●スパン。
	/// </summary>
	public Span Span
	{
		get{ return span_; }
		set{ span_ = value; }
	}
	/// <summary>
	/// ●文字。
	/// </summary>
	public CharViewImpl Ch
	{
		get{ return ch_; }
		set{ ch_ = value; }
	}
	#endregion

}
}
