using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Galdetec.RichCombo
{
/// <summary>
/// ●符号フォントスパン。
/// </summary>
class CtrlwardSpanImpl : Span
{
	#region ■フィールド
	/// <summary>
	/// The span's length is the count of this list, so each code takes one document position.
	/// </summary>
	private List<CtrlwardChImpl>		ctrlwardList_;
	private bool						isMouseOvered_;
	private Point						paintsLocation_;
	private int							paintsHeight_;
	private Char2Position				paintsPosition_;
	#endregion

	#region ■コンストラクター
	/// <summary>
	/// ●コンストラクター。
	/// </summary>
	public CtrlwardSpanImpl()
	{
		// Starts at position zero until layout assigns a real position.
		Pos = new Char2Position(0,0,0);
		CtrlwardList = new List<CtrlwardChImpl>();
	}
	#endregion

	#region ■メソッド
	/// <summary>
	/// ●指定文字位置のすぐ左にあれば、真。
	/// </summary>
	/// <param name="index">文字位置。</param>
	/// <returns></returns>
	public bool ContainsIndex( int index )
	{
		// （開始文字位置～終了文字位置+文字数）
		return ( Pos.Index<=index && index<Pos.Index+Length );
	}
	#endregion

	#region ■プロパティーゲッターセッター　フォント制御コードのリスト
	/// <summary>
	/// ●フォント制御コードのリスト。
	/// </summary>
	public List<CtrlwardChImpl> CtrlwardList
	{
		get{ return ctrlwardList_; }
		set{ ctrlwardList_ = value; }
	}
	#endregion
	#region ■プロパティーゲッター　文字数
	/// <summary>スパンの文字数。</summary>
	/// <remarks>文字位置によく使う。</remarks>
	public int Length
	{
		get{ return CtrlwardList.Count; }
	}
	#endregion

	#region ■プロパティーゲッターセッター　マウスオーバー状態かどうか
	/// <summary>
	/// ●マウスオーバー状態かどうか。
	/// </summary>
	public bool IsMouseOvered
	{
		get{ return isMouseOvered_; }
	}
	/// <summary>
	/// ●マウスオーバー状態かどうかを、セットする。
	/// </summary>
	/// <param name="value"></param>
	public void SetMouseOvered( bool value )
	{
		isMouseOvered_ = value;
	}
	#endregion

	#region ■プロパティーゲッターセッター　領域。計算済みの描画幅
	/// <summary>
	/// ●領域。
	/// </summary>
	public Rectangle Bounds
	{
		get{
			// Width is always zero, so Bounds.Contains never matches and a click never opens a
			// text box here; only the mouse-over flag is cleared.
			Size		size=new Size( 0 , paintsHeight_ );
			return new Rectangle(
				paintsLocation_	,
				size
			);
		}
	}
	/// <summary>
	/// ●座標と高さを、セットする。
	/// </summary>
	/// <param name="location"></param>
	/// <param name="noUseWidth"></param>
	/// <param name="height"></param>
	public void SetBounds( Point location, int noUseWidth, int height )
	{
		// The width argument is ignored; only location and height are kept.
		paintsLocation_ = location;
		paintsHeight_	 = height;
	}
	/// <summary>
	/// 高さを補正。
	/// </summary>
	/// <param name="height"></param>
	public void SetHeight( int height )
	{
		paintsHeight_	 = height;
	}
	#endregion

	#region ■プロパティーゲッターセッター　描画位置
	/// <summary>
	/// ●描画位置。
	/// </summary>
	public Char2Position Pos
	{
		get{ return paintsPosition_; }
		set{ paintsPosition_ = value; }
	}
	#endregion

}
}
