/*
 * Holds the display and layout state of one tree node: text, font, colors, icon file name,
 * highlight and expansion flags, mouse-hover parts, three attached values, and several rectangles
 * and points that callers set. The constructor fills in usable defaults, and Clone builds a new
 * node from those defaults and then copies selected state across. Rectangle bounds are read
 * through get-only properties and changed only through their Set methods, and the Tree value
 * likewise changes only through SetTree.
 */
using System.Drawing;
using Galdetec.Syntax;

namespace Galdetec.TreeBox{
	/// <summary>
	/// 1ノードのデータ実装
	/// </summary>
	public class TreeNode3Impl {

		/// <summary>
		/// Starts every node with empty text and icon name, the shared DEFAULT_FONT instance, and
		/// black text on white. All four rectangles start empty at the origin, Tree starts at 1,
		/// and the node starts expanded.
		/// </summary>
		public TreeNode3Impl() {
			Text = "";
			NodeFont = DEFAULT_FONT;
			ForeColor = Color.Black;
			BackColor = Color.White;
			SetBounds2( new Rectangle());
			SetTitleBounds(new Rectangle() );
			SetIconBounds( new Rectangle() );
			SetExpandedBounds( new Rectangle() );
			ListiconPng = "";
			SetTree(1);
			IsExpanded=true;
		}
		/// <summary>
		/// Returns a new node built through the constructor, then overwrites its defaults. The font
		/// is cloned, so the copy owns a separate Font object, while Value1 is copied by reference,
		/// so both nodes point to the same object. Rectangles are rebuilt from their X, Y, Width
		/// and Height, which gives equal values.
		/// </summary>
		public object Clone() {
			TreeNode3Impl newitem=new TreeNode3Impl();
			newitem.BackColor=BackColor;
			newitem.SetBounds2( new Rectangle( DataBounds.X, DataBounds.Y, DataBounds.Width,        DataBounds.Height ) );
			newitem.SetExpandedBounds( new Rectangle( ExpandedBounds.X, ExpandedBounds.Y, ExpandedBounds.Width, ExpandedBounds.Height ) );
			newitem.NodeFont=(Font) NodeFont.Clone();
			newitem.ForeColor=ForeColor;
			newitem.SetIconBounds( new Rectangle( IconBounds.X, IconBounds.Y,   IconBounds.Width,      IconBounds.Height ) );
			newitem.IsExpanded=IsExpanded;
			newitem.IsHiddenUnexpanded=IsHiddenUnexpanded;
			newitem.IsHighlight=IsHighlight;
			newitem.ListiconPng=ListiconPng;
			newitem.MousePointed=MousePointed;
			newitem.MousePointed2=MousePointed2;
			newitem.Text=Text;
			newitem.SetTitleBounds( new Rectangle( TitleBounds.X, TitleBounds.Y, TitleBounds.Width, TitleBounds.Height ) );
			newitem.SetTree(Tree);
			newitem.Value1=Value1;
			return newitem;
		}
		/// <summary>
		/// A single Font is shared by every node the constructor creates, so nodes that keep it
		/// hold the same instance, and disposing it through one node affects all of them.
		/// </summary>
		public static readonly Font DEFAULT_FONT=new Font( "MS UI Gothic", 12, FontStyle.Regular );

		private Point treelineDestination_;
		public Point TreelineDestination {
			get { return this.treelineDestination_; }
			set { this.treelineDestination_=value; }
		}
		private Point treelineDestination2_;
		public Point TreelineDestination2 {
			get { return this.treelineDestination2_; }
			set { this.treelineDestination2_=value; }
		}
		private Point treelineDestination3_;
		public Point TreelineDestination3 {
			get { return this.treelineDestination3_; }
			set { this.treelineDestination3_=value; }
		}

		//表示データ
		private object value1_=null;
		public object Value1{
			get{ return value1_;}
			set{ value1_=value;}
		}
		//表示データ
		private object value2_=null;
		public object Value2{
			get{ return value2_;}
			set{ value2_=value;}
		}
		//表示データ
		private object value3_=null;
		public object Value3{
			get{ return value3_;}
			set{ value3_=value;}
		}
		private bool isHiddenUnexpanded=false;
		public bool IsHiddenUnexpanded{
			get{ return this.isHiddenUnexpanded;}
			set{ isHiddenUnexpanded=value;}
		}
		private bool isExpanded_;
		public bool IsExpanded{
			get{ return this.isExpanded_;}
			set{ this.isExpanded_=value;}
		}
		private int tree_;
		/// <summary>
		/// Get-only; SetTree is the only way to change it, and CountTree returns the same stored
		/// value.
		/// </summary>
		public int Tree{
			get{ return this.tree_;}
		}
		public void SetTree( int value){
			this.tree_=value;}
		public int CountTree(){
			return tree_;
		}

		private string listiconPng_="";
		public string ListiconPng {
			get{ return listiconPng_;}
			set{ listiconPng_=value;}
		}
		///<summary>
		/// キーボードカーソルが乗っているならtrue。
		///</summary>
		private bool isKeyboardPointed_;
		public bool IsKeyboardPointed{
			get{ return this.isKeyboardPointed_;}
			set{ this.isKeyboardPointed_=value;}
		}
		///<summary>
		/// マウスが乗っている要素 
		///</summary>
		private ListitemPart mousePointed_;
		public ListitemPart MousePointed {
			get{ return mousePointed_;}
			set{ mousePointed_=value;}
		}
		///<summary>
		/// マウスが乗っている要素 
		///</summary>
		private ListitemPart2 mousePointed2_;
		public ListitemPart2 MousePointed2 {
			get{ return mousePointed2_;}
			set{ mousePointed2_=value;}
		}
		private bool isInitExpanded_=false;
		public bool IsInitExpanded{
			get{ return this.isInitExpanded_;}
			set{ isInitExpanded_=value;}
		}
		private bool isInitHighlight_=false;
		public bool IsInitHighlight{
			get{ return this.isInitHighlight_;}
			set{ isInitHighlight_=value;}
		}

		///<summary>
		///true:背景が強調色で描画
		///</summary>
		private bool isHighlight_=false;
		public bool IsHighlight {
			get{ return isHighlight_;}
			set{ isHighlight_ =value;}
		}

		///<summary>
		///表示テキスト
		///</summary>
		private string title_="";
		public string Text {
			get{ return title_;}
			set{ title_ =value;}
		}

		///<summary>
		///表示書体
		///</summary>
		private Font font_;
		public Font NodeFont{
			get{ return font_;}
			set{ font_=value;}
		}

		///<summary>
		///表示色
		///</summary>
		private Color foreColor_;
		public Color ForeColor{
			get{ return foreColor_;}
			set{ foreColor_=value;}
		}

		///<summary>
		///背景色
		///</summary>
		private Color backColor_;
		public Color BackColor{
			get{ return backColor_;}
			set{ backColor_=value;}
		}

		///<summary>
		///マウス入力反応エリア
		///</summary>
		private Rectangle expandedBounds_;
		/// <summary>
		/// Get-only, so the area changes only through SetExpandedBounds. Rectangle is a value type,
		/// so the getter hands out a copy, and changing its fields there does not alter the node.
		/// </summary>
		public Rectangle ExpandedBounds{
			get{ return expandedBounds_;}
		}
		public void SetExpandedBounds( Rectangle val) {
			expandedBounds_=val;
		}

		///<summary>
		///アイコン描画エリア
		///</summary>
		private Rectangle iconBounds_;
		public Rectangle IconBounds{
			get{ return iconBounds_;}
		}
		public void SetIconBounds(Rectangle val) {
			iconBounds_=val;
		}

		///<summary>
		///テキスト描画エリア
		///</summary>
		private Rectangle titleBounds_;
		public Rectangle TitleBounds{
			get{ return titleBounds_;}
		}
		public void SetTitleBounds(Rectangle val) {
			titleBounds_=val;
		}

		private Rectangle dataBounds_;
		/// <summary>
		/// Filled by SetBounds2, which the constructor calls with an empty rectangle.
		/// </summary>
		public Rectangle DataBounds {
			get{ return dataBounds_;}
		}
		public void SetBounds2( Rectangle bnds) {
			dataBounds_ = bnds;
		}
	}
}
