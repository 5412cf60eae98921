using System;
using System.Windows.Forms;

namespace Galdetec.RichCombo
{
/// <summary>
/// ●ハイライト位置。
/// </summary>
public class HighlightImpl
{
	#region ■フィールド

	/// <summary>
	/// ●ハイライトの、始点がある文字列スパン。
	/// </summary>
	private Span					startSpan_;

	/// <summary>
	/// 始点の文字。
	/// </summary>
	private CharViewImpl			startChar_;

	/// <summary>
	/// 始点の文字位置。
	/// </summary>
	private Char2Position			startPos_;



	/// <summary>
	/// ●ハイライトの、終点がある文字列スパン。
	/// </summary>
	private Span					endSpan_;

	/// <summary>
	/// ●終点の文字。
	/// </summary>
	private CharViewImpl			endChar_;

	/// <summary>
	/// 終点の文字位置。
	/// </summary>
	private Char2Position			endPos_;



	#endregion
	#region ■ゲッターセッター　始点の、スパン
	/// <summary>
	/// ●ハイライトの、始点がある文字列スパン。
	/// 
	/// ［用途］Backspaceで１文字削除したりする時に判定する。
	/// </summary>
	public Span StartSpan
	{
		// No setter; start span, character and position change together only through SetStart.
		get{ return startSpan_; }
	}
	/// <summary>
	/// ●始点の文字。
	/// 
	/// ［用途］Backspaceで１文字削除したりする時に判定する。
	/// </summary>
	public CharViewImpl StartChar
	{
		get{ return startChar_; }
		set{ startChar_ = value; }
	}
	/// <summary>
	/// ●始点の文字位置。
	/// </summary>
	public Char2Position StartPos
	{
		get{ return startPos_; }
	}

	/// <summary>
	/// ●始点をセットする。文字スパン以外のスパンにも正常に対応しています。
	/// </summary>
	/// <param name="value"></param>
	/// <param name="CharOrNull"></param>
	/// <param name="startPosOrNull"></param>
	public void SetStart( Span value , CharViewImpl CharOrNull , Char2Position startPosOrNull )
	{
		// Any of the three may be null, for example for spans that are not string spans.
		startSpan_	 = value;
		startChar_	 = CharOrNull;
		startPos_	 = startPosOrNull;
	}
	#endregion
	#region ■ゲッターセッター　終点の、スパン
	/// <summary>
	/// ●ハイライトの、終点がある文字列スパン。
	/// </summary>
	/// <remarks>
	/// ［用途］Backspaceで１文字削除したりする時に判定する。
	/// </remarks>
	public Span EndSpan
	{
		get{ return endSpan_; }
	}
	/// <summary>
	/// ●終点の文字。
	/// </summary>
	/// <remarks>
	/// 文字色を反転するのに必要。
	/// 
	/// ［用途］Backspaceで１文字削除したりする時に判定する。
	/// </remarks>
	public CharViewImpl EndChar
	{
		get{ return endChar_; }
		set{ endChar_ = value; }
	}
	/// <summary>
	/// ●終点の文字位置。
	/// </summary>
	public Char2Position EndPos
	{
		get{ return endPos_; }
		set{ endPos_ = value; }
	}
	/// <summary>
	/// ●終点をセットする。文字スパン以外のスパンにも正常に対応しています。
	/// </summary>
	/// <param name="value"></param>
	/// <param name="CharOrNull"></param>
	/// <param name="endPosOrNull"></param>
	public void SetEnd( Span value , CharViewImpl CharOrNull , Char2Position endPosOrNull )
	{
		endSpan_	 = value;
		endChar_	 = CharOrNull;
		endPos_	 = endPosOrNull;
	}
	#endregion

	#region ■メソッド
	/// <summary>
	/// ●クリアします。
	/// </summary>
	public void Clear()
	{
		// After Clear, IsExists is false until both start and end positions are set again.
		SetStart( null , null , null );
		SetEnd(	 null , null , null );
	}



	/// <summary>
	/// ●存在するか。
	/// </summary>
	/// <returns>存在すればtrue。</returns>
	public bool IsExists()
	{
		// Only the positions are checked; the spans and characters may still be null.
		return ( StartPos	   !=null	) && (
			EndPos		   !=null	);
	}



	/// <summary>
	/// ●ハイライト範囲に、含むか。
	/// 
	/// ［用途］文字が範囲内なら、反転色の文字を描画する。
	/// </summary>
	/// <param name="index"></param>
	/// <param name="doc"></param>
	/// <returns></returns>
	public bool ContainsIndex( int index, DocumentViewImpl doc )
	{
		// ■文字位置でチェック。
		bool		contains=false;
		if( IsExists() ){
			// Both ends are inclusive: with start 3 and end 5, indexes 3, 4 and 5 are inside.
			if( StartPos.Index<=index && index<=EndPos.Index ){
				contains = true;
			}
		}else{
			// A missing highlight is logged and treated as not containing the index.
			Console.WriteLine( GetType().Name+"#ContainsIndex:　ハイライトが存在しません。" );
		}

		return contains;
	}
	#endregion
}
}
