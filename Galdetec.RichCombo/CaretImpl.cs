using System.Windows.Forms;
using System.Drawing;

namespace Galdetec.RichCombo
{
/// <summary>
/// ●キャレット：（仮）。
/// </summary>
/// <remarks>スパンを選択している時などに使う。</remarks>
public class CaretImpl
{
	#region ■フィールド
	/// <summary>
	/// Pixel coordinates; Y is held at the vertical middle, as the remarks on Y state.
	/// </summary>
	private int								x_;
	private int								y_;
	/// <summary>カーソルキー上下した時の、前回のX座標。</summary>
	private int								memoryX_;
	/// <summary>文字にカーソルが乗っているが、右にくっついている状態。</summary>
	private bool							isRightest_;
	#endregion

	#region ■コンストラクター
	public CaretImpl()
	{
	}
	/// <summary>
	/// ●コンストラクタ。
	/// </summary>
	/// <param name="location"></param>
	public CaretImpl( Point location )
	{
		X = location.X;
		Y = location.Y;
	}
	#endregion
	#region ■クローン
	/// <summary>
	/// ●クローンを作ります。
	/// </summary>
	/// <returns></returns>
	public CaretImpl Clone()
	{
		// Shallow copy; all fields are value types, so the clone is independent of the original.
		return (CaretImpl)this.MemberwiseClone();
	}
	#endregion

	#region ■プロパティゲッターセッター　X，Y
	public int X
	{
		get{ return x_; }
		set{ x_ = value; }
	}
	/// <remarks>
	/// キャレットと
	/// 文字キャレットと
	/// リサイズバーは、
	/// 座標を真ん中に持つ。</remarks>
	public int Y
	{
		get{ return y_; }
		set{ y_ = value; }
	}
	/// <summary>
	/// ●キャレットをセットする。
	/// </summary>
	/// <param name="location"></param>
	public void SetLocation( Point location )
	{
		X = location.X;
		Y = location.Y;
	}
	#endregion



	#region ■プロパティーゲッターセッター　カーソルキー上下した時の、前回のＸ座標
	/// <summary>
	/// ●カーソルキー上下した時の、前回のＸ座標。
	/// </summary>
	public int MemoryX
	{
		get{ return memoryX_; }
		set{ memoryX_ = value; }
	}
	#endregion

	#region ■プロパティーゲッターセッター　右側が選択位置
	/// <summary>
	/// ●文字にカーソルが合っている時、右にくっついているか。
	/// </summary>
	/// <remarks>ジャストの時に使う。</remarks>
	public bool IsRightest
	{
		get{ return isRightest_; }
		set{ isRightest_ = value; }
	}
	#endregion

}
}
