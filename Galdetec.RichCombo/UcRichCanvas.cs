using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Galdetec.Lib;

using Console = System.Console;
using Graphics = System.Drawing.Graphics;

namespace Galdetec.RichCombo
{
    /// <summary>
    /// リッチテキストエディタ風のユーザーコントロール。
    /// </summary>
    public partial class UcRichCanvas : UserControl
    {
        /// <summary>
        /// デフォルトのコンストラクター。
        /// </summary>
        public UcRichCanvas()
        {
            // DocView is assigned through its property before anything else. Paint and every mouse
            // and key handler read DocView.Model.SpanList and DocView.Caret directly, so this
            // object must exist before the first event arrives.
            this.DocView = new DocumentViewImpl();

            this.scrollpane_ = new ScrollpaneImpl();

            // Highlight exposes only a getter, so its object comes from here. The mouse and key
            // handlers call SetStart, SetEnd, IsExists and Clear on this one shared instance.
            highlight_ = new HighlightImpl();

            // Runs last: the Resize handler it wires reads DocView and the scroll pane.
            InitializeComponent();
        }

        // ========
        /// <summary>
        /// 仮想スクロールパネルの情報を更新します。
        /// </summary>
        public void RefreshScrollpane()
        {
            // The client size is set first and then the slider box from the document's laid-out
            // size. Callers run DocView.RefreshCoordinate before this, so AppearDataSize already
            // reflects the new layout.
            this.Scrollpane.SetClientareaSize(this.Size);
            this.Scrollpane.SetSliderboxBy(this.DocView.AppearDataSize);
        }

        /// <summary>クライアント座標を、ドキュメント座標（スクロール分を足したもの）にします。</summary>
        public Point ToDocument(Point client)
        {
            // Adds the scroll offset to a client point; with ViewBounds at (0, 120), a click at
            // client (10, 5) becomes document (10, 125). Paint performs the reverse by subtracting
            // the same offset from each Bounds.
            return new Point(client.X + this.Scrollpane.ViewBounds.X, client.Y + this.Scrollpane.ViewBounds.Y);
        }

        // ========
        /// <summary>この UserControl をリサイズします。</summary>
        private void UcRichCanvas_Resize(object sender, System.EventArgs e)
        {
            // The scroll pane is kept in step with the new control size. This handler does not
            // call Refresh itself.
            this.RefreshScrollpane();
        }

        // ========
        /// <summary>この UserControl を描画します。</summary>
        private void UcRichCanvas_Paint(object sender, PaintEventArgs e)
        {
            // Painting runs in order over one Graphics: spans, then the caret, then the scroll
            // bars and focus frame, then the diagnostic block. Each later pass draws over the
            // earlier ones.
            Graphics g = e.Graphics;

            // --------
            // リッチテキストを描きます。
            foreach (Span span in this.DocView.Model.SpanList)
            {
                // The span's runtime type decides how it is drawn. String spans, picture spans and
                // control spans are tested in that order, and any other type is only logged.
                if (span is StringSpanViewImpl)
                {
                    // 文字列スパンを描画します。

                    StringSpanViewImpl strSpan = (StringSpanViewImpl)span;

                    // A string span whose first character is a newline counts as a clue line. It
                    // is drawn as an outlined box with a diagonal instead of as text.
                    bool isClueLine = false;

                    // The Count check guards the [0] index. An empty string span falls to the else
                    // branch, which paints its background and then has no characters to draw.
                    if (0 < strSpan.Model.Text.Count && strSpan.Model.Text[0].Model.IsNewline)
                    {
                        isClueLine = true;
                    }

                    if (isClueLine)
                    {
                        // 糸口の文字列は描かれません。
                        // 糸口の文字列には座標が指定されていますが、糸口がそれを無視するのです。

                        CharViewImpl charView = strSpan.Model.Text[0];

                        // Only the first character's box is drawn for a clue line. The highlight
                        // fill comes before the outline, so the silver frame stays visible on top
                        // of the blue.
                        if (charView.IsHighlighted)
                        {
                            g.FillRectangle(Brushes.Blue, charView.Bounds.X - Scrollpane.ViewBounds.X, charView.Bounds.Y - Scrollpane.ViewBounds.Y, charView.Bounds.Width, charView.Bounds.Height);
                        }

                        g.DrawRectangle(Pens.Silver, charView.Bounds.X - Scrollpane.ViewBounds.X, charView.Bounds.Y - Scrollpane.ViewBounds.Y, charView.Bounds.Width, charView.Bounds.Height);

                        // The diagonal runs from the box's top-right corner to its bottom-left
                        // corner. For Bounds (40, 20, 10, 16) with no scroll, it goes from (50,
                        // 20) to (40, 36).
                        g.DrawLine(Pens.Silver, new System.Drawing.Point(charView.Bounds.X + charView.Bounds.Width - Scrollpane.ViewBounds.X, charView.Bounds.Y - Scrollpane.ViewBounds.Y), new System.Drawing.Point(charView.Bounds.X - Scrollpane.ViewBounds.X, charView.Bounds.Y + charView.Bounds.Height - Scrollpane.ViewBounds.Y));
                    }
                    else
                    {
                        // 文章を描画しやすいように、背景を全て同色で塗りつぶします。
                        g.FillRectangle(strSpan.PaintsBackBrush, strSpan.Bounds.X - Scrollpane.ViewBounds.X, strSpan.Bounds.Y - Scrollpane.ViewBounds.Y, strSpan.Bounds.Width, strSpan.Bounds.Height);

                        // Each character is drawn inside its own Bounds, so the positions come
                        // entirely from the layout done by RefreshCoordinate. This loop measures
                        // nothing itself.
                        foreach (CharViewImpl charView in strSpan.Model.Text)
                        {
                            // A tab gets the same box-and-diagonal marker as a newline clue line
                            // rather than a glyph.
                            if ('\t' == charView.Model.Value)
                            {
                                // タブを描画します。

                                if (charView.IsHighlighted)
                                {
                                    g.FillRectangle(Brushes.Blue, charView.Bounds.X - Scrollpane.ViewBounds.X, charView.Bounds.Y - Scrollpane.ViewBounds.Y, charView.Bounds.Width, charView.Bounds.Height);
                                }
                                g.DrawRectangle(Pens.Silver, charView.Bounds.X - Scrollpane.ViewBounds.X, charView.Bounds.Y - Scrollpane.ViewBounds.Y, charView.Bounds.Width, charView.Bounds.Height);
                                g.DrawLine(Pens.Silver, new System.Drawing.Point(charView.Bounds.X + charView.Bounds.Width - Scrollpane.ViewBounds.X, charView.Bounds.Y - Scrollpane.ViewBounds.Y), new System.Drawing.Point(charView.Bounds.X - Scrollpane.ViewBounds.X, charView.Bounds.Y + charView.Bounds.Height - Scrollpane.ViewBounds.Y));
                            }
                            else
                            {
                                // 文字列を描画します。

                                if (charView.IsHighlighted)
                                {
                                    // The blue fill is painted before the glyph, so the text lands
                                    // on top of the highlight.
                                    g.FillRectangle(Brushes.Blue, charView.Bounds.X - Scrollpane.ViewBounds.X, charView.Bounds.Y - Scrollpane.ViewBounds.Y, charView.Bounds.Width, charView.Bounds.Height);
                                }
                                // The glyph is laid out in the character's own rectangle using the
                                // span's font and foreground brush. GDI+ clips text drawn with a
                                // layout rectangle to that rectangle.
                                g.DrawString(charView.ToString(), strSpan.Model.Font, strSpan.PaintsForeBrush, new Rectangle(charView.Bounds.X - Scrollpane.ViewBounds.X, charView.Bounds.Y - Scrollpane.ViewBounds.Y, charView.Bounds.Width, charView.Bounds.Height));
                                // Width - 1 and Height - 1 keep the one-pixel outline inside the
                                // box, because DrawRectangle covers one pixel more than the given
                                // width and height.
                                g.DrawRectangle(Pens.Silver, new Rectangle(charView.Bounds.X - Scrollpane.ViewBounds.X, charView.Bounds.Y - Scrollpane.ViewBounds.Y, charView.Bounds.Width - 1, charView.Bounds.Height - 1));
                            }
                        }
                    }

                    // The hover flag is set by MouseMove through SetMouseOvered. The green frame
                    // is drawn after the characters, so it sits above them.
                    if (strSpan.IsMouseOvered)
                    {
                        g.DrawRectangle(Pens.Green, new Rectangle(strSpan.Bounds.X - Scrollpane.ViewBounds.X, strSpan.Bounds.Y - Scrollpane.ViewBounds.Y, strSpan.Bounds.Width - 1, strSpan.Bounds.Height - 1));
                    }
                }
                else if (span is PictSpanViewImpl)
                {
                    // 画像スパンの描画

                    PictSpanViewImpl pictSpan = (PictSpanViewImpl)span;

                    // A picture span with no metafile draws no image, but it still keeps its
                    // Bounds, so the highlight fill and hover frame below still appear.
                    if (null != pictSpan.ModelRtf.Metafile)
                    {
                        g.DrawImage(pictSpan.ModelRtf.Metafile, pictSpan.Bounds.X - this.Scrollpane.ViewBounds.X, pictSpan.Bounds.Y - this.Scrollpane.ViewBounds.Y, pictSpan.Bounds.Width, pictSpan.Bounds.Height);
                    }

                    if (pictSpan.IsHighlighted)
                    {
                        // Brushes.Blue is opaque and is drawn after the image, so a highlighted
                        // picture is fully covered in blue.
                        g.FillRectangle(Brushes.Blue, pictSpan.Bounds.X - Scrollpane.ViewBounds.X, pictSpan.Bounds.Y - Scrollpane.ViewBounds.Y, pictSpan.Bounds.Width, pictSpan.Bounds.Height);
                    }

                    if (pictSpan.IsMouseOvered)
                    {
                        g.DrawRectangle(Pens.Green, pictSpan.Bounds.X - Scrollpane.ViewBounds.X, pictSpan.Bounds.Y - Scrollpane.ViewBounds.Y, pictSpan.Bounds.Width, pictSpan.Bounds.Height);
                    }
                }
                else if (span is CtrlwardSpanImpl)
                {
                    // 制御文字列は描かない。

                }
                else
                {
                    // Any other span type is only written to the console and leaves nothing on
                    // screen.
                    Console.WriteLine("スパン無視");
                }
            }

            // --------
            // カーソルを描きます。

            CaretPos caretPos_ = Util_Caret.CaretToPos(this.DocView.Caret, this.DocView);

            // 縦カーソル、横カーソルが、文字列の範囲からはみ出ないようにします。
            int charWidth, charHeight;

            // With no span under the caret, the caret marks fall back to a 1-by-1 size, so both
            // bars are still drawn as short strokes.
            if (null == caretPos_.Span)
            {
                charWidth = 1;
                charHeight = 1;
            }
            else
            {
                // A picture span has no character views, so the caret is sized to the whole span.
                if (caretPos_.Span is PictSpanViewImpl)
                {
                    charWidth = caretPos_.Span.Bounds.Width;
                    charHeight = caretPos_.Span.Bounds.Height;
                }
                else
                {
                    // This branch reads caretPos_.Ch, so it relies on CaretToPos returning a
                    // character whenever the span found is not a picture.
                    charWidth = caretPos_.Ch.Bounds.Width;
                    charHeight = caretPos_.Ch.Bounds.Height;
                }
            }

            // Document coordinates: the DrawLine calls below subtract the scroll offset.
            int caretPosX = this.DocView.Caret.X;
            int caretPosY = this.DocView.Caret.Y;

            // The caret is drawn as a vertical bar and a bottom bar, each a 2-pixel blue line with
            // a 1-pixel white line before it and a 1-pixel black line after it. (int)(penWidth /
            // 2) is 1, so for caret X = 100 with no scroll the white line is at 98, the blue at 99
            // and the black at 101.
            float penWidth = 2;
            g.DrawLine(new Pen(System.Drawing.Color.White, 1), caretPosX - (int)(penWidth / 2) - 1 - this.Scrollpane.ViewBounds.X, caretPosY - this.Scrollpane.ViewBounds.Y, caretPosX - (int)(penWidth / 2) - 1 - this.Scrollpane.ViewBounds.X, caretPosY + charHeight - this.Scrollpane.ViewBounds.Y);
            g.DrawLine(new Pen(System.Drawing.Color.Blue, penWidth), caretPosX - (int)(penWidth / 2) - this.Scrollpane.ViewBounds.X, caretPosY - this.Scrollpane.ViewBounds.Y, caretPosX - (int)(penWidth / 2) - this.Scrollpane.ViewBounds.X, caretPosY + charHeight - this.Scrollpane.ViewBounds.Y);
            g.DrawLine(new Pen(System.Drawing.Color.Black, 1), caretPosX + (int)(penWidth / 2) - this.Scrollpane.ViewBounds.X, caretPosY - this.Scrollpane.ViewBounds.Y, caretPosX + (int)(penWidth / 2) - this.Scrollpane.ViewBounds.X, caretPosY + charHeight - this.Scrollpane.ViewBounds.Y);
            // The bottom bar repeats the same three x offsets but runs charWidth pixels to the
            // right along y = caret Y + charHeight. All three of its lines share one y, so it
            // underlines the character or picture the caret is on.
            g.DrawLine(new Pen(System.Drawing.Color.White, 1), caretPosX - (int)(penWidth / 2) - 1 - this.Scrollpane.ViewBounds.X, caretPosY + charHeight - this.Scrollpane.ViewBounds.Y, caretPosX - (int)(penWidth / 2) - 1 + charWidth - this.Scrollpane.ViewBounds.X, caretPosY + charHeight - this.Scrollpane.ViewBounds.Y);
            g.DrawLine(new Pen(System.Drawing.Color.Blue, penWidth), caretPosX - (int)(penWidth / 2) - this.Scrollpane.ViewBounds.X, caretPosY + charHeight - this.Scrollpane.ViewBounds.Y, caretPosX - (int)(penWidth / 2) + charWidth - this.Scrollpane.ViewBounds.X, caretPosY + charHeight - this.Scrollpane.ViewBounds.Y);
            g.DrawLine(new Pen(System.Drawing.Color.Black, 1), caretPosX + (int)(penWidth / 2) - this.Scrollpane.ViewBounds.X, caretPosY + charHeight - this.Scrollpane.ViewBounds.Y, caretPosX + (int)(penWidth / 2) + charWidth - this.Scrollpane.ViewBounds.X, caretPosY + charHeight - this.Scrollpane.ViewBounds.Y);

            // --------
            // スクロールバーを描きます。

            this.Scrollpane.SetClientareaSize(ClientSize);
            // The client area and slider are recomputed on every paint. The scroll bars therefore
            // match the current layout even after handlers that re-lay out without calling
            // RefreshScrollpane.
            this.Scrollpane.SetSliderboxBy(this.DocView.AppearDataSize);
            // The scroll pane draws onto this control's Graphics after the content, so its bars
            // appear above the spans.
            this.Scrollpane.OnPaint(sender, e, this);

            // The focus frame is a 4-pixel blue pen at alpha 128, inset 2 pixels from the client
            // edges. It is drawn only while this control has focus.
            if (this.Focused)
            {
                g.DrawRectangle(new Pen(Color.FromArgb(128, 0, 0, 255), 4), 2, 2, this.ClientSize.Width - 4, this.ClientSize.Height - 4);
            }

            // --------
            // 開発調整用の数値の表示。

            CaretImpl upCaret;

            int upHeight = 1;
            CharViewImpl upChar;

            // The block below builds four neighbour carets (up, right, down and left) around the
            // real caret. They exist only for the on-screen readout and are not stored anywhere.
            CaretPos caretPos2 = Util_Caret.CaretToPos(DocView.Caret, DocView);
            CaretImpl probe = DocView.Caret.Clone();
            // OnDebugPainted moves the clone probe, not DocView.Caret, so probing the row above
            // leaves the real caret where it is.
            Actions_Caret.OnDebugPainted(caretPos2.Pos.Row - 1, 0, caretPos2.IsRightest, probe, DocView);
            // probed.Ch is read without a null check. This assumes that the probed position
            // always resolves to a character.
            CaretPos probed = Util_Caret.CaretToPos(probe, DocView);
            upChar = probed.Ch;
            // The up caret is offset by the height of the character found on the previous row, not
            // the current one. For a caret at y = 40 with a 16-pixel character above, upCaret.Y
            // becomes 24.
            upHeight = upChar.Bounds.Height;

            upCaret = DocView.Caret.Clone();
            upCaret.Y -= upHeight;

            caretPos2 = Util_Caret.CaretToPos(DocView.Caret, DocView);
            CaretImpl rightCaret = DocView.Caret.Clone();
            // The right and down offsets come from the character under the caret. A caret at x =
            // 100 on a 12-pixel-wide character gives rightCaret.X = 112.
            rightCaret.X += caretPos2.Ch.Bounds.Width;

            caretPos2 = Util_Caret.CaretToPos(DocView.Caret, DocView);
            CaretImpl downCaret = DocView.Caret.Clone();
            // For a caret at y = 40 on a 16-pixel-tall character, downCaret.Y becomes 56.
            downCaret.Y += caretPos2.Ch.Bounds.Height;

            int leftWidth = 1;
            caretPos2 = Util_Caret.CaretToPos(DocView.Caret, DocView);
            probe = DocView.Caret.Clone();
            // The clone is moved one column to the left so that the width of the previous
            // character can be measured. leftCaret is then shifted left by exactly that width.
            Actions_Caret.OnDebugPainted(caretPos2.Pos.Row, caretPos2.Pos.Column - 1, caretPos2.IsRightest, probe, DocView);
            probed = Util_Caret.CaretToPos(probe, DocView);
            CharViewImpl leftChar = probed.Ch;
            // For a caret at column 5, the probe sits at column 4; if that character is 8 pixels
            // wide, leftCaret.X ends up 8 pixels left of the caret.
            leftWidth = leftChar.Bounds.Width;

            CaretImpl leftCaret = DocView.Caret.Clone();
            leftCaret.X -= leftWidth;

            string[] labels = { "現：", "上：", "右：", "下：", "左：" };
            CaretImpl[] carets = { DocView.Caret, upCaret, rightCaret, downCaret, leftCaret };


            // The row height comes from measuring one full-width character in the default font.
            // The block is anchored so its last row ends at the bottom edge: five rows 12 pixels
            // high start at ClientSize.Height - 60.
            int charHeight2 = TextRenderer.MeasureText("鏡", DocumentViewImpl.DEFAULT_FONT).Height;
            caretPosX = 0;
            caretPosY = this.ClientSize.Height - labels.Length * charHeight2;


            // labels and carets are paired by index.
            for (int i = 0; i < labels.Length; i++)
            {
                CaretImpl caret = carets[i];
                string stringValue = labels[i];

                // Each field is drawn at the running x, and then x advances by the field's
                // measured width, so the fields sit side by side on one row.
                g.DrawString(stringValue, DocumentViewImpl.DEFAULT_FONT, Brushes.Blue, new System.Drawing.Point(caretPosX, caretPosY));
                caretPosX += TextRenderer.MeasureText(stringValue, DocumentViewImpl.DEFAULT_FONT).Width;

                stringValue = new StringBuilder().Append("x=").Append(caret.X).ToString();
                g.DrawString(stringValue, DocumentViewImpl.DEFAULT_FONT, Brushes.Blue, new System.Drawing.Point(caretPosX, caretPosY));
                caretPosX += TextRenderer.MeasureText(stringValue, DocumentViewImpl.DEFAULT_FONT).Width;

                stringValue = new StringBuilder().Append("memX=").Append(caret.MemoryX).ToString();
                g.DrawString(stringValue, DocumentViewImpl.DEFAULT_FONT, Brushes.Blue, new System.Drawing.Point(caretPosX, caretPosY));
                caretPosX += TextRenderer.MeasureText(stringValue, DocumentViewImpl.DEFAULT_FONT).Width;

                stringValue = new StringBuilder().Append("y=").Append(caret.Y).ToString();
                g.DrawString(stringValue, DocumentViewImpl.DEFAULT_FONT, Brushes.Blue, new System.Drawing.Point(caretPosX, caretPosY));
                caretPosX += TextRenderer.MeasureText(stringValue, DocumentViewImpl.DEFAULT_FONT).Width;

                stringValue = new StringBuilder().Append("Right=").Append(caret.IsRightest).ToString();
                g.DrawString(stringValue, DocumentViewImpl.DEFAULT_FONT, Brushes.Blue, new System.Drawing.Point(caretPosX, caretPosY));
                caretPosX += TextRenderer.MeasureText(stringValue, DocumentViewImpl.DEFAULT_FONT).Width;

                // Row, column and index are resolved for every listed caret, including the
                // synthetic neighbours. The readout therefore shows where CaretToPos places each
                // of those coordinates.
                CaretPos caretPos = Util_Caret.CaretToPos(caret, this.DocView);

                stringValue = new StringBuilder().Append("row=").Append(caretPos.Pos.Row).ToString();
                g.DrawString(stringValue, DocumentViewImpl.DEFAULT_FONT, Brushes.Blue, new System.Drawing.Point(caretPosX, caretPosY));
                caretPosX += TextRenderer.MeasureText(stringValue, DocumentViewImpl.DEFAULT_FONT).Width;

                stringValue = new StringBuilder().Append("col=").Append(caretPos.Pos.Column).ToString();
                g.DrawString(stringValue, DocumentViewImpl.DEFAULT_FONT, Brushes.Blue, new System.Drawing.Point(caretPosX, caretPosY));
                caretPosX += TextRenderer.MeasureText(stringValue, DocumentViewImpl.DEFAULT_FONT).Width;

                stringValue = new StringBuilder().Append("index=").Append(caretPos.Pos.Index).ToString();
                g.DrawString(stringValue, DocumentViewImpl.DEFAULT_FONT, Brushes.Blue, new System.Drawing.Point(caretPosX, caretPosY));
                caretPosX += TextRenderer.MeasureText(stringValue, DocumentViewImpl.DEFAULT_FONT).Width;

                // Ch is appended through its string form, and a newline character is then marked
                // separately just below.
                stringValue = new StringBuilder().Append("ch=").Append(caretPos.Ch).ToString();
                g.DrawString(stringValue, DocumentViewImpl.DEFAULT_FONT, Brushes.Blue, new System.Drawing.Point(caretPosX, caretPosY));
                caretPosX += TextRenderer.MeasureText(stringValue, DocumentViewImpl.DEFAULT_FONT).Width;

                // caretPos.Ch is dereferenced for every caret in the list, so each of the five
                // carets has to resolve to a character.
                if (caretPos.Ch.Model.IsNewline)
                {
                    stringValue = "＜改行＞";
                    g.DrawString(stringValue, DocumentViewImpl.DEFAULT_FONT, Brushes.Blue, new System.Drawing.Point(caretPosX, caretPosY));
                    caretPosX += TextRenderer.MeasureText(stringValue, DocumentViewImpl.DEFAULT_FONT).Width;
                }

                // Returns to the left edge and steps down one row for the next caret.
                caretPosX = 0;
                caretPosY += charHeight2;
            }
        }

        // ========
        /// <summary>この UserControl にマウスが移動します。</summary>
        private void UcRichCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            // Both flags are passed by ref to the scroll pane, which may set them. This handler
            // then adds its own reasons to repaint.
            bool modifiedScrollpaneInfo = false, isRefresh = false;

            this.Scrollpane.OnMouseMove(ref modifiedScrollpaneInfo, ref isRefresh, sender, e, this);
            // Hit tests use document coordinates because span Bounds are kept in document space.
            Point docLocation = ToDocument(e.Location);

            foreach (Span span in this.DocView.Model.SpanList)
            {
                if (span.Bounds.Contains(docLocation))
                {
                    // Hover is recomputed for every span on each move, so only spans under the
                    // pointer stay marked. This loop asks for a repaint only when at least one
                    // span contains the pointer.
                    span.SetMouseOvered(true);
                    isRefresh = true;
                }
                else
                {
                    span.SetMouseOvered(false);
                }
            }

            if (this.IsDraggingHighlight)
            {
                // While a highlight is being dragged, a probe caret at the pointer is resolved.
                // The real caret snaps to the top-left of the character or picture found there,
                // and over any other Hits value it stays where it is.
                CaretImpl caret = new CaretImpl(docLocation);

                CaretPos caretPos = Util_Caret.CaretToPos(caret, this.DocView);

                switch (caretPos.Hits)
                {
                    case Char2Enum.Char:
                        this.DocView.Caret.SetLocation(caretPos.Ch.Bounds.Location);
                        break;
                    case Char2Enum.Pict:
                        this.DocView.Caret.SetLocation(caretPos.Span.Bounds.Location);
                        break;
                }
                isRefresh = true;
            }
            else if (this.IsMouseDown)
            {
                // With the button held and no drag in progress, the highlight end follows the
                // pointer. This call receives the raw client location e.Location.
                Util_Document.RefreshCoordinateHighlight(e.Location, this);
                isRefresh = true;
            }

            if (modifiedScrollpaneInfo)
            {
                // When the scroll pane reports a change, the layout is refreshed before
                // RefreshScrollpane, so the slider reads the new AppearDataSize.
                this.DocView.RefreshCoordinate();
                RefreshScrollpane();
            }

            if (isRefresh)
            {
                // 描画。
                this.Refresh();
            }
        }

        // ========
        /// <summary>この UserControl にマウスが押されます。</summary>
        private void UcRichCanvas_MouseDown(object sender, MouseEventArgs e)
        {
            // 再描画する必要があるとき、真。
            bool isRefresh = false, modifiedRichtext = false;
            Boolean processed = false;
            Boolean clickedOnScrollbar;

            // Both scroll bars are offered the press, and each reports through clickedOnScrollbar
            // whether it took it. If either one did, the press counts as processed and no caret or
            // highlight work follows.
            this.Scrollpane.VScrollbar.OnMouseDown(ref modifiedRichtext, ref isRefresh, out clickedOnScrollbar, this.Scrollpane, sender, e, this);
            if (clickedOnScrollbar)
            {
                processed = true;
                System.Console.WriteLine(this.GetType().Name + "#UcRichCanvas_MouseDown:　垂直スクロールバーをマウスダウンしました。");
            }

            this.Scrollpane.HScrollbar.OnMouseDown(ref modifiedRichtext, ref isRefresh, out clickedOnScrollbar, this.Scrollpane, sender, e, this);
            if (clickedOnScrollbar)
            {
                processed = true;
                System.Console.WriteLine(this.GetType().Name + "#UcRichCanvas_MouseDown:　水平スクロールバーをマウスダウンしました。");
            }

            // Only a press off the scrollbars lets MouseMove extend the selection.
            this.IsMouseDown = !processed;

            if (!processed)
            {
                // The press point is converted to document space and resolved to a span and
                // character, in the same way as in MouseMove.
                CaretPos hit = Util_Caret.CaretToPos(new CaretImpl(ToDocument(e.Location)), this.DocView);

                // Any hit other than None marks the press as processed, so the existing highlight
                // is not cleared below. Only a press on empty space reaches Highlight.Clear.
                if (Char2Enum.None != hit.Hits)
                {
                    processed = true;

                    if (hit.Span is StringSpanViewImpl)
                    {
                        StringSpanViewImpl strSpan = (StringSpanViewImpl)hit.Span;

                        // A press on an already highlighted character starts a drag of that
                        // highlight instead of a new selection. hit.Ch is checked because a span
                        // can be hit without a character.
                        if (null != hit.Ch && hit.Ch.IsHighlighted)
                        {
                            this.SetDraggingHighlight(true);
                        }
                        else
                        {
                            // 通常の処理に戻る
                        }

                    }
                    else if (hit.Span is PictSpanViewImpl)
                    {
                        PictSpanViewImpl pictSpan = (PictSpanViewImpl)hit.Span;

                        if (pictSpan.IsHighlighted)
                        {
                            System.Console.WriteLine(this.GetType().Name + "#UcRichCanvas_MouseDown:　ハイライト表示されている画像を選びました。");
                            this.SetDraggingHighlight(true);
                        }
                        else
                        {
                            System.Console.WriteLine(this.GetType().Name + "#UcRichCanvas_MouseDown:　画像を選びました。");
                        }
                    }
                    else
                    {
                        // 対応しているスパンと一致しなかった。
                        System.Console.WriteLine(this.GetType().Name + "#UcRichCanvas_MouseDown:　何かを選びました。※エラー？");
                    }
                }

                // Without a drag, a press on a character or picture moves the caret to its
                // top-left and anchors a new highlight there. Any other result only takes focus
                // when the control lacks it.
                if (!this.IsDraggingHighlight)
                {
                    switch (hit.Hits)
                    {
                        case Char2Enum.Char:
                            this.DocView.Caret.SetLocation(hit.Ch.Bounds.Location);
                            this.Highlight.SetStart(hit.Span, hit.Ch, hit.Pos);
                            break;
                        case Char2Enum.Pict:
                            this.DocView.Caret.SetLocation(hit.Span.Bounds.Location);
                            this.Highlight.SetStart(hit.Span, null, hit.Pos);
                            break;
                        default:
                            if (!this.Focused)
                            {
                                this.Focus();
                                isRefresh = true;
                            }
                            break;
                    }
                }
            }

            if (!processed)
            {
                // This is reached only for a press on empty space off the scroll bars. The
                // highlight is cleared, and the document is re-laid out and repainted.
                Highlight.Clear();
                modifiedRichtext = true;
                isRefresh = true;
            }

            // Layout runs before the scroll pane update, in the same order as in MouseMove and
            // MouseUp.
            if (modifiedRichtext)
            {
                this.DocView.RefreshCoordinate();
                RefreshScrollpane();
            }
            if (isRefresh)
            {
                // 描画。
                this.Refresh();
            }
        }

        // ========
        /// <summary>この UserControl でキーが押されようとします、通常の keydown イベントの前に作用します。</summary>
        private void UcRichCanvas_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // 再描画する必要があるとき、真。
            bool isRefresh = false, modifiedRichtext = false;

            // Down scans the spans on the row below and keeps the last position whose left edge is
            // not past the caret's X. The first candidate is always taken. With caret X = 50 and
            // characters at X = 0, 12, 24, 36, 48 and 60, the scan stops at 60 and the caret moves
            // to 48.
            if (e.KeyCode == Keys.Down)
            {
                // 真下に現れるものを探し出し、暫定しておきます。
                CaretPos current = Util_Caret.CaretToPos(DocView.Caret, DocView);

                // 暫定
                CaretPos target = null;
                CaretImpl targetCaret = null;

                foreach (Span span in DocView.Model.SpanList)
                {
                    // The early exit below stops at the first span two or more rows down, so this
                    // scan relies on SpanList being ordered by row.
                    if (span.Pos.Row == current.Pos.Row + 1)
                    {
                        if (span is StringSpanViewImpl)
                        {
                            StringSpanViewImpl strSpan = (StringSpanViewImpl)span;

                            foreach (CharViewImpl charView in strSpan.Model.Text)
                            {
                                CaretImpl caret = new CaretImpl(charView.Bounds.Location);

                                CaretPos caretPos = Util_Caret.CaretToPos(caret, DocView);



                                // Inside a string span, break leaves only the character loop. The
                                // outer loop then moves on to the next span of the same row, which
                                // stops at its own first position that lies right of the caret.
                                if (null != target && this.DocView.Caret.X < charView.Bounds.X)
                                {
                                    break;
                                }

                                // 真下
                                targetCaret = caret;
                                target = caretPos;
                            }
                        }
                        else
                        {
                            CaretImpl caret = new CaretImpl(span.Bounds.Location);

                            CaretPos caretPos = Util_Caret.CaretToPos(caret, DocView);

                            // In this branch, break leaves the span loop itself, because the code
                            // is not inside a character loop.
                            if (null != target && this.DocView.Caret.X < span.Bounds.X)
                            {
                                break;
                            }

                            // 真下
                            targetCaret = caret;
                            target = caretPos;
                        }
                    }
                    // もういっこ下の行に移ったなら、検査を終了します。
                    else if (current.Pos.Row + 1 < span.Pos.Row)
                    {
                        break;
                    }
                }

                // 移動を行います。
                if (null != target)
                {
                    // The caret moves to the chosen top-left, then it is resolved again so the new
                    // highlight anchor and OnCursorkeyPressed see the updated row and column.
                    this.DocView.Caret.SetLocation(new System.Drawing.Point(targetCaret.X, targetCaret.Y));

                    current = Util_Caret.CaretToPos(this.DocView.Caret, this.DocView);
                    Highlight.SetStart(current.Span, current.Ch, current.Pos);

                    // The real caret is passed here, unlike the probe clones used in Paint.
                    Actions_Caret.OnCursorkeyPressed(current.Pos.Row, current.Pos.Column, current.IsRightest, this.DocView.Caret, this.DocView);

                    // ハイライトが存在するなら消去します。
                    if (Highlight.IsExists())
                    {
                        System.Console.WriteLine("#UcRichCanvas_PreviewKeyDown:　ハイライトが存在するなら消去します。");
                        Util_Document.ClearHighlight(this);
                        modifiedRichtext = true;
                    }

                    isRefresh = true;
                }

                // Setting IsInputKey makes the arrow key reach the control as input instead of
                // being handled as focus navigation.
                e.IsInputKey = true;
            }
            else if (e.KeyCode == Keys.Left)
            {
                // Left is delegated to a helper, and both flags come back by ref into the shared
                // layout and repaint steps at the end.
                Util_Caret.LeftKey(ref modifiedRichtext, ref isRefresh, this);

                e.IsInputKey = true;
            }
            else if (e.KeyCode == Keys.Right)
            {
                // 現在のカーソル位置の次の位置を調べます。
                CaretPos current = Util_Caret.CaretToPos(DocView.Caret, DocView);

                // 暫定
                CaretPos target = null;
                CaretImpl targetCaret = null;

                foreach (Span span in DocView.Model.SpanList)
                {
                    // Right targets the position at index + 1. Inside a string span, index walks
                    // from the span's start index to find the matching character.
                    if (span.ContainsIndex(current.Pos.Index + 1))
                    {
                        if (span is StringSpanViewImpl)
                        {
                            StringSpanViewImpl strSpan = (StringSpanViewImpl)span;
                            // index starts at the span's first document index and advances once
                            // per character, so it always holds charView's document index. For a
                            // span starting at 10 and a caret at index 12, the match is the fourth
                            // character, at index 13.
                            int index = strSpan.Pos.Index;

                            foreach (CharViewImpl charView in strSpan.Model.Text)
                            {
                                // まだ見ぬ場所を突き止めたら

                                if (current.Pos.Index + 1 == index)
                                {
                                    CaretImpl caret = new CaretImpl(charView.Bounds.Location);

                                    CaretPos caretPos = Util_Caret.CaretToPos(caret, DocView);

                                    // 右！
                                    targetCaret = caret;
                                    target = caretPos;
                                    break;
                                }
                                index++;
                            }

                            // The span scan stops as soon as a string span has supplied the
                            // target.
                            if (null != target)
                            {
                                break;
                            }
                        }
                        else
                        {
                            // まだ見ぬ場所を突き止めたら

                            if (current.Pos.Index + 1 == span.Pos.Index)
                            {
                                CaretImpl caret = new CaretImpl(span.Bounds.Location);

                                CaretPos caretPos = Util_Caret.CaretToPos(caret, DocView);

                                // 右！
                                targetCaret = caret;
                                target = caretPos;
                                break;
                            }
                        }
                    }
                }

                // 移動を行います。
                if (null != target)
                {
                    this.DocView.Caret.SetLocation(new System.Drawing.Point(targetCaret.X, targetCaret.Y));

                    current = Util_Caret.CaretToPos(this.DocView.Caret, this.DocView);
                    Highlight.SetStart(current.Span, current.Ch, current.Pos);

                    Actions_Caret.OnCursorkeyPressed(current.Pos.Row, current.Pos.Column, current.IsRightest, this.DocView.Caret, this.DocView);

                    // ハイライトが存在するなら消去します。
                    if (Highlight.IsExists())
                    {
                        Util_Document.ClearHighlight(this);
                        modifiedRichtext = true;
                    }

                    isRefresh = true;
                }

                e.IsInputKey = true;
            }
            else if (e.KeyCode == Keys.Up)
            {
                // 真上に現れるものを探し出し、暫定しておきます。
                CaretPos current = Util_Caret.CaretToPos(DocView.Caret, DocView);

                // 暫定
                CaretPos target = null;
                CaretImpl targetCaret = null;

                // Row 0 has no row above, so Up leaves the caret in place but still claims the key
                // as input.
                if (current.Pos.Row < 1)
                {
                }
                else
                {
                    foreach (Span span in DocView.Model.SpanList)
                    {
                        // The scan ends on reaching the caret's own row, which relies on all spans
                        // of the rows above coming earlier in SpanList.
                        if (span.Pos.Row == current.Pos.Row - 1)
                        {
                            if (span is StringSpanViewImpl)
                            {
                                StringSpanViewImpl strSpan = (StringSpanViewImpl)span;

                                foreach (CharViewImpl charView in strSpan.Model.Text)
                                {
                                    CaretImpl caret = new CaretImpl(charView.Bounds.Location);

                                    CaretPos caretPos = Util_Caret.CaretToPos(caret, DocView);

                                    if (null != target && this.DocView.Caret.X < charView.Bounds.X)
                                    {
                                        break;
                                    }

                                    // 真上
                                    targetCaret = caret;
                                    target = caretPos;
                                }
                            }
                            else
                            {
                                CaretImpl caret = new CaretImpl(span.Bounds.Location);

                                CaretPos caretPos = Util_Caret.CaretToPos(caret, DocView);

                                if (null != target && this.DocView.Caret.X < span.Bounds.X)
                                {
                                    break;
                                }

                                // 真上
                                targetCaret = caret;
                                target = caretPos;
                            }
                        }
                        // 現在の行に移ったなら、検査を終了します。
                        else if (current.Pos.Row == span.Pos.Row)
                        {
                            break;
                        }
                    }

                    // 移動を行います。
                    if (null != target)
                    {
                        this.DocView.Caret.SetLocation(new System.Drawing.Point(targetCaret.X, targetCaret.Y));

                        current = Util_Caret.CaretToPos(this.DocView.Caret, this.DocView);
                        Highlight.SetStart(current.Span, current.Ch, current.Pos);

                        Actions_Caret.OnCursorkeyPressed(current.Pos.Row, current.Pos.Column, current.IsRightest, this.DocView.Caret, this.DocView);

                        // ハイライトが存在するなら消去します。
                        if (Highlight.IsExists())
                        {
                            Util_Document.ClearHighlight(this);
                            modifiedRichtext = true;
                        }

                        isRefresh = true;
                    }
                }

                e.IsInputKey = true;
            }

            // The key handler re-lays out but does not call RefreshScrollpane. Paint sets the
            // client area and slider again on the repaint.
            if (modifiedRichtext)
            {
                this.DocView.RefreshCoordinate();
            }

            if (isRefresh)
            {
                // 描画。
                this.Refresh();
            }
        }

        // ========
        /// <summary>この UserControl のキーが押された。文字入力にはまだ作用しない。</summary>
        private void UcRichCanvas_KeyDown(object sender, KeyEventArgs e)
        {
            // 再描画する必要があるとき、真。
            bool isRefresh = false, modifiedRichtext = false;

            // Back with a highlight removes the highlighted content. Without one, the caret steps
            // left first and the character it then sits on is removed.
            if (e.KeyCode == Keys.Back)
            {
                if (this.Highlight.IsExists())
                {
                    Console.WriteLine(this.GetType().Name + "#UcRichCanvas_KeyDown:　ハイライトがあるときに[BS]キーを押しました。");
                    Util_Document.RemoveHighlight(this, DocView);

                    isRefresh = true;
                    modifiedRichtext = true;
                }
                else
                {
                    Console.WriteLine(this.GetType().Name + "#UcRichCanvas_KeyDown:　ハイライトが無いときに[BS]キーを押しました。");
                    Util_Caret.LeftKey(ref modifiedRichtext, ref isRefresh, this);

                    // LeftKey asks for a repaint only when the caret moved; at the document start
                    // there is nothing before the caret, and nothing is removed.
                    if (isRefresh)
                    {
                        // After the step left, a highlight with the same start and end at the
                        // caret is built and sent through FlagUpHighlight and RemoveHighlight, the
                        // same removal call used when a highlight exists.
                        CaretPos current = Util_Caret.CaretToPos(this.DocView.Caret, this.DocView);
                        this.Highlight.SetStart(current.Span, current.Ch, current.Pos);
                        this.Highlight.SetEnd(current.Span, current.Ch, current.Pos);

                        Util_Document.FlagUpHighlight(this);
                        Util_Document.RemoveHighlight(this, DocView);

                        modifiedRichtext = true;
                    }
                }
            }
            else if (e.KeyCode == Keys.Delete)
            {
                if (this.Highlight.IsExists())
                {
                    Console.WriteLine(this.GetType().Name + "#UcRichCanvas_KeyDown:　ハイライトがあるときにデリートキーを押しました。");
                    Util_Document.RemoveHighlight(this, DocView);

                    isRefresh = true;
                    modifiedRichtext = true;
                }
                else
                {
                    Console.WriteLine(this.GetType().Name + "#UcRichCanvas_KeyDown:　ハイライトが無いときにデリートキーを押しました。");
                    // Delete without a highlight builds the same one-position highlight at the
                    // caret but does not move first, so it targets the position the caret sits on.
                    CaretPos current = Util_Caret.CaretToPos(this.DocView.Caret, this.DocView);
                    this.Highlight.SetStart(current.Span, current.Ch, current.Pos);
                    this.Highlight.SetEnd(current.Span, current.Ch, current.Pos);

                    Util_Document.FlagUpHighlight(this);
                    Util_Document.RemoveHighlight(this, DocView);

                    isRefresh = true;
                    modifiedRichtext = true;
                }
            }
            else if (e.KeyCode == Keys.Return)
            {
                Console.WriteLine(this.GetType().Name + "#UcRichCanvas_KeyDown:　エンターキーを押しました。");

                Boolean processed = false;

                // 現在位置を調べる。
                CaretPos caret = Util_Caret.CaretToPos(this.DocView.Caret, this.DocView);

                // Return acts only when the caret is on a string span. On a picture or on empty
                // space it is logged and nothing changes.
                if (caret.Span is StringSpanViewImpl)
                {
                    Console.WriteLine(this.GetType().Name + "#UcRichCanvas_KeyDown:　文字列の途中で改行したい。");

                    StringSpanViewImpl strSpan = (StringSpanViewImpl)caret.Span;

                    // 切る
                    List<Span> splitted = Util_Document.SplitStringSpan(strSpan, caret.Pos.Index - caret.Span.Pos.Index);
                    Console.WriteLine(this.GetType().Name + "#UcRichCanvas_KeyDown:　splitted.Count=[" + splitted.Count + "]");

                    int insertAt;

                    // 切った結果が手に入りました
                    if (2 == splitted.Count)
                    {
                        Console.WriteLine(this.GetType().Name + "#UcRichCanvas_KeyDown:　splitted1=[" + ((StringSpanViewImpl)splitted[0]).ToDebug() + "]");
                        Console.WriteLine(this.GetType().Name + "#UcRichCanvas_KeyDown:　splitted2=[" + ((StringSpanViewImpl)splitted[1]).ToDebug() + "]");

                        // 切ったものの前に挿入する

                        insertAt = DocView.Model.SpanList.IndexOf(strSpan);
                        // The original span is replaced by the part before the caret, then a new
                        // span holding only a newline, then the part after. For a caret at index
                        // 13 in a span starting at 10, the split offset is 3.
                        DocView.Model.SpanList.RemoveAt(insertAt);
                        DocView.Model.SpanList.Insert(insertAt, splitted[0]);
                        insertAt++;

                        // 改行を挿入する

                        StringSpanViewImpl newStrSpan = new StringSpanViewImpl();
                        newStrSpan.Model.AddNewline();
                        // The newline span takes the split span's font, so it carries the same
                        // font as the text around it.
                        newStrSpan.Model.SetFont(strSpan.Model.Font);
                        DocView.Model.SpanList.Insert(insertAt, newStrSpan);
                        insertAt++;

                        // 切ったものを挿入する

                        DocView.Model.SpanList.Insert(insertAt, splitted[1]);
                        insertAt++;
                    }
                    else
                    {
                        // When the split does not give two parts, the newline span is inserted
                        // before the original span, which stays in the list unchanged right after
                        // it.
                        insertAt = DocView.Model.SpanList.IndexOf(strSpan);

                        StringSpanViewImpl newStrSpan = new StringSpanViewImpl();
                        newStrSpan.Model.AddNewline();
                        newStrSpan.Model.SetFont(strSpan.Model.Font);
                        DocView.Model.SpanList.Insert(insertAt, newStrSpan);
                        insertAt++;
                    }

                    processed = true;


                }
                else
                {
                    Console.WriteLine(this.GetType().Name + "#UcRichCanvas_KeyDown:　文字列ではなかった。");
                }

                if (processed)
                {
                    // Return re-lays out and updates the scroll pane here because the span list
                    // changed. This branch does not set modifiedRichtext, so the shared layout
                    // step below does not run again for it.
                    DocView.RefreshCoordinate();
                    this.RefreshScrollpane();

                    // 再描画する必要がある

                    isRefresh = true;
                }
            }
            else if (e.KeyCode == Keys.Space)
            {
                Console.WriteLine(this.GetType().Name + "#UcRichCanvas_KeyDown:　スペースキーを押しました。");
                // The input box opens at the caret's document coordinates. The isRefresh
                // ref lets it request the repaint.
                Actions_Canvas.OpenTextbox(ref isRefresh, new System.Drawing.Point(this.DocView.Caret.X, this.DocView.Caret.Y), this);
            }

            // Back and Delete set modifiedRichtext, so their edits are laid out here before the
            // repaint.
            if (modifiedRichtext)
            {
                DocView.RefreshCoordinate();
            }

            if (isRefresh)
            {
                // 描画。
                this.Refresh();
            }
        }

        // ========
        /// <summary>この UserControl からフォーカスが失われた。</summary>
        private void UcRichCanvas_Leave(object sender, System.EventArgs e)
        {
            // Paint draws the focus frame only while Focused is true, so this repaint redraws the
            // control after focus leaves.
            this.Refresh();
        }

        // ========
        /// <summary>この UserControl からマウスが離れました。</summary>
        private void UcRichCanvas_MouseUp(object sender, MouseEventArgs e)
        {
            // The button state is cleared first, so a MouseMove arriving during the work below
            // does not extend the selection. A press on a scrollbar sets no selection end.
            bool isSelecting = this.IsMouseDown;
            this.IsMouseDown = false;

            // 再描画する必要があるとき、真。
            bool isRefresh = false, modifiedRichtext = false;

            // A drop happens only when MouseDown found a press on a highlighted character or
            // picture. DropHighlight reports through its ref flags whether the document changed
            // and whether a repaint is needed.
            if (IsDraggingHighlight)
            {
                // ハイライトをドロップします
                Util_Document.DropHighlight(ref modifiedRichtext, ref isRefresh, this);
            }
            else if (isSelecting)
            {
                // A plain selection gets a final update of its end at the release point. This
                // branch sets neither flag, so no layout or repaint follows from it.
                Util_Document.RefreshCoordinateHighlight(e.Location, this);
            }

            if (modifiedRichtext)
            {
                // The layout runs before RefreshScrollpane, so the slider reflects the document as
                // it is after the drop.
                DocView.RefreshCoordinate();
                RefreshScrollpane();
            }
            if (isRefresh)
            {
                this.Refresh();
            }
        }
    }
}
