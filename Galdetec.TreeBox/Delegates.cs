using System.Windows.Forms;

namespace Galdetec.TreeBox
{
	/// <summary>マウスイベント。処理したら isHit を真にして、後の処理を止める。</summary>
	public delegate void DELEGATE_MouseEventhandler2(object sender, MouseEventArgs e, ref bool isHit, Galdetec.Syntax.Log_Reports log_Reports);

	/// <summary>ノードを一つずつ渡す。isBreak を真にすると、そこで止まる。</summary>
	public delegate void DELEGATE_TreeNodes(TreeNode3Impl tn, ref bool isBreak);

	/// <summary>dropped を target の上側(isUpperSide)か下側に落とした。</summary>
	public delegate void DELEGATE_NodeDropped(TreeNode3Impl target, TreeNode3Impl dropped, bool isUpperSide);

	/// <summary>マウスが指している、項目の部分。</summary>
	public enum ListitemPart { None, IconSide, TitleSide }

	/// <summary>ドロップ先として指している、項目の上半分か下半分。</summary>
	public enum ListitemPart2 { None, UpperSide, LowerSide }
}
