/*
 * Splits the text of a picture group into tokens and consumes the matched text from tgt.Rest. It
 * recognises escaped backslashes and braces, braces, semicolons, the picture size control words,
 * \wmetafile8, spaces, and runs of lowercase hex digits. Taking a closing brace clears
 * tr.PictTokenizer. An unrecognised control word only brings up a message box.
 */
using Galdetec.RichCombo;
using System.Windows.Forms;

namespace Galdetec.RichCombo{
public class PictTokenizerImpl{
	public PictTokenizerImpl(){}
	public void Tokenize(ref bool isTokenized,TokenizerTargetImpl tgt,Tokenizer1Impl tr,TokenizerResultImpl rslt){
		Util_Tokenizer.Literal("\\\\","\\",ref isTokenized,tgt,rslt);
		Util_Tokenizer.Literal("\\{","{",ref isTokenized,tgt,rslt);
		Util_Tokenizer.Literal("\\}","}",ref isTokenized,tgt,rslt);
		Util_Tokenizer.Token2("{",ref isTokenized,tgt,rslt);
		if(!isTokenized){
			// Tried only when nothing earlier matched, so an escaped "\}" is not mistaken for the
			// end of the group.
			Util_Tokenizer.Token2("}",ref isTokenized,tgt,rslt);
			if(isTokenized){
				tr.PictTokenizer=null;
			}
		}
		Util_Tokenizer.Token2(";",ref isTokenized,tgt,rslt);
		if(!isTokenized&&tgt.Rest.StartsWith("\\")){
			// Each pattern needs at least one digit right after the word, so "\picwgoal720" fails
			// the \picw pattern (the next character is 'g') and is taken by the goal pattern.
			Util_Tokenizer.TokenPattern(@"^\\picw[0-9]+",ref isTokenized,tgt,rslt);
			Util_Tokenizer.TokenPattern(@"^\\pich[0-9]+",ref isTokenized,tgt,rslt);
			Util_Tokenizer.TokenPattern(@"^\\picwgoal[0-9]+",ref isTokenized,tgt,rslt);
			Util_Tokenizer.TokenPattern(@"^\\pichgoal[0-9]+",ref isTokenized,tgt,rslt);
			Util_Tokenizer.Token2(@"\wmetafile8",ref isTokenized,tgt,rslt);
			if(!isTokenized){
				MessageBox.Show("未登録の制御文字が始まりました。["+tgt.Rest+"]","情報");
			}
		}else if(!isTokenized&&tgt.Rest.StartsWith(" ")){
			// A leading space has no token to attach to, hence the exception.
			if(0==rslt.Tokens.Count){
				throw new System.Exception("0==this.Tokens.Count");
			}
			// After a control word or a brace, a space is only a delimiter: it is consumed and an
			// empty token is added. After other text it becomes part of that token, so "ab"
			// followed by a space gives "ab ".
			if((rslt.Tokens[rslt.Tokens.Count-1].Text.StartsWith(@"\")&&!rslt.Tokens[rslt.Tokens.Count-1].Text.StartsWith(@"\\"))||"{"==rslt.Tokens[rslt.Tokens.Count-1].Text||"}"==rslt.Tokens[rslt.Tokens.Count-1].Text){
				rslt.Tokens.Add(new Token1Impl(rslt.Indent,""));
				int length=" ".Length;
				tgt.Rest=tgt.Rest.Substring(length,tgt.Rest.Length-length);
				isTokenized=true;
			}else{
				rslt.Tokens[rslt.Tokens.Count-1].AppendText(" ");
				int length=" ".Length;
				tgt.Rest=tgt.Rest.Substring(length,tgt.Rest.Length-length);
				isTokenized=true;
			}
		}else{
			Util_Tokenizer.Ignore(ref isTokenized,"\r\n",tgt,tr);
			if(!isTokenized){
				Util_Tokenizer.TokenPattern(@"^[0-9a-f]+",ref isTokenized,tgt,rslt);
			}
			if(!isTokenized){
				// Fallback for any other single character. It is appended to the last token unless
				// that token is a control word, in which case it starts a new token, so the name
				// of a control word is never extended.
				int len=1;
				string s=tgt.Rest.Substring(0,len);
				if(0==rslt.Tokens.Count){
					rslt.Tokens.Add(new Token1Impl(rslt.Indent,""));
				}
				if(!rslt.Tokens[rslt.Tokens.Count-1].Text.StartsWith("\\")){
					rslt.Tokens[rslt.Tokens.Count-1].AppendText(s);
				}else{
					rslt.Tokens.Add(new Token1Impl(rslt.Indent,s));
				}
				tgt.Rest=tgt.Rest.Substring(len,tgt.Rest.Length-len);
				isTokenized=true;
			}
		}
	}
}}
