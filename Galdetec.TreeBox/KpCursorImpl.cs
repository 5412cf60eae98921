/*
 * Draws a cursor frame around one item and, for two drag states, a hint text. DataBounds holds the
 * item's rectangle in content coordinates. Paint subtracts viewBounds.X and Y from every
 * coordinate so the frame follows scrolling. Each of the four edges is drawn as three parallel
 * lines: white 1 px, blue 2 px and black 1 px. Bold offsets only the top and right edges, and
 * IsNodeDragable chooses the text. Nothing is drawn until DataBounds has a positive width and
 * height; the empty rectangle set in the constructor has neither.
 */
namespace Galdetec.TreeBox
{
    public class KpCursorImpl	//カーソル表示専用
    {
        //---------------------------------------------------------------
        public KpCursorImpl()
        {
            // With Bold at 4, the right edge is pulled 5 pixels left of DataBounds' right side.
            Bold	 = 4;
            DataBounds = new System.Drawing.Rectangle();
        }

        //---------------------------------------------------------------

	
        #region レンダリング
        public void Paint(
                System.Drawing.Graphics g,
                System.Drawing.Rectangle viewBounds
            )
        {
            // A zero or negative width or height skips all drawing, the hint text included.
            if( 0 < this.DataBounds.Width && 0 < this.DataBounds.Height)
            {
                // Shifts the top edge by the frame thickness (Bold, 4 pixels) above DataBounds so
                // the frame clears the item's text; the side lines start from this raised top too.
                int	 topShift = -this.Bold;
                
                // rightShift is one pixel more than Bold, so with Bold at 4 it is -5.
                int	 rightShift = -this.Bold-1;
                
                // Example: DataBounds (10,40,80,16) and viewBounds at (0,20) give a screen origin
                // of (10,20). The top edge then has white at y=16, blue at y=18 and black at y=19,
                // each running to x=90.
                g.DrawLine(
                    System.Drawing.Pens.White
                    ,this.DataBounds.X - viewBounds.X
                    ,this.DataBounds.Y - viewBounds.Y + topShift
                    ,this.DataBounds.X - viewBounds.X + this.DataBounds.Width
                    ,this.DataBounds.Y - viewBounds.Y + topShift
                    );
                // The blue lines use a 2-pixel pen built on each call; the white and black lines
                // use the 1-pixel stock pens.
                g.DrawLine(
                    new System.Drawing.Pen( System.Drawing.Color.Blue, 2 )
                    ,this.DataBounds.X - viewBounds.X + 1
                    ,this.DataBounds.Y - viewBounds.Y + 2 + topShift
                    ,this.DataBounds.X - viewBounds.X + this.DataBounds.Width
                    ,this.DataBounds.Y - viewBounds.Y + 2 + topShift
                    );
                g.DrawLine(
                    System.Drawing.Pens.Black
                    ,this.DataBounds.X - viewBounds.X + 3
                    ,this.DataBounds.Y - viewBounds.Y + 3 + topShift
                    ,this.DataBounds.X - viewBounds.X + this.DataBounds.Width
                    ,this.DataBounds.Y - viewBounds.Y + 3 + topShift
                    );

                // Left edge: white at the screen X, blue at X+2 and black at X+3, each running
                // from near the raised top to just below DataBounds. In the example, the white
                // line spans y=16 to y=39.
                g.DrawLine(
                    System.Drawing.Pens.White
                    ,this.DataBounds.X - viewBounds.X 
                    ,this.DataBounds.Y - viewBounds.Y + topShift
                    ,this.DataBounds.X - viewBounds.X 
                    ,this.DataBounds.Y - viewBounds.Y + this.DataBounds.Height + 3
                    );
                g.DrawLine(
                    new System.Drawing.Pen( System.Drawing.Color.Blue, 2 )
                    ,this.DataBounds.X - viewBounds.X + 2
                    ,this.DataBounds.Y - viewBounds.Y + 1 + topShift
                    ,this.DataBounds.X - viewBounds.X + 2
                    ,this.DataBounds.Y - viewBounds.Y + this.DataBounds.Height + 1
                    );
                g.DrawLine(
                    System.Drawing.Pens.Black
                    ,this.DataBounds.X - viewBounds.X + 3
                    ,this.DataBounds.Y - viewBounds.Y + 3 + topShift
                    ,this.DataBounds.X - viewBounds.X + 3
                    ,this.DataBounds.Y - viewBounds.Y + this.DataBounds.Height
                    );

                // The bottom edge reverses the order. White lies on the DataBounds bottom (y=36 in
                // the example, from x=14 to x=84), blue is 2 pixels below it and black 3 below.
                // Black is outermost here, while white is outermost at the top.
                g.DrawLine(
                    System.Drawing.Pens.White
                    ,this.DataBounds.X - viewBounds.X + 4
                    ,this.DataBounds.Y - viewBounds.Y + this.DataBounds.Height
                    ,this.DataBounds.X - viewBounds.X + this.DataBounds.Width - 6
                    ,this.DataBounds.Y - viewBounds.Y + this.DataBounds.Height
                    );
                g.DrawLine(
                    new System.Drawing.Pen(System.Drawing.Color.Blue, 2)
                    ,this.DataBounds.X - viewBounds.X + 1
                    ,this.DataBounds.Y - viewBounds.Y + this.DataBounds.Height + 2
                    ,this.DataBounds.X - viewBounds.X + this.DataBounds.Width
                    ,this.DataBounds.Y - viewBounds.Y + this.DataBounds.Height + 2
                    );
                g.DrawLine(
                    System.Drawing.Pens.Black
                    ,this.DataBounds.X - viewBounds.X + 1
                    ,this.DataBounds.Y - viewBounds.Y + this.DataBounds.Height + 3
                    ,this.DataBounds.X - viewBounds.X + this.DataBounds.Width  - 1
                    ,this.DataBounds.Y - viewBounds.Y + this.DataBounds.Height + 3
                    );

                // Right edge: uses rightShift instead of Width alone so the lines stay inside the
                // box; the white line starts at topShift + Bold, which is the unshifted top.
                g.DrawLine(
                    System.Drawing.Pens.White
                    ,this.DataBounds.X - viewBounds.X + this.DataBounds.Width + rightShift
                    ,this.DataBounds.Y - viewBounds.Y + topShift + this.Bold
                    ,this.DataBounds.X - viewBounds.X + this.DataBounds.Width + rightShift
                    ,this.DataBounds.Y - viewBounds.Y + this.DataBounds.Height 
                    );
                // The blue and black right lines sit 2 and 3 pixels right of the white one; in the
                // example the three lines are at x=85, 87 and 88.
                g.DrawLine(
                    new System.Drawing.Pen(System.Drawing.Color.Blue, 2)
                    ,this.DataBounds.X - viewBounds.X + this.DataBounds.Width + 2  + rightShift
                    ,this.DataBounds.Y - viewBounds.Y + 1 + topShift
                    ,this.DataBounds.X - viewBounds.X + this.DataBounds.Width + 2 + rightShift
                    ,this.DataBounds.Y - viewBounds.Y + this.DataBounds.Height + 1
                    );
                g.DrawLine(
                    System.Drawing.Pens.Black
                    ,this.DataBounds.X - viewBounds.X + this.DataBounds.Width + 3  + rightShift
                    ,this.DataBounds.Y - viewBounds.Y + 3 + topShift
                    ,this.DataBounds.X - viewBounds.X + this.DataBounds.Width + 3 + rightShift
                    ,this.DataBounds.Y - viewBounds.Y + this.DataBounds.Height
                    );


                // IsNodeDragable is a code, not a flag: Yes (2) shows that the item can be moved by
                // dragging, 3 that items with children cannot be dragged yet; any other value
                // shows only the frame.
                if(this.IsNodeDragable == eIsNodeDragable.Yes)
                {
                    // A new Font is built on each call, and the hint is drawn from the DataBounds
                    // top-left, inside the frame.
                    g.DrawString(
                        "ドラッグで移動可能",
                        new System.Drawing.Font("MS UI Gothic",12,System.Drawing.FontStyle.Regular),
                        System.Drawing.Brushes.Blue,
                        new System.Drawing.Point(
                            this.DataBounds.Location.X - viewBounds.X,
                            this.DataBounds.Location.Y - viewBounds.Y
                        )
                        );

                }
                // The values 2 and 3 exclude each other, so at most one hint is drawn per call.
                if (this.IsNodeDragable == 3)
                {
                    g.DrawString(
                        "子のある項目はドラッグ未実装",
                        new System.Drawing.Font("MS UI Gothic", 12, System.Drawing.FontStyle.Regular),
                        System.Drawing.Brushes.Blue,
                        new System.Drawing.Point(
                            this.DataBounds.Location.X - viewBounds.X,
                            this.DataBounds.Location.Y - viewBounds.Y
                        )
                        );

                }

            }


        }
        #endregion　レンダリング
        
        
        //---------------------------------------------------------------
        #region field&constructor
        //描く線の太さ
        private int bold_;
        /// <summary>
        /// Bold is set to 4; Paint shifts the frame by it, while the line widths there are fixed.
        /// </summary>
        public int Bold
        {
            get { return bold_; }
            set { bold_ = value; }
        }
        //対象を囲む範囲
        private System.Drawing.Rectangle dataBounds_;
        public System.Drawing.Rectangle DataBounds
        {
            // Rectangle is a struct, so moving the cursor means assigning a whole new rectangle
            // here.
            get { return dataBounds_; }
            set { dataBounds_ = value; }
        }

        //---------------------------------------------------------------
        /// <summary>IsNodeDragable の値。</summary>
        public static class eIsNodeDragable
        {
            /// <summary>
            /// These names cover 0 to 2 only; the value 3 that Paint tests has no name in this
            /// class.
            /// </summary>
            public const int No = 0;
            public const int YesButChillOut = 1;
            public const int Yes = 2;
        }

        //ドラッグ用　交換可能か。
        private int isNodeDragable_;
        /// <summary>
        /// Stored as a plain int, so any value is accepted; Paint reacts only to 2 and 3.
        /// </summary>
        public int IsNodeDragable
        {
            get { return isNodeDragable_; }
            set { isNodeDragable_ = value; }
        }
        #endregion　field&constructor
        

        

    }
	
}
