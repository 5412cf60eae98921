using System;
using System.Windows.Forms;

namespace Galdetec.RichCombo
{
/// <summary>
/// ●文字位置。列、行、文字位置を持つ。
/// </summary>
public class Char2Position
{
/// <summary>
/// ●列。
/// </summary>
public int Column
{
	get{ return column_; }
	set{ column_ = value; }
}
/// <summary>
/// ●行。
/// </summary>
public int Row
{
	get{ return row_; }
	set{ row_ = value; }
}
/// <summary>
/// ●文字位置。
/// </summary>
public int Index
{
	get{ return index_; }
	set{ index_ = value; }
}

/// <summary>
/// ●列。
/// </summary>
private int							column_;

/// <summary>
/// ●行。
/// </summary>
private int							row_;

/// <summary>
/// ●文字位置。
/// </summary>
private int							index_;

/// <summary>
/// ●コンストラクタ。
/// </summary>
/// <param name="column"></param>
/// <param name="row"></param>
/// <param name="index"></param>
public Char2Position( int column, int row, int index )
{
	// Index is stored apart from Column and Row; the constructor does not check that they agree.
	Column = column;
	Row = row;
	Index = index;
}

}
}
