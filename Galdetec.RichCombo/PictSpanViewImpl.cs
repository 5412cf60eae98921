/*
 * Holds the view state of an image span: an RtfPictSpanImpl model built from the metafile and its
 * size values, the drawn rectangle, highlight and mouse-over flags, and the span's character
 * position. The image takes exactly one character position. Layout sets the rectangle through
 * SetBounds and can later change only its height through SetHeight.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;

namespace Galdetec.RichCombo
{
/// <summary>
/// ●画像スパン。ビュー用のデータ。
/// </summary>
public class PictSpanViewImpl : Span
{
	#region ■フィールド
	private RtfPictSpanImpl				modelRtf_;
	private bool						isHighlighted_;
	private Rectangle					paintsBounds_;
	private bool						isMouseOvered_;
	private Char2Position				paintsPosition_;
	#endregion

	#region ■コンストラクター
	/// <summary>
	/// ●コンストラクター。
	/// </summary>
	public PictSpanViewImpl( bool isMouseOvered , Rectangle paintsBounds , Char2Position paintsPosition ,
		System.Drawing.Imaging.Metafile metafile , int pich , int pichgoal , int picw , int picwgoal )
	{
		Console.WriteLine( GetType().Name+"#<init>:　★★★★★★★★★★★★画像スパン作成" );
		// The metafile and the four size values go straight to the model, and this class keeps no
		// field of its own for them.
		modelRtf_ = new RtfPictSpanImpl( metafile, pich, pichgoal, picw, picwgoal );
		SetMouseOvered( isMouseOvered );
		paintsBounds_ = paintsBounds;
		// Pos keeps the caller's Char2Position object itself, so later changes made to that object
		// through the caller also move this span.
		Pos = paintsPosition;
	}
	#endregion
	#region ■クローン
	/// <summary>
	/// ●クローンを作ります。
	/// </summary>
	/// <returns></returns>
	public PictSpanViewImpl Clone()
	{
		// MemberwiseClone is shallow, so the clone shares the same model and Char2Position
		// objects, and changing Pos.Index through one changes it for both; the rectangle and the
		// flags are copied.
		return (PictSpanViewImpl)this.MemberwiseClone();
	}
	#endregion

	#region ■メソッド　ContainsIndex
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

	#region ■プロパティ　ModelRtf
	/// <summary>
	/// ●画像スパンのモデル。
	/// </summary>
	public RtfPictSpanImpl ModelRtf
	{
		get{ return modelRtf_; }
		set{ modelRtf_ = value; }
	}
	#endregion
	#region ■プロパティーゲッター　文字数
	/// <summary>スパンの文字数。</summary>
	/// <remarks>文字位置によく使う。</remarks>
	public int Length
	{
		// Fixed at one, so ContainsIndex is true only when index equals Pos.Index; with Pos.Index
		// 7, index 7 gives true and 8 gives false.
		get{ return 1; }
	}
	#endregion

	#region ■プロパティーゲッターセッター　ハイライト
	/// <summary>
	/// ●ハイライト。
	/// </summary>
	public bool IsHighlighted
	{
		get{ return isHighlighted_; }
	}
	/// <summary>
	/// ●ハイライトをセット。
	/// </summary>
	/// <param name="value"></param>
	public void SetHighlighted( bool value )
	{
		isHighlighted_ = value;
	}
	#endregion

	#region ■プロパティーゲッターセッター　領域。計算済みの描画幅
	/// <summary>
	/// ●領域。
	/// </summary>
	public Rectangle Bounds
	{
		get{ return paintsBounds_; }
	}
	/// <summary>
	/// ●座標と大きさを、セットする。
	/// </summary>
	/// <param name="location"></param>
	/// <param name="width"></param>
	/// <param name="height"></param>
	public void SetBounds( Point location, int width, int height )
	{
		paintsBounds_ = new Rectangle( location.X, location.Y, width, height );
	}
	/// <summary>
	/// 高さを補正。
	/// </summary>
	/// <param name="height"></param>
	public void SetHeight( int height )
	{
		// Keeps X, Y and Width and replaces only the height.
		paintsBounds_ = new Rectangle( paintsBounds_.X, paintsBounds_.Y, paintsBounds_.Width, height );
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
