/*
 * Scrolls a view window across a larger data area and draws its two scrollbars over the content.
 * ScrollpaneImpl keeps the window (offset plus visible size), the client size and the data size.
 * Each of its setters stores one value and reruns Layout, which places the vertical bar on the
 * right edge and the horizontal bar along the bottom. ScrollbarImpl then recomputes its buttons,
 * track and slider box from those values. Mouse input runs the other way:
 * ScrollbarImpl.OnMouseDown starts a drag or pages, OnMouseMove drags, and both move the window
 * through SetView.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Galdetec.Lib
{
    /// <summary>
    /// 仮想スクロールパネル。データ座標の中で見えている窓（ViewBounds）と、内容の上に描く縦横のスクロールバー。
    /// </summary>
    public class ScrollpaneImpl
    {
        public ScrollpaneImpl()
        {
            this.VScrollbar = new ScrollbarImpl(true);
            this.HScrollbar = new ScrollbarImpl(false);
        }

        /// <summary>
        /// Offset and size are set separately: SetViewX and SetViewY write X and Y, and
        /// SetClientareaSize writes Width and Height.
        /// </summary>
        private Rectangle viewBounds_;
        /// <summary>見えている窓。X, Y はデータ座標のずれ、幅と高さはスクロールバーを除いたクライアント領域。</summary>
        public Rectangle ViewBounds
        {
            get { return viewBounds_; }
        }

        public ScrollbarImpl VScrollbar { get; private set; }
        public ScrollbarImpl HScrollbar { get; private set; }

        private Size clientareaSize_;
        private Size dataSize_;

        /// <summary>窓が動いたとき真。</summary>
        public bool SetViewX(int x)
        {
            // The change is measured before the assignment. The offset is stored as given, and
            // only the slider placement in ScrollbarImpl clamps it.
            bool moved = viewBounds_.X != x;
            viewBounds_.X = x;
            Layout();
            return moved;
        }

        /// <summary>窓が動いたとき真。</summary>
        public bool SetViewY(int y)
        {
            bool moved = viewBounds_.Y != y;
            viewBounds_.Y = y;
            Layout();
            return moved;
        }

        public void SetClientareaSize(Size size)
        {
            clientareaSize_ = size;
            // The visible width leaves out the vertical bar's strip, and the height leaves out the
            // horizontal bar's strip; both stop at 0 when the control is smaller than a bar.
            viewBounds_.Width = Math.Max(0, size.Width - VScrollbar.Bold);
            viewBounds_.Height = Math.Max(0, size.Height - HScrollbar.Bold);
            Layout();
        }

        /// <summary>データの大きさから、スライダーボックスの位置と長さを決めます。</summary>
        public void SetSliderboxBy(Size dataSize)
        {
            dataSize_ = dataSize;
            Layout();
        }

        private void Layout()
        {
            // Each bar is shortened by the other bar's thickness, so the bottom-right square stays
            // free. With a 400x300 client and Bold 16, the vertical bar is (384, 0, 16, 284) and
            // the horizontal bar is (0, 284, 384, 16).
            VScrollbar.Layout(new Rectangle(clientareaSize_.Width - VScrollbar.Bold, 0, VScrollbar.Bold, clientareaSize_.Height - HScrollbar.Bold), dataSize_.Height, viewBounds_.Height, viewBounds_.Y);
            HScrollbar.Layout(new Rectangle(0, clientareaSize_.Height - HScrollbar.Bold, clientareaSize_.Width - VScrollbar.Bold, HScrollbar.Bold), dataSize_.Width, viewBounds_.Width, viewBounds_.X);
        }

        /// <summary>スクロールバーを内容の上に描きます。</summary>
        public void OnPaint(object sender, PaintEventArgs e, UserControl uc)
        {
            VScrollbar.Paint(e.Graphics);
            HScrollbar.Paint(e.Graphics);
        }

        /// <summary>スライダーボックスをドラッグ中なら窓を動かします。</summary>
        public void OnMouseMove(ref bool isRefresh1, ref bool isRefresh2, object sender, MouseEventArgs e, UserControl uc)
        {
            foreach (ScrollbarImpl bar in new ScrollbarImpl[] { VScrollbar, HScrollbar })
            {
                // Zero means this bar's slider is not being dragged.
                if (0 == bar.PressedPosInSbox)
                {
                    continue;
                }
                // The drag ends on the first move seen without the left button held.
                if (MouseButtons.Left != (e.Button & MouseButtons.Left))
                {
                    // ボタンが離されていれば、ドラッグは終わり。
                    bar.PressedPosInSbox = 0;
                    continue;
                }
                int pos = bar.IsVertical ? e.Y : e.X;
                // This keeps the grab point under the cursor. Pressed at 120 with the slider
                // starting at 100, PressedPosInSbox is 21; a move to 150 puts the slider start at
                // 150 - 21 + 1 = 130.
                if (bar.MoveSliderTo(pos - bar.PressedPosInSbox + 1, this))
                {
                    isRefresh1 = true;
                    isRefresh2 = true;
                }
            }
        }

        internal bool SetView(bool isVertical, int value)
        {
            return isVertical ? SetViewY(value) : SetViewX(value);
        }
    }

    /// <summary>
    /// 縦か横のスクロールバー一本。両端の矢印ボタン、その間のトラック、トラック上のスライダーボックス。
    /// </summary>
    public class ScrollbarImpl
    {
        public ScrollbarImpl(bool isVertical)
        {
            this.IsVertical = isVertical;
            // Thickness in pixels. It sets the strip taken from the client area, the button length
            // and the slider's minimum length.
            this.Bold = 16;
        }

        public bool IsVertical { get; private set; }

        /// <summary>バーの太さ。</summary>
        public int Bold { get; set; }

        public Rectangle UpBtnBounds { get; private set; }
        public Rectangle DownBtnBounds { get; private set; }
        public Rectangle TrackBounds { get; private set; }
        public Rectangle SliderboxBounds { get; private set; }

        /// <summary>スライダーボックスを押した位置（ボックスの先頭からの距離＋1）。押していなければ 0。</summary>
        public int PressedPosInSbox { get; set; }

        private int dataLength_;
        private int viewLength_;

        /// <summary>
        /// These helpers read and build rectangles along the bar's own axis, so the code below
        /// serves both orientations.
        /// </summary>
        private int Start(Rectangle r) { return IsVertical ? r.Y : r.X; }
        private int Length(Rectangle r) { return IsVertical ? r.Height : r.Width; }
        private Rectangle Part(Rectangle bar, int start, int length)
        {
            return IsVertical ? new Rectangle(bar.X, start, bar.Width, length) : new Rectangle(start, bar.Y, length, bar.Height);
        }

        internal void Layout(Rectangle bar, int dataLength, int viewLength, int viewPos)
        {
            dataLength_ = dataLength;
            viewLength_ = viewLength;
            // Buttons are Bold long but shrink to half the bar on short bars. A 20-pixel bar with
            // Bold 16 gets 10-pixel buttons and an empty track.
            int btn = Math.Min(Bold, Length(bar) / 2);
            UpBtnBounds = Part(bar, Start(bar), btn);
            DownBtnBounds = Part(bar, Start(bar) + Length(bar) - btn, btn);
            TrackBounds = Part(bar, Start(bar) + btn, Math.Max(0, Length(bar) - 2 * btn));

            int track = Length(TrackBounds);
            int slider = track;
            int sliderPos = 0;
            // When the data fits in the view, the slider fills the whole track from its start.
            if (viewLength < dataLength)
            {
                // Slider length is the visible share of the track, and at least Bold (or the
                // track, if that is shorter). With track 184, view 200 and data 1000 this gives
                // max(16, 36) = 36.
                slider = Math.Max(Math.Min(Bold, track), track * viewLength / dataLength);
                // The product is taken in long to avoid int overflow. Continuing the example with
                // viewPos 400: (184 - 36) * 400 / 800 = 74.
                sliderPos = (int)((long)(track - slider) * Clamp(viewPos) / (dataLength - viewLength));
            }
            SliderboxBounds = Part(bar, Start(TrackBounds) + sliderPos, slider);
        }

        private int Clamp(int viewPos)
        {
            // Limits a view offset to 0 .. dataLength - viewLength, or to 0 when the data fits.
            return Math.Max(0, Math.Min(viewPos, Math.Max(0, dataLength_ - viewLength_)));
        }

        /// <summary>スライダーボックスの先頭をクライアント座標 pos に置き、それに合わせて窓を動かします。</summary>
        internal bool MoveSliderTo(int pos, ScrollpaneImpl scrollpane)
        {
            // Room is how far the slider can travel; with no room, the view cannot move.
            int room = Length(TrackBounds) - Length(SliderboxBounds);
            if (room <= 0)
            {
                return false;
            }
            int sliderPos = Math.Max(0, Math.Min(room, pos - Start(TrackBounds)));
            // This is the inverse of the mapping in Layout. With room 148, slider position 74 and
            // data minus view 800, the offset becomes 74 * 800 / 148 = 400.
            return scrollpane.SetView(IsVertical, (int)((long)sliderPos * (dataLength_ - viewLength_) / room));
        }

        /// <summary>
        /// スライダーボックスを押せばドラッグを始め、トラックを押せば一画面ずつ動かします。矢印ボタンは呼び出し元が扱います。
        /// clicked はバーのどこかを押したとき真。
        /// </summary>
        public void OnMouseDown(ref bool isRefresh1, ref bool isRefresh2, out bool clicked, ScrollpaneImpl scrollpane, object sender, MouseEventArgs e, UserControl uc)
        {
            clicked = UpBtnBounds.Contains(e.Location) || DownBtnBounds.Contains(e.Location) || TrackBounds.Contains(e.Location);
            if (MouseButtons.Left != e.Button || !TrackBounds.Contains(e.Location))
            {
                return;
            }
            int pos = IsVertical ? e.Y : e.X;
            int viewPos = IsVertical ? scrollpane.ViewBounds.Y : scrollpane.ViewBounds.X;
            if (SliderboxBounds.Contains(e.Location))
            {
                // Stored as the distance plus one, so that a press on the slider's first pixel is
                // not read as no press. Only isRefresh2 is raised, since the view has not moved.
                PressedPosInSbox = pos - Start(SliderboxBounds) + 1;
                isRefresh2 = true;
            }
            else if (dataLength_ > viewLength_)
            {
                // A press on the track before the slider pages back by one view length, and a
                // press after it pages forward; Clamp keeps the result within the data.
                int page = pos < Start(SliderboxBounds) ? -viewLength_ : viewLength_;
                if (scrollpane.SetView(IsVertical, Clamp(viewPos + page)))
                {
                    isRefresh1 = true;
                    isRefresh2 = true;
                }
            }
        }

        internal void Paint(Graphics g)
        {
            // Nothing is drawn when the bar is too short to have a track.
            if (Length(TrackBounds) <= 0)
            {
                return;
            }
            // The union of the two buttons spans the whole bar, so this fills the track
            // background.
            g.FillRectangle(Brushes.WhiteSmoke, Rectangle.Union(UpBtnBounds, DownBtnBounds));
            g.FillRectangle(0 != PressedPosInSbox ? Brushes.DimGray : Brushes.DarkGray, SliderboxBounds);
            foreach (Rectangle btn in new Rectangle[] { UpBtnBounds, DownBtnBounds })
            {
                g.FillRectangle(Brushes.LightGray, btn);
                // Width and height minus one keep the outline inside the button, since
                // DrawRectangle covers one extra pixel.
                g.DrawRectangle(Pens.Gray, btn.X, btn.Y, btn.Width - 1, btn.Height - 1);
            }
            // 矢印は、ボタンの中央を向く三角形。
            int a = Bold / 4;
            Point u = new Point(UpBtnBounds.X + UpBtnBounds.Width / 2, UpBtnBounds.Y + UpBtnBounds.Height / 2);
            Point d = new Point(DownBtnBounds.X + DownBtnBounds.Width / 2, DownBtnBounds.Y + DownBtnBounds.Height / 2);
            // Arrows have half-size Bold / 4 (4 pixels for Bold 16) and are centred on each
            // button. Vertical arrows point up and down; horizontal ones point left and right.
            if (IsVertical)
            {
                g.FillPolygon(Brushes.Black, new Point[] { new Point(u.X, u.Y - a), new Point(u.X - a, u.Y + a), new Point(u.X + a, u.Y + a) });
                g.FillPolygon(Brushes.Black, new Point[] { new Point(d.X, d.Y + a), new Point(d.X - a, d.Y - a), new Point(d.X + a, d.Y - a) });
            }
            else
            {
                g.FillPolygon(Brushes.Black, new Point[] { new Point(u.X - a, u.Y), new Point(u.X + a, u.Y - a), new Point(u.X + a, u.Y + a) });
                g.FillPolygon(Brushes.Black, new Point[] { new Point(d.X + a, d.Y), new Point(d.X - a, d.Y - a), new Point(d.X - a, d.Y + a) });
            }
        }
    }
}
