using System.Windows.Forms;
using System.Drawing;

namespace Galdetec.RichCombo
{
/// <summary>
/// ●キャレットアクション。
/// </summary>
public abstract class Actions_Caret
{
	/// <summary>
	/// ●スパンが削除された時の、テキストのカーソルの補正。
	/// </summary>
	/// <param name="x"></param>
	/// <param name="y"></param>
	/// <param name="caret">[out]</param>
	public static void OnSpanDeleted( int x , int y ,
		CaretImpl	caret
		)
	{
		// Moves the caret to where the removed span's first character was; MemoryX and IsRightest
		// are left unchanged.
		caret.SetLocation( new Point( x , y ) );
	}



	/// <summary>
	/// ●[I]スパンから開く。
	/// </summary>
	/// <param name="ch1"></param>
	/// <param name="result_caret1">[out]</param>
	public static void OnOpenTextboxBySSpan( CharViewImpl ch1 ,
		CaretImpl	result_caret1
		)
	{
		// The caret is placed on the clicked character before the text box opens.
		Util_Caret.ChToCaret( ch1, result_caret1 );
	}



	/// <summary>
	/// ●カーソルキーが押された時。
	/// </summary>
	/// <param name="row"></param>
	/// <param name="column"></param>
	/// <param name="isRightest"></param>
	/// <param name="result_caret1">[out]</param>
	/// <param name="docB"></param>
	public static void OnCursorkeyPressed( int row, int column, bool isRightest,
		CaretImpl	result_caret1,
		DocumentViewImpl	docB
		)
	{
		// Row and column are turned into a caret location within docB.
		Util_Caret.AddressToCaret( row, column, isRightest, result_caret1, docB );
	}



	/// <summary>
	/// ●[D]デバッグ文字を書くモードで、画面をクリックした時。
	/// </summary>
	/// <param name="row"></param>
	/// <param name="column"></param>
	/// <param name="isRightest"></param>
	/// <param name="result_caret1">[out]</param>
	/// <param name="docB"></param>
	public static void OnDebugPainted( int row, int column, bool isRightest,
		CaretImpl				result_caret1 ,
		DocumentViewImpl	docB
		)
	{
		// Same conversion as cursor-key movement, used in debug-paint mode.
		Util_Caret.AddressToCaret( row, column, isRightest, result_caret1, docB );
	}



}
}
