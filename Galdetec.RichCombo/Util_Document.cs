/*
 * Static helpers for the canvas highlight, the range a user selects and drags.
 * RefreshCoordinateHighlight moves the range end to the character or picture under the mouse.
 * FlagUpHighlight copies the range onto per-character and per-picture flags. RemoveHighlight works
 * from those flags, while GetHighlight works from the range indexes. DropHighlight splits the span
 * under the caret, inserts the highlighted content between the pieces, and deletes what is still
 * flagged. IndexToSpan maps a document index to a span, and Util_Escape turns a character into RTF
 * hex escapes of its Shift_JIS bytes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using Galdetec.Layout;

namespace Galdetec.RichCombo
{
	#region Clazz
	/// <summary>
	/// ドキュメント関係のユーティリティ集。
	/// </summary>
	public abstract class Util_Document
	{
		#region ==================メソッド(static)(Highlight)


		/// <summary>
		/// マウスの位置にある文字または画像まで、ハイライトの終点を移します。
		/// </summary>
		public static void RefreshCoordinateHighlight(Point mouseLocation, UcRichCanvas ucRichCanvas)
		{
			// Hit-tests the mouse point, moved into document coordinates, as if it were a caret.
			// Only Char and Pict hits move the caret and the highlight end; a miss leaves both
			// unchanged.
			CaretPos cp = Util_Caret.CaretToPos(new CaretImpl(ucRichCanvas.ToDocument(mouseLocation)), ucRichCanvas.DocView);

			// A character hit puts the caret at that character's top-left, and a picture hit at
			// the picture span's top-left. The highlight end keeps a character only for text.
			switch (cp.Hits)
			{
				case Char2Enum.Char:
					ucRichCanvas.DocView.Caret.SetLocation(cp.Ch.Bounds.Location);
					ucRichCanvas.Highlight.SetEnd(cp.Span, cp.Ch, cp.Pos);
					break;
				case Char2Enum.Pict:
					ucRichCanvas.DocView.Caret.SetLocation(cp.Span.Bounds.Location);
					ucRichCanvas.Highlight.SetEnd(cp.Span, null, cp.Pos);
					break;
			}

			// Flags are refreshed only after a hit, since a miss changes nothing.
			if (Char2Enum.None != cp.Hits)
			{
				Util_Document.FlagUpHighlight(ucRichCanvas);
			}
		}


		/// <summary>
		/// ハイライトされている文字。
		/// ドロップ・ハイライトを作る。
		/// ドロップ・ハイライトされたスパンは、現在のスパンから削除する。
		/// </summary>
		public static void DropHighlight(ref bool isRefreshCoordinate, ref bool isRefresh, UcRichCanvas ucRichCanvas)
		{


			//-------------------------------------------------------------------
			// ドロップすると、その位置にハイライトが出現する。

			CaretPos cp = Util_Caret.CaretToPos(ucRichCanvas.DocView.Caret, ucRichCanvas.DocView);
			// Nothing is dropped unless the caret is over a character or picture, but the dragging
			// state is cleared in either case.
			if (Char2Enum.None != cp.Hits)
			{
				// The highlighted content is collected before the document changes: new spans for
				// text, and the existing objects for pictures.
				List<Span> highlightSpans = Util_Document.GetHighlight(ucRichCanvas, ucRichCanvas.DocView);

				//---------------------------------------------------------------
				// 分割
				List<Span> splitted;
				if (cp.Span is StringSpanViewImpl)
				{
					// The split point is the caret's document index minus the span's start index.
					// A span "abcdef" starting at 10, with the caret at 13, splits into "abc" and
					// "def".
					StringSpanViewImpl sp=(StringSpanViewImpl)cp.Span;
					// カーソルのインデックスはプロバイダーが持っていると信じる
					splitted = Util_Document.SplitStringSpan(sp, cp.Pos.Index - cp.Span.Pos.Index);
				}
				else
				{
					Console.WriteLine("Util_Document.DropHighlight:　スプリットしません。　文字列以外の場合。");
					// A picture is never split and goes on as a single piece.
					splitted = new List<Span>();
					splitted.Add(cp.Span);
				}



				List<Span> spans = new List<Span>();

				// There are fewer than two pieces when the split point is at a span's start or
				// end, or the target is a picture; the dropped spans then go before that piece.
				// With two pieces the order is first piece, dropped spans, second piece.
				if (splitted.Count < 2)
				{
					System.Console.WriteLine("Util_Document.DropHighlight:　スプリットは発生しませんでした。splitted.Count[" + splitted.Count + "]");
					//---------------------------------------------------------------
					// ドロップする文字
					if (0 == highlightSpans.Count)
					{
						// Placeholder text stands in for the dropped content when nothing is
						// highlighted.
						StringSpanViewImpl sp = new StringSpanViewImpl();
						sp.Model.SetText("＜挿入したいＡ２＞");

						spans.Add(sp);

					}
					else
					{
						//------------------------------------------------------------
						// ドロップするスパン
						spans.AddRange(highlightSpans);
					}

					// 挿入文字
					if (0 < splitted.Count)
					{
						// A highlighted picture dropped on itself is already among the dropped
						// spans, and is not inserted a second time.
						if (!highlightSpans.Contains(splitted[0]))
						{
							spans.Add(splitted[0]);
						}
					}
					else
					{
						StringSpanViewImpl sp = new StringSpanViewImpl();
						sp.Model.SetText("＜挿入したいＢ２＞");

						spans.Add(sp);
					}
				}
				else
				{
					//---------------------------------------------------------------
					// 挿入文字
					if (0 < splitted.Count)
					{
						spans.Add(splitted[0]);
					}
					else
					{
						StringSpanViewImpl sp = new StringSpanViewImpl();
						sp.Model.SetText("＜挿入したいＡ＞");

						spans.Add(sp);
					}



					//---------------------------------------------------------------
					// ドロップする文字
					if (0 == highlightSpans.Count)
					{
						StringSpanViewImpl sp = new StringSpanViewImpl();
						sp.Model.SetText("＜挿入したいＢ＞");

						spans.Add(sp);

					}
					else
					{
						//------------------------------------------------------------
						// ドロップするスパン
						spans.AddRange(highlightSpans);
					}




					// 挿入文字
					spans.Add(splitted[1]);
				}



				// 挿入実行
				if (0 < spans.Count)
				{
					Console.WriteLine("Util_Document.DropHighlight:　スパンを挿入します。");
					// The assembled pieces go in at the caret's document index.
					ucRichCanvas.DocView.InsertToSpan(cp.Pos.Index, spans);
				}

				Console.WriteLine("Util_Document.DropHighlight:　指定スパンの削除を試みます。　this.Document.SpanList.Count=[" + ucRichCanvas.DocView.Model.SpanList.Count+"]");
				// カーソルを含むスパンと、ドロップ・ハイライトから１つ除く。
				if(ucRichCanvas.DocView.Model.SpanList.Remove(cp.Span))
				{}
				Console.WriteLine("Util_Document.DropHighlight:　削除後。　this.Document.SpanList.Count=[" + ucRichCanvas.DocView.Model.SpanList.Count + "]");


				Console.WriteLine("Util_Document.DropHighlight:　ハイライト・スパンの削除を試みます。　this.Document.SpanList.Count=[" + ucRichCanvas.DocView.Model.SpanList.Count + "]");
				// Characters and pictures still flagged as highlighted are deleted from the whole
				// document, and the range is cleared.
				Util_Document.RemoveHighlight(ucRichCanvas, ucRichCanvas.DocView);
				Console.WriteLine("Util_Document.DropHighlight:　ハイライト削除後。　this.Document.SpanList.Count=[" + ucRichCanvas.DocView.Model.SpanList.Count + "]");



				isRefreshCoordinate = true;
				isRefresh = true;
			}
			//-----------------------------------------------------------------


			ucRichCanvas.SetDraggingHighlight(false);
		}


		/// <summary>
		/// ハイライトから派生する属性を、各文字に反映させます。
		/// 
		/// 特に、描画に使うメソッドはコンストラクター内では呼び出せないので、
		/// 寸法が決まった後で実行できるよう別メソッドにしています。
		/// </summary>
		public static void FlagUpHighlight(UcRichCanvas ucRichCanvas1)
		{
			// Both ends must be set; otherwise every flag is left as it was.
			if (null != ucRichCanvas1.Highlight.StartSpan && null != ucRichCanvas1.Highlight.EndSpan)
			{
				foreach (Span s in ucRichCanvas1.DocView.Model.SpanList)
				{
					if (s is StringSpanViewImpl)
					{
						StringSpanViewImpl sp = (StringSpanViewImpl)s;

						// A character's document index is its span's start plus its offset. In a
						// span starting at 20, the third character is index 22.
						int pos = sp.Pos.Index;
						int i = 0;
						foreach (CharViewImpl c in sp.Model.Text)
						{
							if (ucRichCanvas1.Highlight.ContainsIndex(pos + i, ucRichCanvas1.DocView))
							{
								c.SetHighlighted(true);
							}
							else
							{
								c.SetHighlighted(false);
							}

							i++;
						}
					}
					else if (s is PictSpanViewImpl)
					{
						PictSpanViewImpl sp = (PictSpanViewImpl)s;

						// A picture span takes a single index, its own start.
						if (ucRichCanvas1.Highlight.ContainsIndex(sp.Pos.Index, ucRichCanvas1.DocView))
						{
							sp.SetHighlighted(true);
						}
						else
						{
							sp.SetHighlighted(false);
						}
					}
					else
					{
						// その他のスパンは無視
					}
				}
			}
		}

		/// <summary>
		/// ハイライトをクリアーします。
		/// </summary>
		public static void ClearHighlight(UcRichCanvas ucRichCanvas1)
		{
			// Unlike FlagUpHighlight, this resets every flag whether or not a range was set.
			ucRichCanvas1.Highlight.Clear();

			foreach (Span s in ucRichCanvas1.DocView.Model.SpanList)
			{
				if (s is StringSpanViewImpl)
				{
					StringSpanViewImpl sp = (StringSpanViewImpl)s;

					foreach (CharViewImpl c in sp.Model.Text)
					{
						c.SetHighlighted(false);
					}
				}
				else if (s is PictSpanViewImpl)
				{
					PictSpanViewImpl sp = (PictSpanViewImpl)s;

					sp.SetHighlighted(false);
				}
				else
				{
					// その他のスパンは無視
				}
			}
		}

		/// <summary>
		/// ハイライトされている文字と画像スパンを、ドキュメントから削除します。
		/// </summary>
		public static void RemoveHighlight(UcRichCanvas ucRichCanvas1, DocumentViewImpl doc)
		{
			// Deletion follows the IsHighlighted flags, not the range indexes; start and end are
			// read only for the log.
			if (null != ucRichCanvas1.Highlight.StartPos && null != ucRichCanvas1.Highlight.EndPos)
			{
				int start = ucRichCanvas1.Highlight.StartPos.Index;
				int end = ucRichCanvas1.Highlight.EndPos.Index;

				Console.WriteLine("Util_Document#GetHighlight:１　start=["+start+"]　end=["+end+"]　doc.SpanList.Count=["+doc.Model.SpanList.Count+"]");



				List<Span> removeTargets = new List<Span>();

				foreach(Span s2 in doc.Model.SpanList)
				{
					if (s2 is StringSpanViewImpl)
					{
						StringSpanViewImpl s = (StringSpanViewImpl)s2;


						//----------------------------------------------------
						// ハイライトされていない文字だけ生き残らせます。
						List<CharViewImpl> chars = new List<CharViewImpl>();

						foreach (CharViewImpl c in s.Model.Text)
						{
							if (!c.IsHighlighted)
							{
								chars.Add(c);
							}
						}

						// A string span stays in the list even when all of its characters are
						// removed.
						s.Model.SetText2(chars);
					}
					else if (s2 is PictSpanViewImpl)
					{
						PictSpanViewImpl s = (PictSpanViewImpl)s2;


						//----------------------------------------------------
						// ハイライトされていない画像スパンは無視します。
						if (s.IsHighlighted)
						{
							Console.WriteLine("Util_Document#GetHighlight:　ハイライト画像を削除対象にします。");

							removeTargets.Add(s);
						}
						else
						{
							Console.WriteLine("Util_Document#GetHighlight:　ハイライトされていない画像は無視。");
						}
					}
					else
					{
						// その他のスパンは無視
						Console.WriteLine("Util_Document#GetHighlight:　その他は無視。");
					}
				}



				// Pictures are removed after the loop, so the list is not changed while it is
				// being enumerated.
				foreach (Span r in removeTargets)
				{
					doc.Model.SpanList.Remove(r);
				}

				// The highlighted content is gone, so is the range.
				ucRichCanvas1.Highlight.Clear();
			}
			else
			{
				Console.WriteLine("Util_Document#GetHighlight:　ヌル　ucRichCanvas1.Highlight.StartPos=["+ucRichCanvas1.Highlight.StartPos+"]　ucRichCanvas1.Highlight.EndPos=["+ucRichCanvas1.Highlight.EndPos+"]");
			}
		}


		/// <summary>
		/// ハイライトされている文字数。
		/// 
		/// 単独でなく所属のスパンごと利用。
		/// 
		/// ハイライトさせていないスパンの文字も含むことがある。
		/// 
		/// 画像スパンにハイライトを付ける場合、
		/// Util_RichText もこのメソッドから呼びだしてハイライトを文字とみなす。
		/// </summary>
		public static List<Span> GetHighlight(UcRichCanvas ucRichCanvas1, DocumentViewImpl doc)
		{
			List<Span> result = new List<Span>();

			// Unlike RemoveHighlight, selection here is by index, inclusive at both ends. If end
			// is before start, nothing is collected.
			if (null != ucRichCanvas1.Highlight.StartPos && null != ucRichCanvas1.Highlight.EndPos)
			{
				int start = ucRichCanvas1.Highlight.StartPos.Index;
				int end = ucRichCanvas1.Highlight.EndPos.Index;


				foreach (Span s2 in doc.Model.SpanList)
				{
					if (s2 is StringSpanViewImpl)
					{
						StringSpanViewImpl s = (StringSpanViewImpl)s2;


						//----------------------------------------------------
						// コピーを作っていきます
						StringBuilder sb = new StringBuilder();

						int index2 = s2.Pos.Index;
						foreach (CharViewImpl c in s.Model.Text)
						{
							// With start 5, end 7 and a span "abcde" starting at 4, the indexes
							// run 4 to 8 and "bcd" is copied.
							if (start <= index2 && index2 <= end)
							{
								// Newline characters are copied as a plain '\n'.
								if (c.Model.IsNewline)
								{
									sb.Append('\n');
								}
								else
								{
									sb.Append(c.Model.Value);
								}
							}

							index2++;
						}


						string str = sb.ToString();
						if (0 < str.Length)
						{
							// Each span with a selected character yields a new span with the same
							// style; spans with none contribute nothing.
							StringSpanViewImpl sp = new StringSpanViewImpl();
							sp.ImportStyleFrom(s);
							sp.Model.SetText(str);
							result.Add(sp);
						}
					}
					else if (s2 is PictSpanViewImpl)
					{
						// Pictures are returned as the same objects, not copies.
						PictSpanViewImpl s = (PictSpanViewImpl)s2;

						//----------------------------------------------------
						// 画像スパンか、またはその画像の幅の範囲内が始点から終点の間にあるか
						if (start <= s2.Pos.Index && s2.Pos.Index <= end)
						{
							// 画像には独自に SetHighlighted メソッドを読んで
							// 参照元で flag_up_highlight を読んでくだされば画像も明るくなるように実装した
							result.Add(s);
						}
					}
					else
					{
						// その他のスパンは無視
					}
				}
			}
			else
			{
				Console.WriteLine("Util_Document#GetHighlight:　ヌル　ucRichCanvas1.Highlight.StartPos=[" + ucRichCanvas1.Highlight.StartPos + "]　ucRichCanvas1.Highlight.EndPos=[" + ucRichCanvas1.Highlight.EndPos + "]");
			}

			return result;
		}

		#endregion





		#region ==================メソッド(static)
		/// <summary>
		/// スパンを分割する
		/// </summary>
		/// <param name="indexInSpan">0オリジン。</param>
		public static List<Span> SplitStringSpan(StringSpanViewImpl spliteeSpan, int indexInSpan)
		{
			// Characters before indexInSpan go to the first piece and the rest to the second.
			// Empty pieces are dropped, so the result has two spans, one (split at either end) or
			// none (empty span).
			List<Span> result = new List<Span>();

			List<CharViewImpl> before = new List<CharViewImpl>();
			List<CharViewImpl> after = new List<CharViewImpl>();

			int i = 0;
			foreach(CharViewImpl c in spliteeSpan.Model.Text)
			{
				if (i < indexInSpan)
				{
					before.Add(c);
				}
				else
				{
					after.Add(c);
				}

				i++;
			}

			StringSpanViewImpl spBefore = new StringSpanViewImpl();
			spBefore.ImportStyleFrom(spliteeSpan);
			spBefore.Model.SetText2(before);

			StringSpanViewImpl spAfter = new StringSpanViewImpl();
			spAfter.ImportStyleFrom(spliteeSpan);
			spAfter.Model.SetText2(after);

			if (0 < spBefore.Length)
			{
				result.Add(spBefore);
			}

			if (0 < spAfter.Length)
			{
				result.Add(spAfter);
			}

			return result;
		}
		#endregion

		#region ==================メソッド(static)(共用)

		/// <summary>
		/// 指定インデックスを指す、文字またはスパンを探す
		/// </summary>
		public static void IndexToSpan(int expectedIndex, out Span hitSpan, out Char2Enum hits, DocumentViewImpl doc)
		{
			//--------------------------------------------------------
			// 戻り値の初期化
			hits = Char2Enum.None;
			// The scan does not stop at the first match, so every span is visited. A control-word
			// span at the index is given as hitSpan, with hits left at None.
			hitSpan = null;

			// Each text character takes one index, and every other span takes exactly one. Spans
			// "ab", a picture and "cd" are numbered 0 and 1, then 2, then 3 and 4, so index 2
			// reports a Pict hit.
			int i = 0;
			foreach (Span s in doc.Model.SpanList)
			{
				if (s is StringSpanViewImpl)
				{
					StringSpanViewImpl sp = (StringSpanViewImpl)s;

					foreach (CharViewImpl c in sp.Model.Text)
					{
						if (expectedIndex == i)
						{
							hits = Char2Enum.Char;
							hitSpan = sp;
						}


						i++;
					}
				}
				else if (s is PictSpanViewImpl)
				{
					PictSpanViewImpl pict = (PictSpanViewImpl)s;

					if (expectedIndex == i)
					{
						hits = Char2Enum.Pict;
						hitSpan = pict;
					}

					i++;
				}
				else if (s is CtrlwardSpanImpl)
				{
					CtrlwardSpanImpl ctrl = (CtrlwardSpanImpl)s;
				
					if (expectedIndex == i)
					{
						hitSpan = ctrl;
					}

					i++;					
				}
				else
				{
					// Unknown span kinds are logged and still advance the index, so later
					// numbering stays in step.
					System.Console.WriteLine("Util_Document#InsertToSpan:　エラー。index=[" + i + "]");

					i++;
				}
			}
		}


		
		#endregion
	}


	/// <summary>
	/// Writes a character as RTF hex escapes of its Shift_JIS bytes.
	/// </summary>
	public class Util_Escape
	{
		public static bool SjisEscapeCh(Char src, out string result)
		{
			bool isOk = false;

			// まず、UTF-8 形式の byte に変換する
			char[] chars = new Char[] { src };
			// Encoding to UTF-8 and then converting yields the character's Shift_JIS bytes, one or
			// more.
			byte[] utf8 = Encoding.UTF8.GetBytes(chars);

			// 得られた UTF-8 形式の byte[] を Shift_JIS に変換する
			byte[] sjis = Encoding.Convert(Encoding.UTF8,
				Encoding.GetEncoding("Shift_JIS"),
				utf8);

			StringBuilder sb = new StringBuilder();

			// 得られた Shift_JIS 形式の byte を一つずつ 16 進数に変換してみる
			foreach (byte s in sjis)
			{
				// Hex is lowercase and unpadded: 0x8a gives \'8a, but 0x09 gives \'9.
				string s2 = Convert.ToString(s, 16);

				sb.Append("\\\'");
				sb.Append(s2);
			}

			result = sb.ToString();

			// The result is always reported as successful.
			isOk = true;

			return isOk;
		}
	}
	#endregion
}
