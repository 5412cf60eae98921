/*
 * Splits an RTF string into a flat list of Token1Impl entries by repeatedly consuming the front of
 * TokenizerTarget.Rest and adding tokens to TokenizerResult. On each pass of the loop, the header
 * sub-tokenizer handles the input while HeaderTokenizer is non-null. Otherwise the picture
 * sub-tokenizer handles it while PictTokenizer is non-null. Otherwise an ordered list of escape,
 * brace and control-word matchers runs, followed by space, CRLF and single-character fallbacks.
 * Both sub-tokenizers receive this object along with the target and result. Set Rtf after Clear
 * and before calling Tokenize.
 */
using System.Text;
using System;

namespace Galdetec.RichCombo {
	/// <summary>
	/// Holds the input text, the remaining-text cursor, the collected tokens and whichever
	/// sub-tokenizer currently owns the input.
	/// </summary>
	public class Tokenizer1Impl {
		/// <summary>
		/// While non-null, this takes every pass of the loop ahead of the picture tokenizer and the
		/// built-in matchers.
		/// </summary>
		private HeaderTokenizerImpl headerTokenizer_;
		/// <summary>
		/// Null until a \pict control word is matched; after that it takes the passes whenever
		/// HeaderTokenizer is null.
		/// </summary>
		private PictTokenizerImpl pictTokenizer_;
		/// <summary>
		/// Source text; Tokenize copies it into TokenizerTarget.Rest and does not change it.
		/// </summary>
		private string rtf_;
		private TokenizerTargetImpl tokenizerTarget_;
		private TokenizerResultImpl tokenizerResult_;

		public Tokenizer1Impl() {
			Clear();
		}

		/// <summary>
		/// Starts with a fresh header tokenizer and no picture tokenizer, so the first passes of a
		/// new run go to the header tokenizer.
		/// </summary>
		public void Clear() {
			this.TokenizerTarget = new TokenizerTargetImpl();
			this.TokenizerResult = new TokenizerResultImpl();
			Rtf = "";
			HeaderTokenizer = new HeaderTokenizerImpl();
			PictTokenizer = null;
		}

		/// <summary>
		/// Returns true once Rest is empty, or false with failureMsg set when a pass leaves Rest no
		/// shorter. Only TokenizerResult is cleared here, so a second call without Clear keeps
		/// whichever sub-tokenizers are currently set.
		/// </summary>
		public bool Tokenize( out string failureMsg, bool isLoggingEnable ) {
			bool result = true;
			failureMsg = "";
			this.TokenizerTarget.Rest = Rtf;
			this.TokenizerResult.Clear();
			this.TokenizerResult.IsLoggingEnable = isLoggingEnable;

			// MaxValue lets the first pass through; afterwards, if a pass leaves 10 characters
			// when 10 were left before, 10 <= 10 stops the loop instead of spinning forever.
			int restLenAtFirst = int.MaxValue;
			while ( 0 < this.TokenizerTarget.Rest.Length ) {
				// ちゃんと前に進んでいるか確認することにより無限ループ防止。
				if ( restLenAtFirst <= this.TokenizerTarget.Rest.Length ) {
					// The failure message lists which sub-tokenizers are present, so the stalled
					// stage can be identified.
					StringBuilder sb = new StringBuilder();
												sb.Append( "解析に失敗しました。 " );
						if ( null != this.HeaderTokenizer ) {
													sb.Append( "header[有] " );
							if ( null != this.HeaderTokenizer.FonttblTokenizer ) {
																sb.Append( "fonttblTr[有] " );
								if ( null != this.HeaderTokenizer.FonttblTokenizer.FontTokenizer ) {
																			sb.Append( "fontTr[有] " );
									if ( null != this.HeaderTokenizer.FonttblTokenizer.FontTokenizer.FcharsetTokenizer ) {
																						sb.Append( "fcharsetTr[有] " );
									}
								}
							}
						}
											if ( null != this.PictTokenizer ) {
													sb.Append( "pictTr[有] " );
					}

					// Appends the previous and current remaining lengths plus the whole unconsumed
					// text.
					sb.Append( "処理残り　"
							+ "前回[" + restLenAtFirst + "]"
							+ "<=今回[" + this.TokenizerTarget.Rest.Length + "]"
							+ "\nrest=[" + this.TokenizerTarget.Rest + "]"
					);
					failureMsg = sb.ToString();
					result = false;
					break;
				}
				// Records the length before this pass for the next progress check.
				restLenAtFirst = this.TokenizerTarget.Rest.Length;

				// Exactly one branch runs per pass, checked in this order: header tokenizer, then
				// picture tokenizer, then the built-in matchers.
				if ( null != this.HeaderTokenizer ) {
					bool done = false;
					HeaderTokenizer.Tokenize(
							ref done,
							this.TokenizerTarget, this, TokenizerResult );
				} else if ( null != this.PictTokenizer ) {
					bool done = false;
					PictTokenizer.Tokenize(
							ref done,
							this.TokenizerTarget, this, TokenizerResult );
				} else {
					// The escaped forms \\, \{ and \} are tried before the bare braces, so an
					// escaped brace is not read as a group delimiter.
					bool done = false;

					//----

					// 以下、優先順位の高い型から上に書いていく。

									//----
					Util_Tokenizer.Literal( "\\\\", "\\", ref done  , this.TokenizerTarget, TokenizerResult );

									//----
					Util_Tokenizer.Literal( "\\{", "{", ref done  , this.TokenizerTarget, TokenizerResult );

									//----
					Util_Tokenizer.Literal( "\\}", "}", ref done  , this.TokenizerTarget, TokenizerResult );

									//----
					Util_Tokenizer.Token2( "{", ref done  , this.TokenizerTarget, TokenizerResult );

									//----
					Util_Tokenizer.Token2( "}", ref done  , this.TokenizerTarget, TokenizerResult );

									//----
					Util_Tokenizer.Token2( ";", ref done, this.TokenizerTarget, TokenizerResult );

					if ( !done && this.TokenizerTarget.Rest.StartsWith( "\\" ) ) {
								//----
						Util_Tokenizer.SjisA( ref done  , this.TokenizerTarget, TokenizerResult );

								//----
						Util_Tokenizer.Token2( "\\b0" , ref done , this.TokenizerTarget, TokenizerResult );

									//----
					Util_Tokenizer.Token2( "\\b", ref done  , this.TokenizerTarget, TokenizerResult );

								//----
						Util_Tokenizer.TokenPattern( @"^\\cf[0-9]+", ref done  , this.TokenizerTarget, TokenizerResult );

									//----
					Util_Tokenizer.Token2( "\\d", ref done  , this.TokenizerTarget, TokenizerResult );

								//----
						Util_Tokenizer.TokenPattern( @"^\\expndtw[0-9\-]+", ref done  , this.TokenizerTarget, TokenizerResult );

								//----
						Util_Tokenizer.FontNumber( ref done  , this.TokenizerTarget, TokenizerResult );

								//----
						Util_Tokenizer.TokenPattern( @"^\\fbidis", ref done  , this.TokenizerTarget, TokenizerResult );

								//----
						Util_Tokenizer.TokenPattern( @"^\\fi[0-9\-]+", ref done  , this.TokenizerTarget, TokenizerResult );

								//----
						Util_Tokenizer.FontSize( ref done  , this.TokenizerTarget, TokenizerResult );

									//----
					Util_Tokenizer.Token2( "\\fswiss", ref done  , this.TokenizerTarget, TokenizerResult );

								//----
						Util_Tokenizer.TokenPattern( @"^\\highlight[0-9]+", ref done  , this.TokenizerTarget, TokenizerResult );

									//----
					Util_Tokenizer.Token2( "\\i0", ref done  , this.TokenizerTarget, TokenizerResult );

									//----
					Util_Tokenizer.Token2( "\\i", ref done  , this.TokenizerTarget, TokenizerResult );

									//----
					Util_Tokenizer.Token2( "\\keepn", ref done  , this.TokenizerTarget, TokenizerResult );

								//----
						Util_Tokenizer.TokenPattern( @"^\\kerning[0-9]+", ref done  , this.TokenizerTarget, TokenizerResult );

								//----
						Util_Tokenizer.TokenPattern( @"^\\lang[0-9]+", ref done  , this.TokenizerTarget, TokenizerResult );

								//----
						Util_Tokenizer.TokenPattern( @"^\\li[0-9]+", ref done  , this.TokenizerTarget, TokenizerResult );

									//----
					Util_Tokenizer.Token2( "\\noline", ref done  , this.TokenizerTarget, TokenizerResult );

									//----
					Util_Tokenizer.Token2( "\\pard", ref done  , this.TokenizerTarget, TokenizerResult );

									//----
					Util_Tokenizer.Token2( "\\par", ref done  , this.TokenizerTarget, TokenizerResult );

								//----
						if ( !done ) {
							// Matching \pict hands the following passes to a new picture
							// tokenizer, because HeaderTokenizer is null in this branch.
							Util_Tokenizer.Token2( "\\pict", ref done, this.TokenizerTarget, TokenizerResult );
							if ( done ) {
								PictTokenizer = new PictTokenizerImpl();
							}
						}

								//----
						Util_Tokenizer.TokenPattern( @"^\\sa[0-9]+", ref done  , this.TokenizerTarget, TokenizerResult );

								//----
						Util_Tokenizer.TokenPattern( @"^\\sb[0-9]+", ref done  , this.TokenizerTarget, TokenizerResult );

								//----
						Util_Tokenizer.TokenPattern( @"^\\sl[0-9]+", ref done  , this.TokenizerTarget, TokenizerResult );

								//----
						Util_Tokenizer.TokenPattern( @"^\\slmult[0-9]+", ref done  , this.TokenizerTarget, TokenizerResult );

									//----
					Util_Tokenizer.Token2( "\\strike0", ref done  , this.TokenizerTarget, TokenizerResult );

									//----
					Util_Tokenizer.Token2( "\\strike", ref done  , this.TokenizerTarget, TokenizerResult );

									//----
					Util_Tokenizer.Token2( "\\tab", ref done  , this.TokenizerTarget, TokenizerResult );

									//----
					Util_Tokenizer.Token2( "\\ulnone", ref done  , this.TokenizerTarget, TokenizerResult );

									//----
					Util_Tokenizer.Token2( "\\ul", ref done  , this.TokenizerTarget, TokenizerResult );
					} else {

								//----
						
						if ( !done && this.TokenizerTarget.Rest.StartsWith( " " ) ) {

							// A leading space has no earlier token to attach to, so input that
							// begins with a space throws here.
							if ( 0 == TokenizerResult.Tokens.Count ) {
								throw new Exception( "0==this.Tokens.Count" );
							}

							// A space after a control word, or after a brace, is a delimiter. A
							// previous token starting with two backslashes is excluded from this
							// test.
							if (
									(
										this.TokenizerResult.Tokens[this.TokenizerResult.Tokens.Count - 1].Text.StartsWith( @"\" )
								&& !this.TokenizerResult.Tokens[this.TokenizerResult.Tokens.Count - 1].Text.StartsWith( @"\\" )
									)

								|| this.TokenizerResult.Tokens[this.TokenizerResult.Tokens.Count - 1].Text == @"{"
								|| this.TokenizerResult.Tokens[this.TokenizerResult.Tokens.Count - 1].Text == @"}"
							) {
								//----
								// 区切りの半角スペースは読み捨てて、空のトークンを作り、
								// 引き続きトークナイズを試行する。
								this.TokenizerResult.Tokens.Add( new Token1Impl(
									this.TokenizerResult.Indent,	//先行トークンのインデントのタブ数をそのまま適用。
									""
								) );

								// Drops the one consumed space from the front of Rest.
								int len = " ".Length;
								this.TokenizerTarget.Rest =
											this.TokenizerTarget.Rest.Substring(
									len, this.TokenizerTarget.Rest.Length - len );

								done = true;
							} else {
								// A space inside ordinary text stays in it; for example, "ab c"
								// becomes one token "ab c".
								this.TokenizerResult.Tokens[this.TokenizerResult.Tokens.Count - 1].AppendText( " " );

								int len = " ".Length;
								this.TokenizerTarget.Rest =
											this.TokenizerTarget.Rest.Substring(
									len, this.TokenizerTarget.Rest.Length - len );

								done = true;
							}
						} else {
							// Skips a CRLF pair; unlike the other matchers, this call is given
							// this tokenizer instead of the result.
							Util_Tokenizer.Ignore( ref done, "\r\n", TokenizerTarget, this );	// CRLFを無視する。

							// 万一、この下のところで何もしなかったら、無限ループになるので注意。

							if ( !done ) {
								// The last resort always consumes exactly one character, which
								// guarantees progress whenever nothing earlier matched.
								int len;

								len = 1;
								string t = this.TokenizerTarget.Rest.Substring( 0, len );
								// With no tokens yet, the empty placeholder has text that starts
								// with no backslash, so the first character is appended into it.
								if ( 0 == TokenizerResult.Tokens.Count ) {
									TokenizerResult.Tokens.Add( new Token1Impl( TokenizerResult.Indent, "" ) );
								}
								// A character joins the last token unless that token begins with a
								// backslash or is a brace, so "ab" merges into one token while
								// "\par" or "}" followed by "x" splits into two.
								string last = this.TokenizerResult.Tokens[this.TokenizerResult.Tokens.Count - 1].Text;
								if ( !last.StartsWith( @"\" ) && "{" != last && "}" != last ) {
									this.TokenizerResult.Tokens[this.TokenizerResult.Tokens.Count - 1].AppendText( t );
								} else {
									this.TokenizerResult.Tokens.Add( new Token1Impl(
										this.TokenizerResult.Indent,	//先行トークンのインデントのタブ数をそのまま適用。
										t
									) );
								}
								// Advances past the single character just stored.
								this.TokenizerTarget.Rest =
											this.TokenizerTarget.Rest.Substring(
									len, this.TokenizerTarget.Rest.Length - len );
								done = true;
							}
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Set to null elsewhere to move processing past the header stage; Tokenize only reads it.
		/// </summary>
		public HeaderTokenizerImpl HeaderTokenizer {
			get { return headerTokenizer_; }
			set { headerTokenizer_ = value; }
		}

		public PictTokenizerImpl PictTokenizer {
			get { return pictTokenizer_; }
			set { pictTokenizer_ = value; }
		}

		public string Rtf {
			get { return rtf_; }
			set { rtf_ = value; }
		}

		public TokenizerTargetImpl TokenizerTarget {
			get { return tokenizerTarget_; }
			set { tokenizerTarget_ = value; }
		}

		public TokenizerResultImpl TokenizerResult {
			get { return tokenizerResult_; }
			set { tokenizerResult_ = value; }
		}
	}
}
