/*
 * Interprets the tokens of one RTF picture group. Size control words and hex picture data go into
 * a PictSpanBuilderImpl that the parser owns, and on the closing brace the built picture span is
 * added to the result document's span list. Every token that reaches Parse is marked understood,
 * so an unknown control word is only logged and then dropped.
 */
using System.Text.RegularExpressions;
using Galdetec.RichCombo;

namespace Galdetec.RichCombo{
public class PictParserImpl{
	/// <summary>
	/// Created once with the parser; all size values and hex data of the current picture collect
	/// here until the closing brace.
	/// </summary>
	private PictSpanBuilderImpl pictSpanBuilder_;
	public PictParserImpl(){
		this.pictSpanBuilder_=new PictSpanBuilderImpl();
	}
	public void Parse(Token1Impl token, ref bool isUnderstand, SemanticParser1Impl pr){
		if(token.Text.StartsWith("\\")){
			if(token.Text=="\\wmetafile8"){
				if(pr.IsLoggingEnable){
					pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent)+"　※無視");
				}
				isUnderstand=true;
			}else if(token.Text.StartsWith("\\picwgoal")){
				// Only the digits right after the word are taken, and the loop stops after the
				// first match. A value that overflows int leaves the earlier setting as it was.
				// E.g. "\picwgoal1440" sets Picwgoal to 1440.
				MatchCollection matches=Regex.Matches(token.Text,@"^\\picwgoal([0-9]+)");
				foreach(Match m in matches){
					int width;
					if(int.TryParse(m.Groups[1].Value,out width)){
						this.PictSpanBuilder.Picwgoal=width;
					}
					break;
				}
				if(pr.IsLoggingEnable){
					pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent)+"　※画像横幅のゴールか？");
				}
				isUnderstand=true;
			}else if(token.Text.StartsWith("\\pichgoal")){
				MatchCollection matches=Regex.Matches(token.Text,@"^\\pichgoal([0-9]+)");
				foreach(Match m in matches){
					int height;
					if(int.TryParse(m.Groups[1].Value,out height)){
						this.PictSpanBuilder.Pichgoal=height;
					}
					break;
				}
				if(pr.IsLoggingEnable){
					pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent)+"　※画像縦幅のゴールか？");
				}
				isUnderstand=true;
			}else if(token.Text.StartsWith("\\picw")){
				MatchCollection matches=Regex.Matches(token.Text,@"^\\picw([0-9]+)");
				foreach(Match m in matches){
					int width;
					if(int.TryParse(m.Groups[1].Value,out width)){
						this.PictSpanBuilder.Picw=width;
					}
					break;
				}
				if(pr.IsLoggingEnable){
					pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent)+"　※画像横幅か？");
				}
				isUnderstand=true;
			}else if(token.Text.StartsWith("\\pich")){
				MatchCollection matches=Regex.Matches(token.Text,@"^\\pich([0-9]+)");
				foreach(Match m in matches){
					int height;
					if(int.TryParse(m.Groups[1].Value,out height)){
						this.PictSpanBuilder.Pich=height;
					}
					break;
				}
				if(pr.IsLoggingEnable){
					pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent)+"　※画像縦幅か？");
				}
				isUnderstand=true;
			}else if(token.Text.StartsWith("\\")){
				if(pr.IsLoggingEnable){
					pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent)+"　※無視");
				}
				isUnderstand=true;
			}
		}else if(token.Text=="}"){
			// The span is built only when the document's current picture parser has a builder;
			// PictP is set to null afterwards whether or not a span was added.
			if(null!=pr.DocumentP.PictP.PictSpanBuilder){
				pr.ResultDocView.Model.SpanList.Add(pr.DocumentP.PictP.PictSpanBuilder.ToPictSpan());
			}
			pr.DocumentP.PictP=null;
			if(pr.IsLoggingEnable){
				pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent)+"　※終わりのかっこ");
			}
			isUnderstand=true;
		}else{
			// Any other token is taken as part of the picture's hex data and appended as it
			// stands.
			this.PictSpanBuilder.AppendWindowsMetafile(token.Text);
			pr.Log.AppendLine(Util_Tokenizer.Indent(token.Indent)+"　※１６進数文字列か？");
			isUnderstand=true;
		}
	}
	public PictSpanBuilderImpl PictSpanBuilder{
		get{
			return this.pictSpanBuilder_;
		}
	}
}}
