using System.Windows.Forms;
using System.Drawing;

namespace Galdetec.RichCombo
{
/// <summary>
/// ●文字。ビュー用。
/// </summary>
public class CharViewImpl
{
	#region ■フィールド
	private CharImpl					model_;
	private bool						isHighlighted_;
	private Rectangle					bounds_;
	#endregion

	#region ■コンストラクター
	/// <summary>
	/// ●コンストラクタ。
	/// </summary>
	/// <param name="ch"></param>
	/// <param name="isNewline"></param>
	public CharViewImpl( char ch, bool isNewline )
	{
		Model = new CharImpl( ch, isNewline );
		Bounds=new Rectangle(0,0,0,0);
	}
	#endregion

	#region ■メソッド
	/// <summary>
	/// ●文字フォントの大きさを返す。
	/// </summary>
	/// <param name="font"></param>
	/// <returns></returns>
	public Size GetSize( Font font )
	{
		Size		size;
		if( Model.Value=='\t' ){
			// A tab is four widths of a wide ideographic character, at that character's height.
			size = TextRenderer.MeasureText( "鏡",
				font );
			size=new Size(4*size.Width,size.Height);
		}else{
			// Other characters, newlines included, are measured as their own single character.
			size = TextRenderer.MeasureText( this.ToString() ,
				font );
		}
		return size;
	}



	/// <summary>
	/// ●文字列にして返す。
	/// </summary>
	/// <returns></returns>
	public override string ToString()
	{
		return Model.Value.ToString();
	}
	#endregion

	#region ■プロパティーゲッターセッター　モデル
	/// <summary>
	/// ●文字のモデル。
	/// </summary>
	public CharImpl Model
	{
		get{ return model_; }
		set{ model_ = value; }
	}
	#endregion

	#region ■プロパティーゲッターセッター　選択中か。仮。
	/// <summary>
	/// ●選択文字。仮状態。
	/// </summary>
	public bool IsHighlighted
	{
		get{ return isHighlighted_; }
	}
	/// <summary>
	/// ●選択文字をセットする。仮状態。
	/// </summary>
	/// <param name="value"></param>
	public void SetHighlighted( bool value )
	{
		isHighlighted_ = value;
	}
	#endregion

	#region ■プロパティゲッターセッター　文字領域
	/// <summary>
	/// ●文字領域。
	/// </summary>
	public Rectangle Bounds
	{
		get{ return bounds_; }
		set{ bounds_ = value; }
	}
	#endregion

}
}
