/*
 * Converts between the caret's pixel location and a text position (row, column and running index)
 * in the document's span list, and moves the caret one step left. CaretToPos finds the span and
 * character under a point, and AddressToCaret goes the other way, from a row and column. LeftKey
 * uses CaretToPos to get the current index, finds the character or span at the index before it,
 * and moves the caret there. All these results are read from the Bounds and Pos already stored on
 * spans and characters.
 */
using System;
using System.Drawing;

namespace Galdetec.RichCombo{
public class Util_Caret{
	public static void LeftKey(ref bool isRefreshCoordinate,ref bool isRefresh,UcRichCanvas ucRichCanvas1){
		CaretPos poslast=Util_Caret.CaretToPos(ucRichCanvas1.DocView.Caret,ucRichCanvas1.DocView);
		CaretPos poscur=null;
		CaretImpl newCaret=null;
		if(poslast.Pos.Index<1){
			// 一番左では左矢印しても意味ない
		}else{
			foreach(Span span in ucRichCanvas1.DocView.Model.SpanList){
				// The target is the index one less than the caret's. Spans are matched by index
				// range, and inside a string span the characters are counted from the span's start
				// index. E.g. caret index 7 in a span starting at index 5 selects the span's
				// second character.
				if(span.ContainsIndex(poslast.Pos.Index-1)){
					if(span is StringSpanViewImpl){
						StringSpanViewImpl str=(StringSpanViewImpl)span;
						int x=str.Pos.Index;
						foreach(CharViewImpl ch in str.Model.Text){
							if(poslast.Pos.Index-1==x){
								newCaret=new CaretImpl(ch.Bounds.Location);
								poscur=Util_Caret.CaretToPos(newCaret,ucRichCanvas1.DocView);
								break;
							}
							x++;
						}
						if(null!=poscur){
							break;
						}
					}else{
						// A non-string span is a single position, so the caret moves to its
						// top-left only when the span starts at the target index.
						if(poslast.Pos.Index-1==span.Pos.Index){
							newCaret=new CaretImpl(span.Bounds.Location);
							poscur=Util_Caret.CaretToPos(newCaret,ucRichCanvas1.DocView);
							break;
						}
					}
				}else{
					//キャレットがこのSpanの範囲に含まれない
				}
			}
			if(null!=poscur){
				// The position is read again from the moved caret, and that result sets the
				// highlight start and is passed to Actions_Caret.OnCursorkeyPressed.
				ucRichCanvas1.DocView.Caret.SetLocation(new Point(newCaret.X,newCaret.Y));
				CaretPos poscur2=Util_Caret.CaretToPos(ucRichCanvas1.DocView.Caret,ucRichCanvas1.DocView);
				ucRichCanvas1.Highlight.SetStart(poscur2.Span,poscur2.Ch,poscur2.Pos);
				Actions_Caret.OnCursorkeyPressed(poscur2.Pos.Row,poscur2.Pos.Column,poscur2.IsRightest,ucRichCanvas1.DocView.Caret,ucRichCanvas1.DocView);
				if(ucRichCanvas1.Highlight.IsExists()){
					Util_Document.ClearHighlight(ucRichCanvas1);
					// Both flags are only ever set to true here, so the caller must initialise
					// them: isRefreshCoordinate is set when a highlight was cleared, and isRefresh
					// whenever the caret moved.
					isRefreshCoordinate=true;
				}
				isRefresh=true;
			}
		}
	}
	public static CaretPos CaretToPos(CaretImpl caret1, DocumentViewImpl docView){
		CaretPos result=new CaretPos();
		result.Hits=Char2Enum.None;
		result.Span=null;
		// Defaults are no hit, a blank character, row 0, and column and index -1, unless a
		// containing span or the end fallback below sets them.
		result.Ch=new CharViewImpl(' ',false);
		int row=0;
		int column=-1;
		int index=-1;
		result.IsRightest=false;
		bool isCharHit=false;
		foreach(Span span in docView.Model.SpanList){
			if(span.Bounds.Contains(caret1.X,caret1.Y)){
				row=span.Pos.Row;
				if(span is StringSpanViewImpl){
					StringSpanViewImpl str=(StringSpanViewImpl)span;
					// Character widths are summed from the span's left edge until the caret falls
					// inside one. E.g. span X 10, caret X 25, widths 8 and 8: wid is 15, the
					// second character covers 8 to 15, so index2 is 1. A zero-width character can
					// never be hit.
					int wid=caret1.X-span.Bounds.X;
					int wid2=0;
					int index2=0;
					column=span.Pos.Column;
					foreach(CharViewImpl ch in str.Model.Text){
						Size size=ch.GetSize(str.Model.Font);
						if(0<size.Width && wid<wid2+size.Width){
							result.Hits=Char2Enum.Char;
							result.Span=span;
							result.Ch=ch;
							column=span.Pos.Column+index2;
							index=span.Pos.Index+index2;
							isCharHit=true;
							break;
						}
						wid2+=size.Width;
						index2++;
					}
					// The scan stops at the first character hit. A picture hit does not stop it,
					// so a later span whose bounds also contain the point can replace the result.
					if(isCharHit){
						break;
					}
				}else if(span is PictSpanViewImpl){
					PictSpanViewImpl p=(PictSpanViewImpl)span;
					result.Hits=Char2Enum.Pict;
					result.Span=span;
					column=p.Pos.Column;
					index=p.Pos.Index;
				}else if(span is CtrlwardSpanImpl){
					//無視
				}else{
					column=-1;
					index=-1;
				}
				result.IsRightest=caret1.IsRightest;
			}else{
				//クリックした位置がこのSpanの範囲に含まれない
			}
		}
		// If no character or picture is under the point, the position falls back to just after the
		// last string span: a last span at column 3 with 4 characters gives column 7. Ch is then
		// that span's first character.
		if(result.Hits==Char2Enum.None){
			StringSpanViewImpl last=null;
			foreach(Span span in docView.Model.SpanList){
				if(span is StringSpanViewImpl){
					last=(StringSpanViewImpl)span;
				}
			}
			if(null!=last){
				row=last.Pos.Row;
				if(0<last.Model.Text.Count){
					CharViewImpl fst=last.Model.Text[0];
					if(null!=fst){
						column=last.Pos.Column+last.Model.Text.Count;
						index=last.Pos.Index+last.Model.Text.Count;
						result.Span=last;
						result.Ch=fst;
					}else{
						//none
					}
				}
			}
		}
		result.Pos=new Char2Position(column,row,index);
		return result;
	}
	public static void AddressToCaret(int row, int column, bool isRightest, CaretImpl result_caret1, DocumentViewImpl docB){
		isRightest=false;
		int i=0;
		bool isExists=false;
		// A negative row is clamped to 0, and a row past the end becomes the last row. With an
		// empty span list the caret is left unchanged.
		if(row<0){
			row=0;
		}
		int lastRow=0;
		for(;i<docB.Model.SpanList.Count;i++){
			Span span=docB.Model.SpanList[i];
			if(lastRow<span.Pos.Row){
				lastRow=span.Pos.Row;
			}
			if(span.Pos.Row==row){
				isExists=true;
				break;
			}
		}
		if(!isExists){
			//行が存在しないなら、最終行
			row=lastRow;
			// The search starts again from the first span, to find where the last row begins.
			for(i=0;i<docB.Model.SpanList.Count;i++){
				Span span=docB.Model.SpanList[i];
				if(span.Pos.Row==row){
					isExists=true;
					break;
				}
			}
		}
		if(!isExists){
			return;
		}
		if(column<0){
			column=0;
		}
		if(isExists){
			CharViewImpl lastCh=null;
			PictSpanViewImpl lastPic=null;
			bool isExists2=false;
			// i still points at the row's first span, so this loop walks only that row and stops
			// at the first span of another row. This relies on the spans of a row being adjacent
			// in the list.
			for(;i<docB.Model.SpanList.Count;i++){
				{
					Span span=docB.Model.SpanList[i];
					if(span.Pos.Row==row){
						{
							if(span is StringSpanViewImpl){
								StringSpanViewImpl spanView=(StringSpanViewImpl)span;
								// A string span holds the column when the column is below its
								// start column plus its length; otherwise its last character is
								// remembered as the fallback.
								if(column<spanView.Pos.Column+spanView.Model.Text.Count){
									int index=spanView.Pos.Column;
									foreach(CharViewImpl ch in spanView.Model.Text){
											if(index==column){
											result_caret1.X=ch.Bounds.X;
											result_caret1.Y=ch.Bounds.Y;
											isExists2=true;
											break;
										}
										lastCh=ch;
										lastPic=null;
										index++;
									}
									if(isExists2){
										break;
									}
								}else{
									if(0<spanView.Model.Text.Count){
										lastCh=spanView.Model.Text[spanView.Model.Text.Count-1];
										lastPic=null;
									}
								}
							}else if(span is PictSpanViewImpl){
								PictSpanViewImpl spanView=(PictSpanViewImpl)span;
								// A picture occupies exactly its start column.
								if(column==spanView.Pos.Column){
									result_caret1.X=spanView.Bounds.X;
									result_caret1.Y=spanView.Bounds.Y;
									isExists2=true;
									break;
								}
								lastCh=null;
								lastPic=spanView;
							}else if(span is CtrlwardSpanImpl){
								//無視
							}
						}
					}else{
						break;
					}
				}
			}
			if(isExists2){
			}else{
				// Past the end of the row, the caret goes to the left edge of the row's last
				// character or picture, not after it; a row with neither leaves the caret where it
				// was. E.g. column 20 on a row of 5 characters puts the caret on the fifth
				// character.
				isExists=false;
				//末尾から対応する列番号がなかったら、末尾なりの位置
				if(null!=lastCh){
					result_caret1.X=lastCh.Bounds.X;
					result_caret1.Y=lastCh.Bounds.Y;
				}else if(null!=lastPic){
					result_caret1.X=lastPic.Bounds.X;
					result_caret1.Y=lastPic.Bounds.Y;
				}else{
					//なし
				}
			}
			return;
		}
		return;
	}
	/// <summary>
	/// Puts the caret at the top-left of ch1's bounds; a null ch1 leaves the caret unchanged.
	/// </summary>
	public static void ChToCaret(CharViewImpl ch1, CaretImpl result_caret1){
		if(null!=ch1){
			result_caret1.X=ch1.Bounds.X;
			result_caret1.Y=ch1.Bounds.Y;
		}
	}
}}
