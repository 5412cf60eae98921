using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Galdetec.RichCombo
{
using KeyEventHandler = System.Windows.Forms.KeyEventHandler;

/// <summary>
/// ●キャンバスアクション。
/// </summary>
public abstract class Actions_Canvas
{
	/// <summary>
	/// ●クリックした位置の文字スパンの上に、テキストボックスを開く。
	/// </summary>
	/// <param name="isRefresh">[out]</param>
	/// <param name="location"></param>
	/// <param name="ucRichCanvas1">[in,out]</param>
	public static void OpenTextbox(
			ref bool				isRefresh,
			Point					location,
			UcRichCanvas			ucRichCanvas1
			)
	{
		// Set only when a character's bounds contain the point; it decides below whether the text
		// box or the canvas gets focus.
		bool											hits=false;
		foreach( Span span in ucRichCanvas1.DocView.Model.SpanList ){
			if( span.Bounds.Contains( location ) ){
				// ■ テキストボックスが現れる、を判定する時に使う。
				if( span is StringSpanViewImpl ){
					// The text box covers the whole span, so its text is the full span string and
					// the caret starts at the clicked character.
					StringSpanViewImpl								ssv = ((StringSpanViewImpl)span);
					foreach( CharViewImpl ch in ssv.Model.Text ){
						if(     ch.Bounds.Contains( location ) ){
							hits = true;
							// Index into the span's character list; it becomes SelectionStart, so
							// span text and the list must line up one character to one.
							int								iCharHit = ssv.Model.Text.IndexOf( ch );//クリックした文字のインデックス

							// ■キャレットを、ヒットした文字に合わせる。
							Actions_Caret.OnOpenTextboxBySSpan( ch ,
							ucRichCanvas1.DocView.Caret
							 );

							// 今のスパンの文字列を、テキストボックスにセットする。
							if( null!=ucRichCanvas1.TextBox ) {
								// A box still open on another span is closed first, so Enter runs
								// only the handler of the span the box shows.
								ucRichCanvas1.Controls.Remove( ucRichCanvas1.TextBox );
								ucRichCanvas1.TextBox.Dispose();
							}
							// A fresh box is created for each opening; Enter removes it and sets
							// the field to null.
							ucRichCanvas1.TextBox         = new TextBox();
							ucRichCanvas1.SuspendLayout();
							ucRichCanvas1.Controls.Add( ucRichCanvas1.TextBox );
							ucRichCanvas1.ResumeLayout();
							ucRichCanvas1.TextBox.Text              = ssv.ToString();
							ucRichCanvas1.TextBox.SelectionStart    = iCharHit;
							ucRichCanvas1.TextBox.Bounds            = new Rectangle(
								ssv.Bounds.Location ,
								ssv.Bounds.Size
								);
							ucRichCanvas1.TextBox.Font         = ssv.Model.Font     ;
							ucRichCanvas1.TextBox.ForeColor    = ssv.Model.ForeColor;
							ucRichCanvas1.TextBox.BackColor    = ssv.Model.BackColor;
							// Each box gets the one KeyDown handler of the span it was opened on.
							ucRichCanvas1.TextBox.KeyDown	  += delegate( object sender2 , KeyEventArgs e2 )
							{
								TextBox textBox2=(TextBox)sender2;
								if( Keys.Return==e2.KeyCode )
								{
									bool		isChangeAreaAssign=false;

									// ■［Enter]押した時、、
									// The edit is applied to the span the box was opened on.
									if( ssv.ToString()!=textBox2.Text ){
										// 先頭が改行なら、改行を別のスパンに切り出す。
										bool			isSplit=false;
										// Only a leading newline causes a split; the check
										// runs on the span's old characters, before any new
										// text is set.
										if( 0<ssv.Model.Text.Count && ssv.Model.Text[0].Model.IsNewline ){
											// 切り分けます
											isSplit=true;
										}
										if( isSplit ){
											if( 0<ssv.Model.Text.Count ){
												// 先頭の改行を外す
												ssv.Model.Text[0].Model.IsNewline=false;
											}

											// Read before the insert, so the newline-only span
											// goes directly after ssv, at iStart+1.
											int		iStart   =ucRichCanvas1.DocView.Model.SpanList.IndexOf( ssv );	// 元のスパンの位置

											// 改行だけの新しいスパンを作る
											StringSpanViewImpl		spanNew=new StringSpanViewImpl();
											// Copies bold, italic, underline and strikeout so
											// the new span draws in the same style.
											FontStyle				spanNewFontStyle=FontStyle.Regular;
											if( ssv.Model.Font.Bold		 ){ spanNewFontStyle|=FontStyle.Bold;		}
											if( ssv.Model.Font.Italic 	 ){ spanNewFontStyle|=FontStyle.Italic;		}
											if( ssv.Model.Font.Underline   ){ spanNewFontStyle|=FontStyle.Underline;	}
											if( ssv.Model.Font.Strikeout	 ){ spanNewFontStyle|=FontStyle.Strikeout;	}
											spanNew.Model.SetFont( new Font(
												ssv.Model.Font.Name	,
												ssv.Model.Font.Size,
												spanNewFontStyle
											 ) );
											// The half-size is twice the point size, so a 10.5
											// pt font gives 21.
											spanNew.FontHalfsize = (int)(ssv.Model.Font.Size*2);
											spanNew.Model.Text.Clear();
											spanNew.Model.AddNewline();

											// 元のスパンの後ろに挿入
											ucRichCanvas1.DocView.Model.SpanList.Insert(
												iStart+1,
												spanNew
											 );
										}

										// An empty box removes the span instead of leaving a
										// zero-length span in the list.
										if( 0==textBox2.Text.Length ){
											// ■スパンを削除（要求）
											int				iLocationXNest=0;
											int				iLocationYNest=0;
											bool				isCharExists=false;
											// The first character's position is read before
											// removal; an empty span has none, so the caret is
											// left where it is.
											if( 0<ssv.Model.Text.Count ){
												iLocationXNest = ssv.Model.Text[0].Bounds.X;
												iLocationYNest = ssv.Model.Text[0].Bounds.Y;
												isCharExists=true;
											}
											ucRichCanvas1.DocView.Model.SpanList.Remove(
												ssv
											 );
											if( isCharExists ){
												// キャレットを補正
												Actions_Caret.OnSpanDeleted( iLocationXNest , iLocationYNest ,
												ucRichCanvas1.DocView.Caret
												 );
											}
										}else{
											ssv.Model.SetText( textBox2.Text );
										}
										// Any change to the text needs coordinates, scroll
										// pane and paint recomputed after the box is closed.
										isChangeAreaAssign=true;
									}
									// ■テキストボックスを削除。
									ucRichCanvas1.SuspendLayout();
									// The box goes away on every Enter, changed or not, and focus
									// goes back to the canvas.
									ucRichCanvas1.Controls.Remove( ucRichCanvas1.TextBox );
									ucRichCanvas1.ResumeLayout();
									ucRichCanvas1.TextBox = null;

									ucRichCanvas1.Focus();
									if( isChangeAreaAssign ){
										ucRichCanvas1.DocView.RefreshCoordinate();
										ucRichCanvas1.RefreshScrollpane();
										ucRichCanvas1.Refresh();
									}
								}
							};
							// 画面を再描画する。
							isRefresh = true;
							// Stops at the first character that contains the point; the outer span
							// loop keeps running.
							break;
						}
					}
				}
			}else{
				// マウスオーバー色を解除
				span.SetMouseOvered(false);
			}
		}

		// ■文字がヒットしなかった時は、キャンバスをフォーカス
		if( hits ){
			// A span Enter handler may already have cleared the box, so null is checked again.
			if( null!=ucRichCanvas1.TextBox ){
				ucRichCanvas1.TextBox.Focus();
				ucRichCanvas1.TextBox.Refresh();
			}
		}else if( !ucRichCanvas1.Focused ){
			// Only takes focus and asks for a repaint when the canvas does not already have focus.
			ucRichCanvas1.Focus();
			isRefresh = true;
		}
	}



}
}
