/*
 * Separator item that draws one black horizontal line through the vertical middle of Bounds.
 */
using System.Drawing;

namespace Galdetec.TreeBox
{
	public class CmSeparatorImpl : CmItemAbstract	//セパレーター
	{
		
        
        #region コンストラクタ

		public CmSeparatorImpl()
		{
		}
		#endregion　コンストラクタ

		

		#region レンダリング
		public override void Paint(Graphics g)
		{
			// The line is 100 pixels long from Bounds.X whatever Bounds.Width is; with Y=18 and
			// Height=16 it is drawn at y=26.
			g.DrawLine(
				Pens.Black,
				new Point(
					this.Bounds.X, 
					this.Bounds.Y + this.Bounds.Height / 2
				),
				new Point(
					this.Bounds.X + 100, 
					this.Bounds.Y + this.Bounds.Height / 2
				)
			);
		}
		#endregion　レンダリング
		

	}
}
