/*
 * Drives the RichCombo demo form through its RTF box, its buttons and its canvas, checking that
 * RTF is tokenized, parsed, laid out, edited with mouse and keys, and written back. Each test gets
 * a new form from the constructor, and Dispose closes it afterwards. The helpers turn document
 * indexes into client points and call the canvas's protected event methods by reflection, so no
 * real input is needed. Text joins the string spans of the canvas model, and the tests compare it
 * with the expected document text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Galdetec.RichCombo;
using Xunit;

namespace Galdetec.Tests
{
    public class RichComboTests : IDisposable
    {
        /// <summary>RTF as a Windows RichEdit control writes it: CRLF line ends, Shift_JIS escapes.</summary>
        public const string Sample =
            "{\\rtf1\\ansi\\ansicpg932\\deff0\\deflang1033\\deflangfe1041{\\fonttbl{\\f0\\fnil\\fcharset128 \\'82\\'6c\\'82\\'72 \\'82\\'6f\\'83\\'53\\'83\\'56\\'83\\'62\\'83\\'4e;}{\\f1\\fnil\\fcharset128 MS UI Gothic;}}\r\n" +
            "{\\colortbl ;\\red255\\green0\\blue0;\\red0\\green0\\blue255;}\r\n" +
            "\\viewkind4\\uc1\\pard\\lang1041\\f0\\fs18 abc\\b bold\\b0\\i ital\\i0\\ul u\\ulnone\\strike s\\strike0\\cf1 red\\cf0\\highlight2 hl\\highlight0\\f1\\fs24 big\\par\r\n" +
            "\\'82\\'a0\\'82\\'a2\\tab x\\par\r\n}\r\n";

        readonly Galdetec.Layout.Form1 form;
        readonly UcRichCombo combo;
        readonly UcRichCanvas canvas;

        public RichComboTests()
        {
            form = TestSupport.Show(new Galdetec.Layout.Form1());
            combo = (UcRichCombo)form.Controls[0];
            canvas = combo.UcRichCanvas1;
        }

        public void Dispose()
        {
            form.Dispose();
        }

        void Load(string rtf)
        {
            // Sets the source text and then clicks the RTF-to-canvas button, as a user would; this
            // also fills the tokenizer and semantic boxes that R2 reads.
            combo.Rtf2Txt.Text = rtf;
            combo.RtfToCanvasBtn.PerformClick();
        }

        /// <summary>
        /// Only string spans are listed, so a picture span is left out of Text even though it takes
        /// a document position, as R9 shows.
        /// </summary>
        List<StringSpanViewImpl> Strings { get { return canvas.DocView.Model.SpanList.OfType<StringSpanViewImpl>().ToList(); } }

        string Text { get { return string.Concat(Strings.Select(s => s.ToString())); } }

        /// <summary>The client point in the middle of the character at the document index.</summary>
        Point At(int index)
        {
            // Finds the span that holds the index, then the character at the index minus the
            // span's start; for example index 4 lies in bold, which starts at 3, giving its second
            // character. The middle of that character's bounds is shifted by the view's origin to
            // give a client point.
            StringSpanViewImpl span = Strings.First(s => s.ContainsIndex(index));
            Rectangle b = span.Model.Text[index - span.Pos.Index].Bounds;
            return new Point(b.X + b.Width / 2 - canvas.Scrollpane.ViewBounds.X, b.Y + b.Height / 2 - canvas.Scrollpane.ViewBounds.Y);
        }

        void Mouse(string method, MouseButtons b, Point p) { TestSupport.Raise(canvas, method, TestSupport.Mouse(b, p.X, p.Y)); }
        void Click(Point p) { Mouse("OnMouseDown", MouseButtons.Left, p); Mouse("OnMouseUp", MouseButtons.Left, p); }
        void Drag(Point from, Point to)
        {
            Mouse("OnMouseDown", MouseButtons.Left, from);
            Mouse("OnMouseMove", MouseButtons.Left, to);
            Mouse("OnMouseUp", MouseButtons.Left, to);
        }
        void Key(Keys key)
        {
            PreviewKeyDownEventArgs e = new PreviewKeyDownEventArgs(key);
            TestSupport.Raise(canvas, "OnPreviewKeyDown", e);
            TestSupport.Raise(canvas, "OnKeyDown", new KeyEventArgs(key));
        }

        [Fact]
        public void R1_StartShowsTheComboWithItsBoxesAndButtons()
        {
            Assert.Same(combo, form.Controls[0]);
            foreach (Control c in new Control[] { combo.Rtf2Txt, combo.RichTextBox1, canvas, combo.TokenizerTxt, combo.SemanticTxt, combo.RtfToCanvasBtn, combo.CanvasToRtfBtn })
            {
                Assert.True(c.Visible && c.Width > 50 && c.Height > 20, c.Name);
            }
        }

        [Fact]
        public void R2_RtfCodeIsTokenizedParsedAndLaidOutOnTheCanvas()
        {
            Load(Sample.Replace("\r\n", "\n"));          // as typed into the box under Mono
            // Carriage returns are removed before comparing, so the check holds whichever row end
            // the model keeps; each \par becomes a newline and \tab a tab.
            Assert.Equal("abcbolditalusredhlbig\nあい\tx\n", Text.Replace("\r", ""));
            Assert.True(Strings.First(s => s.ToString() == "bold").Model.Font.Bold);
            Assert.True(Strings.First(s => s.ToString() == "ital").Model.Font.Italic);
            Assert.Equal(Color.FromArgb(255, 0, 0), Strings.First(s => s.ToString() == "red").Model.ForeColor);
            Assert.Equal(Color.FromArgb(0, 0, 255), Strings.First(s => s.ToString() == "hl").Model.BackColor);
            Assert.Contains("\\'82\\'a0", combo.TokenizerTxt.Text);
            Assert.Contains("フォントテーブル", combo.SemanticTxt.Text);
            Assert.True(Strings.First(s => s.ToString() == "bold").Bounds.X > Strings.First(s => s.ToString() == "abc").Bounds.X);

            // the family of \f0 lasts past a style switch, and a last row with no \par has a size
            Load("{\\rtf1\\ansi\\ansicpg932\\deff0{\\fonttbl{\\f0\\fnil\\fcharset0 DejaVu Serif;}}\r\n\\viewkind4\\uc1\\pard\\f0\\fs24 abc\\b bold}\r\n");
            Assert.All(Strings, s => Assert.Equal("DejaVu Serif", s.Model.Font.Name));
            Assert.Equal(Strings.Last().Bounds.Right, canvas.DocView.AppearDataSize.Width);
            Assert.True(canvas.DocView.AppearDataSize.Height >= Strings.Last().Bounds.Bottom);
        }

        [Fact]
        public void R2_TokenizerFailureIsShownNotThrown()
        {
            string shown = null;
            // The bad control word should make the tokenizer fail and show a message window, which
            // would block Load; a timer ticking every 50 ms collects the text of each other open
            // form and closes it, so Load can return and shown holds the message.
            Timer closer = new Timer { Interval = 50 };
            closer.Tick += (o, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                {
                    shown = string.Concat(f.Controls.Cast<Control>().Select(c => c.Text)) + f.Text;
                    f.Close();
                }
            };
            closer.Start();
            Load("{\\rtf1\\ansi}\r\n\\zz");
            closer.Stop();
            Assert.Contains("字句解析", shown);
        }

        [Fact]
        public void R3_CanvasIsWrittenBackAsRtf()
        {
            Load(Sample);
            // The CRLF Sample is written back, and the checks look for bold with its font switch,
            // the color and highlight indexes, and the escaped bytes copied unchanged; the
            // RichTextBox receives the new RTF too.
            combo.CanvasToRtfBtn.PerformClick();
            string rtf = combo.Rtf2Txt.Text;
            Assert.StartsWith("{\\rtf1\\ansi\\ansicpg932", rtf);
            Assert.Contains("\\b\\f0", rtf);
            Assert.Contains("\\cf1", rtf);
            Assert.Contains("\\highlight2", rtf);
            Assert.Contains("\\'82\\'a0\\'82\\'a2", rtf);
            Assert.Contains("新フォントテーブル", combo.SemanticTxt.Text);
            Assert.Contains("bold", combo.RichTextBox1.Text);
        }

        [Fact]
        public void R4_ClickPlacesCaretDragHighlightsHoverFrames()
        {
            Load(Sample);
            // A click at index 4, the second character of bold, puts the caret at that character's
            // top-left corner, which is Text[1] of the bold span.
            Click(At(4));
            Point caret = At(4);
            Assert.Equal(Strings.First(x => x.ContainsIndex(4)).Model.Text[1].Bounds.Location, new Point(canvas.DocView.Caret.X, canvas.DocView.Caret.Y));
            Drag(At(3), At(6));
            // Dragging from index 3 to index 6 highlights both ends, so exactly bold is selected,
            // and indexes 0 to 11 are checked so that its neighbours stay clear.
            Assert.Equal(new[] { 3, 4, 5, 6 }, Enumerable.Range(0, 12).Where(i => HighlightedAt(i)).ToArray());
            Mouse("OnMouseMove", MouseButtons.None, At(8));
            Assert.True(Strings.First(x => x.ToString() == "ital").IsMouseOvered);
            Assert.False(Strings.First(x => x.ToString() == "bold").IsMouseOvered);
        }

        bool HighlightedAt(int index)
        {
            StringSpanViewImpl span = Strings.First(s => s.ContainsIndex(index));
            return span.Model.Text[index - span.Pos.Index].IsHighlighted;
        }

        [Fact]
        public void R5_DraggedHighlightMovesToTheDropPoint()
        {
            Load(Sample);
            Drag(At(3), At(6));                       // "bold"
            Drag(At(4), At(1));                       // press on the highlight, drop before "b" of "abc"
            // Moving bold to index 1 puts it between a and bc, giving a, bold, bc, ital in that
            // order.
            Assert.StartsWith("aboldbcital", Text);
        }

        [Fact]
        public void R6_ArrowsMoveCaretBackspaceDeleteEnterEdit()
        {
            Load(Sample);
            canvas.Focus();
            Click(At(1));
            Key(Keys.Right);
            Assert.Equal(2, CaretIndex());
            Key(Keys.Left);
            Key(Keys.Left);
            Assert.Equal(0, CaretIndex());
            Key(Keys.Back);                           // nothing before the caret: nothing removed
            Assert.StartsWith("abcbold", Text);
            // The caret holds coordinates, so its row is read back through CaretToPos: Down
            // reaches the second row and Up returns to the first.
            Key(Keys.Down);
            Assert.Equal(1, Util_Caret.CaretToPos(canvas.DocView.Caret, canvas.DocView).Pos.Row);
            Key(Keys.Up);
            Assert.Equal(0, Util_Caret.CaretToPos(canvas.DocView.Caret, canvas.DocView).Pos.Row);

            Click(At(2));                             // a click also selects the character under the caret
            Key(Keys.Back);                           // removes the selected "c"
            Key(Keys.Back);                           // then the "b" before the caret
            Assert.StartsWith("abold", Text);
            // The caret sits after a in abold, so two Deletes remove b and o, leaving ald.
            Key(Keys.Delete);
            Key(Keys.Delete);
            Assert.StartsWith("ald", Text);
            Click(At(1));
            Key(Keys.Return);
            Assert.StartsWith("a\nld", Text.Replace("\r", ""));
        }

        int CaretIndex()
        {
            return Util_Caret.CaretToPos(canvas.DocView.Caret, canvas.DocView).Pos.Index;
        }

        [Fact]
        public void R7_SpaceOpensTheBoxAndEnterWritesItsSpan()
        {
            Load(Sample);
            canvas.Focus();
            Click(At(4));
            Key(Keys.Right);
            // Click at 4 and Right leave the caret at index 5 inside bold; Space then opens an
            // edit box that holds the whole span's text, not one character.
            Key(Keys.Space);
            TextBox box = canvas.TextBox;
            Assert.Equal("bold", box.Text);
            box.Text = "BOLD!";
            // Return in the box writes its text in place of the span and closes the box, so
            // canvas.TextBox becomes null.
            TestSupport.Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Return));
            Assert.Null(canvas.TextBox);
            Assert.StartsWith("abcBOLD!ital", Text);
        }

        [Fact]
        public void R8_SliderDragScrollsAndClicksHitTheScrolledText()
        {
            // Forty rows at fs48, that is 24 points since RTF sizes are half-points, make the
            // document taller than the view so that the scrollbar can move.
            Load("{\\rtf1\\ansi\\ansicpg932\\deff0{\\fonttbl{\\f0\\fnil\\fcharset128 MS UI Gothic;}}\r\n\\viewkind4\\uc1\\pard\\f0\\fs48 "
                + string.Concat(Enumerable.Range(0, 40).Select(i => "line" + i + " " + new string('x', 40) + "\\par\r\n")) + "}\r\n");
            Click(At(0));
            var bar = canvas.Scrollpane.VScrollbar;
            Point slider = new Point(bar.SliderboxBounds.X + 4, bar.SliderboxBounds.Y + 4);
            Mouse("OnMouseDown", MouseButtons.Left, slider);
            Mouse("OnMouseMove", MouseButtons.Left, new Point(slider.X, slider.Y + 100));
            Mouse("OnMouseUp", MouseButtons.Left, new Point(slider.X, slider.Y + 100));
            Assert.True(canvas.Scrollpane.ViewBounds.Y > 0);
            Assert.True(Strings.SelectMany(s => s.Model.Text).Count(c => c.IsHighlighted) <= 1);   // the slider drag selects nothing
            int index = Text.IndexOf("line20");
            Click(At(index));
            Assert.Equal(index, CaretIndex());
        }

        /// <summary>A 32 by 32 red square as a Windows metafile.</summary>
        public const string Pict = "{\\pict\\wmetafile8\\picw847\\pich847\\picwgoal480\\pichgoal480 \r\n"
            + "010009000003280000000100070000000000050000000b0200000000050000000c022000200007000000fc020000ff0000000000040000002d010000070000001b042000200000000000030000000000\r\n}";

        [Fact]
        public void R9_PictureIsDrawnHighlightedAndMovedAsOnePosition()
        {
            // The picture goes right after abc, so it takes index 3 and de starts at 4: a picture
            // counts as one position.
            Load(Sample.Replace("abc", "abc" + Pict + "de"));
            PictSpanViewImpl pict = canvas.DocView.Model.SpanList.OfType<PictSpanViewImpl>().Single();
            Assert.NotNull(pict.ModelRtf.Metafile);
            // A goal size of 480 twips is a third of an inch, which is 32 pixels at 96 dpi.
            Assert.Equal(new Size(32, 32), pict.Bounds.Size);
            Assert.Equal(3, pict.Pos.Index);
            Assert.Equal(4, Strings.First(s => s.ToString() == "de").Pos.Index);
            canvas.Refresh();
            Point p = new Point(pict.Bounds.X + 16, pict.Bounds.Y + 16);
            Drag(p, p);
            Assert.True(pict.IsHighlighted);
            Drag(p, p);                               // dropped on itself: still one picture
            pict = canvas.DocView.Model.SpanList.OfType<PictSpanViewImpl>().Single();
            Drag(p, p);
            Assert.True(pict.IsHighlighted);
            // Dragging the highlighted picture onto index 1 moves it there, before the b of abc.
            Drag(p, At(1));
            Assert.Equal(1, canvas.DocView.Model.SpanList.OfType<PictSpanViewImpl>().Single().Pos.Index);
        }
    }
}
