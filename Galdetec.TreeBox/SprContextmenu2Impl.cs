/*
 * Context menu that owns a list of items and stacks them vertically in RefreshData. It paints a
 * white box with the items on top. Mouse moves go to every item. Presses go first to the menu's
 * own MouseDown handlers, then to the items until one claims the hit. RefreshData must run after
 * items, texts or fonts change, because Paint and hit tests rely on the Bounds it assigns.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Galdetec.TreeBox
{
	public class SprContextmenu2Impl
	{
		//---------------------------------------------------------------
		public SprContextmenu2Impl()
		{
			this.Items = new List<CmItem>();
			this.Font = new Font("MS UI Gothic",12,FontStyle.Regular);
			this.Bounds = new Rectangle(0,0,100,200);
            
            mouseDown_ = new List<DELEGATE_MouseEventhandler2>();
        }




		//---------------------------------------------------------------
		#region フィールド・コンストラクタ
		private List<DELEGATE_MouseEventhandler2> mouseDown_;
		public List<DELEGATE_MouseEventhandler2> MouseDown
		{
			get { return mouseDown_; }
		}
		    
		//データの種類名
		private List<CmItem> items_;
		public  List<CmItem> Items
		{
			get { return items_; }
			set { items_ = value; }
		}
		    
		private Font font_;
		public Font Font
		{
			get { return font_; }
			set { font_ = value; }
		}
		private Rectangle bounds_;
		public Rectangle Bounds
		{
			get { return bounds_; }
			set { bounds_ = value; }
		}

		#endregion


		#region データ計算
		//フォントや表示対象が変更された。次の形に更新されている前提。
		//単体矩形(x,y,w,h), 全体矩形( null, null, w', h')
		public void RefreshData()
		{
			
			// Each item is 16 pixels tall and the first starts 2 pixels down. Three items land at
			// y=2, 18 and 34, leaving y=50 and a menu height of 52.
			int x = 0;
			int y = 2;
			int w_max = 0;
			int h_temp = 16;
			foreach(var item in this.Items)
			{
				// The width is set to the menu's width once every item is measured, below.
				item.Bounds = new Rectangle(
					x,
					y,
					this.Bounds.Width,	//内部要素の横幅を全体に合わせている。
					h_temp
				);
                if(item is CmItemImpl)
                {
                    var itemImpl = (CmItemImpl)item;
                    // Only CmItemImpl text widths count, each measured with the item's own font,
                    // so other items never widen the menu and the menu's Font is not used.
                    var size = System.Windows.Forms.TextRenderer.MeasureText( itemImpl.Text ,itemImpl.Font );
                    if(w_max < size.Width)
                    {
                        w_max = size.Width;
                    }
                }
				y = y + h_temp;
			}
			
			// With no measurable items w_max stays 0, giving zero widths; an empty list gives
			// Bounds (0,0,0,4).
			this.Bounds = new Rectangle(
					0,
					0,
					w_max,
					y+2	//全体の大きさ
				);
			foreach(var item in this.Items)
			{
				item.Bounds = new Rectangle(item.Bounds.X, item.Bounds.Y, w_max, item.Bounds.Height);
			}
		}
		#endregion　データ計算


		//---------------------------------------------------------------
		#region　外部からのイベント
		/// <summary>
		/// 描画
		/// </summary>
		public void Paint(Graphics g)
		{
			g.FillRectangle(Brushes.White,this.Bounds);
			g.DrawRectangle(Pens.Black,this.Bounds);
			
			foreach(var v in Items)
			{
				v.Paint(g);
			}
		}
		
		public void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			foreach(var i in Items)
			{
				i.OnMouseMove(sender,e);
			}
		}
        public void OnMouseDown(
            object sender,
            System.Windows.Forms.MouseEventArgs e,
              ref bool isHit,
              Galdetec.Syntax.Log_Reports log_Reports
            )
		{
            // isHit is checked only after a handler is called, so the first handler runs even when
            // isHit arrives true.
            foreach (var v in MouseDown)
            {
                v(sender, e, ref isHit, log_Reports);
                if(isHit)
                {
                    break;
                }
            }
            if(!isHit)
            {
                // The loop stops at the first hit, so later CmItemAbstract items are not called
                // and keep their previous IsHighlight.
                foreach (var i in this.Items)
                {
                    i.OnMouseDown(sender, e, ref isHit, log_Reports);
                    if (isHit) break;
                }
            }
		}
		#endregion　外部からのイベント
		

	}
}
