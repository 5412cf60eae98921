/*
 * Declares a context menu item that holds its bounds, paints itself, and handles mouse moves and
 * presses, reporting a handled press through isHit.
 */
using System.Drawing;

namespace Galdetec.TreeBox
{
	/// <summary>
	/// コンテキストメニューの項目。
	/// </summary>
	public interface CmItem
	{
		Rectangle Bounds { get; set; }
		void Paint(Graphics g);
		void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e);
		void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e, ref bool isHit, Galdetec.Syntax.Log_Reports log_Reports);
	}
}
