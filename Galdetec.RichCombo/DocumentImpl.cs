using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Galdetec.RichCombo
{
/// <summary>
/// ●文章。
/// </summary>
public class DocumentImpl
{
	#region ■フィールド
	/// <summary>
	/// ●ソース。
	/// </summary>
	private DocumentRtfSourceImpl		rtfSource_;

	/// <summary>
	/// ●スパンリスト。
	/// </summary>
	private List<Span>					spanList_;
	#endregion

	#region ■コンストラクター
	public DocumentImpl()
	{
		// A new document has an RTF source and an empty span list, so SpanList is not null after
		// construction.
		RtfSource = new DocumentRtfSourceImpl();

		SetSpanList( new List<Span>() );
	}
	#endregion

	#region ■プロパティーゲッターセッター　ソース
	/// <summary>
	/// ●ソース。
	/// </summary>
	public DocumentRtfSourceImpl RtfSource
	{
		get{ return rtfSource_; }
		set{ rtfSource_ = value; }
	}
	#endregion

	#region ■プロパティーゲッター　スパンリスト
	/// <summary>
	/// ●スパンリスト。
	/// </summary>
	public List<Span> SpanList
	{
		get{ return spanList_; }
	}
	/// <summary>
	/// ●スパンリストをセットする。
	/// </summary>
	/// <param name="value"></param>
	public void SetSpanList( List<Span> value )
	{
		// The list is kept by reference; edits made through SpanList change this document.
		spanList_ = value;
	}
	#endregion



}
}
