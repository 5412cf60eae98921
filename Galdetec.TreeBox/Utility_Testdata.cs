/*
 * Supplies random test values for node properties: font sizes, hiragana strings, colors, font
 * names, font styles and icon file names. Each value is picked uniformly from a fixed table or
 * range through one shared Random.
 */
using System;
using System.Drawing;
using System.Text;

namespace Galdetec.TreeBox {
	///<summary>
	/// 試験用ユーティリティ
	///</summary>
	public abstract class Utility_Testdata {
		//------------------------------------------------
		private static readonly string HIRAGANA="あいうえおかきくけこ";
		/// <summary>
		/// Shared by every Random method here; System.Random is not thread-safe, so concurrent
		/// callers need their own locking.
		/// </summary>
		public static readonly Random RANDOM=new Random();
		private static readonly Color[] COLORS={Color.Black, Color.White, Color.Blue, Color.Red, Color.Green,
											  Color.Yellow, Color.Purple, Color.Silver, Color.Orange, Color.SkyBlue, Color.Pink
											   };
		private static readonly string[] FONT_NAMES={"ＭＳ 明朝", "メイリオ", "ＭＳ Ｐゴシック"};
		private static readonly FontStyle[] FONT_STYLES={FontStyle.Regular, FontStyle.Bold, FontStyle.Italic, FontStyle.Strikeout, FontStyle.Underline,
													   FontStyle.Bold|FontStyle.Italic,  FontStyle.Bold|FontStyle.Strikeout,  FontStyle.Italic|FontStyle.Strikeout,
													   FontStyle.Bold|FontStyle.Underline,  FontStyle.Italic|FontStyle.Underline,  FontStyle.Bold|FontStyle.Underline|FontStyle.Strikeout,  FontStyle.Italic|FontStyle.Underline|FontStyle.Strikeout
													   };

		/// <summary>
		/// Next(8, 40) excludes the upper bound, so sizes are whole numbers from 8 to 39.
		/// </summary>
		public static float RandomFontSize(){
			return RANDOM.Next(8, 40);
		}
		public static string RandomHiragana(){
			// Length runs from 1 to 31 characters, and each character is drawn independently from
			// the ten-character table, so repeats are common.
			int length=RANDOM.Next(1, 32);
			StringBuilder sb=new StringBuilder();
			for( int i=0; i<length; ++i ){
				int index=RANDOM.Next( HIRAGANA.Length );
				sb.Append( HIRAGANA[ index ] );
			}
			return sb.ToString();
		}
		public static Color RandomColor(){
			int index=RANDOM.Next( COLORS.Length );
			return COLORS[index];
		}
		public static string RandomFontName(){
			int index=RANDOM.Next( FONT_NAMES.Length );
			return FONT_NAMES[index];
		}
		public static FontStyle RandomFontStyle(){
			int index=RANDOM.Next( FONT_STYLES.Length );
			return FONT_STYLES[index];
		}
		
		private static readonly string[] LISTICON_PNG={"0.png", "1.png", "2.png", "3.png", "4.png", "5.png", "6.png", "7.png", "8.png", "9.png", "10.png", "11.png", "12.png", "13.png", "14.png", "15.png", "16.png", "17.png" };
		/// <summary>
		/// Picks one of the 18 names, from 0.png to 17.png, with equal chance.
		/// </summary>
		public static string RandomListiconPng() {
			int index=RANDOM.Next( LISTICON_PNG.Length );
			return LISTICON_PNG[index];
		}
	}
}
