/*
 * Holds the display-side state of a rich text document shown in an input control: a span model, a
 * caret, and the pixel size of the laid-out content. InsertToSpan splices a list of spans into the
 * model's span list at the span found for a character index. RefreshCoordinate walks the whole
 * span list once and gives each span its column, row, running index and rectangle, building up row
 * heights and the widest row into AppearDataSize. Positions and bounds change only in
 * RefreshCoordinate, so they match the list only as it stood when that method last ran.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Galdetec.RichCombo
{
  /*==========================================================================*/
  /// <summary>
  /// 入力部品上での描写描写対象文章(ドキュメント) のペイン用データ。
  /// </summary>
  public class DocumentViewImpl
  {
    /*------------------------------------------------------------ フィールド */

    private DocumentImpl model_;

    /// <summary>
    /// Set in this class only by Clear, which empties it, and by RefreshCoordinate.
    /// </summary>
    private Size appearDataSize_;

    private CaretImpl caret_;

    /*--------------------------------------------------------- コンストラクタ */

    /*======================================================================*/
    /// <summary>データ作成</summary>
    public DocumentViewImpl()
    {
      // Reuses Clear, so a new instance starts with the same empty model, fresh caret and zero
      // size that Clear gives.
      this.Clear();
      return;
    }

    /*-------------------------------------------------------------- メソッド */

    /*======================================================================*/
    /// <summary>クリア処理。</summary>
    public void Clear()
    {
      // Clear replaces the model and caret with new objects rather than emptying them, so outside
      // references to the old ones keep their old contents.
      AppearDataSize = default(Size);
      Caret = new CaretImpl();
      Model = new DocumentImpl();
      return;
    }

    /*======================================================================*/
    /// <summary>モデル文書のスパン列挙音に文章を挿入する。</summary>
    public void InsertToSpan(int expectedIndex, List<Span> spanList)
    {
      Console.WriteLine(GetType().Name + "#InsertToSpan:　スパンの挿入　spanList.Count=[" + spanList.Count + "]");
      Span span;
      Char2Enum hits;
      // When the index maps to no span (hits is None), nothing is inserted and spanList is
      // ignored.
      Util_Document.IndexToSpan(expectedIndex, out span, out hits, this);
      if (hits != Char2Enum.None)
      {
        // Inserted spans go before the found span, and n++ keeps their given order; for example,
        // with the found span at 3, inserting A and B puts A at 3 and B at 4, and the found span
        // moves to 5.
        int n = Model.SpanList.IndexOf(span);
        foreach (Span spOfInsert in spanList)
        {
          if (spOfInsert is StringSpanViewImpl) { // 文章
            StringSpanViewImpl spanOfInserting = (StringSpanViewImpl)spOfInsert;
            Console.WriteLine(GetType().Name + "#InsertToSpan:　挿入する文章=["+ spanOfInserting.ToString() + "]");
            Model.SpanList.Insert(n, spanOfInserting);
          }
          else if (spOfInsert is PictSpanViewImpl) {// 画像( 挿入するには新しいインスタンスが必要らしい。このままだと、同じインスタンスが存在して表示位置が狂いやすい。)
            Console.WriteLine(GetType().Name + "#InsertToSpan:　挿入する画像はインスタンスを作り直して追加。");
            PictSpanViewImpl spanOfInserting = (PictSpanViewImpl)spOfInsert;
            // Picture spans are cloned and unhighlighted so the model never holds the caller's
            // picture instance; string spans and other spans are inserted as the same objects.
            PictSpanViewImpl clone = spanOfInserting.Clone();
            clone.SetHighlighted(false);
            Model.SpanList.Insert(n, clone);
          }
          else { // 不明
            Console.WriteLine(GetType().Name + "#InsertToSpan:　挿入するその他のもの。");
            Model.SpanList.Insert(n, spOfInsert);
          }
          n++;
        }
      }
    }

    /*======================================================================*/
    /// <summary>モデルの座標変換</summary>
    public void RefreshCoordinate()
    {
      int x = 0;
      int y = 0;
      int positionMaxX  = 1; // Paintが原因でゼロ除算とかを避けるために、1で初期化しています。
      int rowHeight = 1; // Paintが原因でゼロ除算とかを避けるために、1で初期化しています。

      // c is the column within the current row, r the row, and n a running index over the whole
      // document.
      int c = 0;
      int r = 0;
      int n = 0;

      // Collects the spans on the current row, whose final height is known only when a newline
      // span closes the row.
      List<Span> spanOfAppendingUnsettled = new List<Span>();

      foreach (Span span in Model.SpanList)
      {
        spanOfAppendingUnsettled.Add(span);
        if (span is StringSpanViewImpl) {
          StringSpanViewImpl spanOfString = (StringSpanViewImpl)span;
          Font font = spanOfString.Model.Font;
          spanOfString.Pos.Column = c;
          spanOfString.Pos.Row = r;
          spanOfString.Pos.Index = n;
          bool hasNewline = false;
          // A string span counts as a newline only when its first character is a newline; then
          // only that character is measured and placed, and the span ends the row.
          if (0< spanOfString.Model.Text.Count && spanOfString.Model.Text[0].Model.IsNewline ) { hasNewline = true; }
          if (hasNewline) {
            // こっから下はフォントの高さが決まるのがほとんど終わり間際でないとわからなくなっちゃうので作り直してやる必要あり。
            Size szchar = TextRenderer.MeasureText(spanOfString.Model.Text[0].ToString(), font);
            if (rowHeight < szchar.Height) { rowHeight = szchar.Height; }
            spanOfString.Model.Text[0].Bounds = new Rectangle(x, y, szchar.Width, rowHeight);
            spanOfString.SetBounds(new Point(x, y), szchar.Width, rowHeight);
            foreach (Span span2 in spanOfAppendingUnsettled)
            {// 今まで保存行にあった objs の矩形は、ここで調整する。
              span2.SetHeight(rowHeight);
            }
            spanOfAppendingUnsettled.Clear();
            // Example: a row holding characters 14 and 20 px high ends with rowHeight 20, so every
            // span on it gets height 20, and the next row starts 20 px lower with rowHeight reset
            // to 1.
            y = y + rowHeight + 0;
            c = 0;
            n = n + 1;
            r = r + 1;
            // The widest row is recorded only when a newline closes it; the last, unclosed row is
            // covered by Math.Max with x when AppearDataSize is set.
            if (positionMaxX < x + szchar.Width) { positionMaxX = x + szchar.Width; }
            x = 0;
            rowHeight = 1;
          }
          else {
            Size szchar;
            int sp_x = x;
            int sp_c = c;
            int sp_n = n;
            int width = 0;
            foreach (CharViewImpl ch in spanOfString.Model.Text)
            {
              szchar = ch.GetSize(font);
              if (rowHeight < szchar.Height) { rowHeight = szchar.Height; }
              width += szchar.Width;
              // Each character rectangle uses that character's own height, while the span uses the
              // tallest height on the row so far; a later taller character raises it through
              // SetHeight when the row closes.
              ch.Bounds = new Rectangle(x, y, szchar.Width, szchar.Height);
              c++;
              n++;
              x = x + szchar.Width;
            }
            spanOfString.PaintsBackBrush = new SolidBrush(spanOfString.Model.BackColor);
            spanOfString.Pos.Column = sp_c;
            spanOfString.Pos.Row = r;
            spanOfString.PaintsForeBrush = new SolidBrush(spanOfString.Model.ForeColor);
            spanOfString.SetBounds(new Point(sp_x, y), width, rowHeight);
          }
        }
        else if (span is PictSpanViewImpl) {
          PictSpanViewImpl spanOfPict = (PictSpanViewImpl)span;
          int pictWidth;
          if (null == spanOfPict.ModelRtf.Metafile)
          {// RTF情報=非対応レイアウト
            // A picture without a metafile gets a fixed width and does not raise the row height.
            pictWidth = 16; // 16 pixel....
            spanOfPict.SetBounds(new Point(x, y), pictWidth, rowHeight);
          }
          else
          {// RTF情報
            // Twips become pixels at 15 twips per pixel with integer division, so 480 twips gives
            // 32 px and 20 twips gives 1 px.
            pictWidth = spanOfPict.ModelRtf.Picwgoal / 15; // ツイップを、単純にピクセルに置き換える。
            int pictHeight = spanOfPict.ModelRtf.Pichgoal / 15; // ツイップを、単純にピクセルに置き換える。
            if (rowHeight < pictHeight) { rowHeight = pictHeight; }
            spanOfPict.SetBounds(new Point(x, y), pictWidth, rowHeight);
          }
          x += pictWidth;
          spanOfPict.Pos = new Char2Position(c, r, n);
          c++;
          n++;
        }
        else if (span is CtrlwardSpanImpl) {
          // Control spans take no width or column but still use up one index.
          n++;
        }
        else {
          // Other spans get a rectangle but advance neither x, column nor index.
          Console.WriteLine("スパン無視");
          var width = 16; // 16 pixel....
          span.SetBounds(new Point(x, y), width, rowHeight);
        }
      }

      // Height is y, which grows when a newline span closes a row, plus the height of a last row
      // that no newline closes. Width is the widest row, never below 1.
      if (0 < spanOfAppendingUnsettled.Count) { y += rowHeight; }
      // x still holds the width of the last row here.
      AppearDataSize = new Size(Math.Max(positionMaxX, x), y);
      return;
    }

    /*------------------------------------------------------ プロパティ群 */
   
    /*======================================================================*/
    /// <summary>モデル文章</summary>
    /// <retuen>モデル文章/return>
    public DocumentImpl Model
    {
      // Clear replaces this object, and InsertToSpan and RefreshCoordinate read its SpanList again
      // on each call.
      get { return model_; }
      set { model_ = value; }
    }

    /// <summary>表示する内容全体のサイズ。</summary>
    /// <retuen>表示する内容全体のサイズ。/return>
    public Size AppearDataSize
    {
      get { return appearDataSize_; }
      set { appearDataSize_ = value; }
    }
    
    /*======================================================================*/
    /// <summary>入力キャレット</summary>
    /// <retuen>入力キャレット/return>
    public CaretImpl Caret
    {
      get { return caret_; }
      set { caret_ = value; }
    }
    
    /*================================================================ 定数群 */
    
    /*======================================================================*/
    /// <summary>渡されたFont がなかったら仕方ないので、最後の手段として使うデフォルトのフォントです。</summary>
    public static Font DEFAULT_FONT
      = new Font("MS UI Gothic", 12, FontStyle.Regular);
  }
}
