/*
 * Text menu item whose Paint fills Bounds blue when highlighted, draws the text in black at the
 * top-left, then adds a green outline while the mouse is over it. The fill comes first so the text
 * stays visible on top of it.
 */
using System.Drawing;

namespace Galdetec.TreeBox
{
	/// <summary>
	/// メッセージと画像
	/// </summary>
	public class CmItemImpl : CmItemAbstract
	{
		#region フィールド＆_コンストラクタ
		
        //空白付き
        private string text_;
        public string Text
		{
			get { return text_; }
			set { text_ = value; }
		}
		private Font font_;
		public Font Font
		{
			get { return font_; }
			set { font_ = value; }
		}

		#endregion

		#region _コンストラクタ
		public CmItemImpl()
		{
			this.Text = "";
			// The default item has empty text and a 12-point regular font.
			this.Font = new System.Drawing.Font("MS UI Gothic",12,System.Drawing.FontStyle.Regular);
		}
		public CmItemImpl(string text, Font font)
		{
			this.Text = text;
			this.Font = font;
		}
		#endregion

		#region レンダリング
		public override void Paint(Graphics g)
		{
			if(this.IsHighlight)
			{
				g.FillRectangle(System.Drawing.Brushes.Blue,this.Bounds);
			}
			g.DrawString(
				this.Text,
				this.Font,
				Brushes.Black,	
				new System.Drawing.Point(
					this.Bounds.X, 
					this.Bounds.Y
				)
			);
			if(this.IsMouseOvered)
			{
				g.DrawRectangle(
					System.Drawing.Pens.Green,
					this.Bounds
					);
			}
		}
		#endregion　レンダリング

	}
}
