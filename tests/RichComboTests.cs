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
            combo.Rtf2Txt.Text = rtf;
            combo.RtfToCanvasBtn.PerformClick();
        }

        List<StringSpanViewImpl> Strings { get { return canvas.DocView.Model.SpanList.OfType<StringSpanViewImpl>().ToList(); } }

        string Text { get { return string.Concat(Strings.Select(s => s.ToString())); } }

        /// <summary>The client point in the middle of the character at the document index.</summary>
        Point At(int index)
        {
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
            Load(Sample);
            Assert.Equal("abcbolditalusredhlbig\nあい\tx\n", Text.Replace("\r", ""));
            Assert.True(Strings.First(s => s.ToString() == "bold").Model.Font.Bold);
            Assert.True(Strings.First(s => s.ToString() == "ital").Model.Font.Italic);
            Assert.Equal(Color.FromArgb(255, 0, 0), Strings.First(s => s.ToString() == "red").Model.ForeColor);
            Assert.Equal(Color.FromArgb(0, 0, 255), Strings.First(s => s.ToString() == "hl").Model.BackColor);
            Assert.Contains("\\'82\\'a0", combo.TokenizerTxt.Text);
            Assert.Contains("フォントテーブル", combo.SemanticTxt.Text);
            Assert.True(Strings.First(s => s.ToString() == "bold").Bounds.X > Strings.First(s => s.ToString() == "abc").Bounds.X);
        }
    }
}
