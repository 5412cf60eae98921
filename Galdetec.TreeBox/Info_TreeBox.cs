namespace Galdetec.TreeBox{
	/// <summary>
	/// 本ライブラリを案内するクラス
	/// </summary>
	class Info_TreeBox {
	//このライブラリの名前
		public static string Name_Library{ get{ return "Xt_L13_Info_TreeBox";} }
	}
}
