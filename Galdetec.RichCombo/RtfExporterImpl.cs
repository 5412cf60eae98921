/*
 * Serialises the rich combo's span list into an RTF string in three passes over the spans. The
 * first pass builds a font table from the distinct font names of string spans, the second a color
 * table from their non-black text and non-white background colors, and the third the body. The
 * exporter's own properties hold the current formatting and act as running state across spans: a
 * control word is written only when a span differs from that state. Only the constructor and
 * Export set this state, so a second Export on the same instance starts from the formatting of the
 * previous call's last string span.
 */
using System;
using System.Drawing;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using Galdetec.RichCombo;

namespace Galdetec.RichCombo{
public class RtfExporterImpl{
	private bool isBold_;
	private bool isItalic_;
	private bool isUnderline_;
	private bool isStrike_;
	private int fontNum_;
	/// <summary>
	/// Font size in half points, as RTF \fs expects; 24 means 12 points.
	/// </summary>
	private int fontHalfsize_;
	private Color foreColor_;
	private Color backColor_;
	public RtfExporterImpl(){
		// Starting state is 12-point black on white with no styles, so the first span writes only
		// what differs from these.
		this.FontHalfsize=24;
		this.ForeColor=Color.Black;
		this.BackColor=Color.White;
	}
	public string Export(UcRichCombo ucRc){
		StringBuilder sb=new StringBuilder();
		sb.Append(@"{");
		sb.Append(ucRc.UcRichCanvas1.DocView.Model.RtfSource.Header1_rtfVersion);
		sb.Append(ucRc.UcRichCanvas1.DocView.Model.RtfSource.Header3_characterSet);
		sb.Append(ucRc.UcRichCanvas1.DocView.Model.RtfSource.Header5_deffont);
		List<FontinfoImpl> fontList=new List<FontinfoImpl>();
		sb.Append(@"{");
		{
			sb.Append(@"\fonttbl");
			// Fonts are numbered in order of first appearance. A name already in fontList is
			// skipped, so each name gets one \f number.
			int fontNum=0;
			foreach(Span span in ucRc.UcRichCanvas1.DocView.Model.SpanList){
				if(span is StringSpanViewImpl){
					StringSpanViewImpl str=(StringSpanViewImpl)span;
					FontinfoImpl newElm=new FontinfoImpl();
					newElm.Name=str.Model.Font.Name;
					bool isExists=false;
					foreach(FontinfoImpl elm in fontList){
						if(null!=elm && newElm.Equals(elm)){
							isExists=true;
							break;
						}
					}
					if(!isExists){
						sb.Append(@"{");
						sb.Append(@"\f"+fontNum);
						sb.Append(@"\fnil");
						// \fcharset128 marks every font as Shift-JIS, the same encoding
						// Util_Escape.SjisEscapeCh is called for when names and text are written.
						sb.Append(@"\fcharset128");
						sb.Append(" ");
						foreach(char ch in newElm.Name.ToCharArray()){
							string code;
							if(Util_Escape.SjisEscapeCh(ch,out code)){
								sb.Append(code);
							}else{
								// A character that cannot be escaped is written as visible marker
								// text, and the export still completes.
								sb.Append("変換失敗（"+ch+"）");
							}
						}
						sb.Append(";");
						sb.Append(@"}");
						fontList.Add(newElm);
						fontNum++;
					}
				}
			}
		}
		sb.AppendLine(@"}");
		// Colors are added once per span and repeats are kept, so one color can occur several
		// times in the table; the lookups below take its first index.
		List<Color> colorList=new List<Color>();
		foreach(Span span in ucRc.UcRichCanvas1.DocView.Model.SpanList){
			if(span is StringSpanViewImpl){
				StringSpanViewImpl str=(StringSpanViewImpl)span;
				if(
					str.Model.ForeColor.R==0 && str.Model.ForeColor.G==0 && str.Model.ForeColor.B==0
				){
					//黒
				}else{
					colorList.Add(str.Model.ForeColor);
				}
				if(
					str.Model.BackColor.R==255 && str.Model.BackColor.G==255 && str.Model.BackColor.B==255
				){
					//白
				}else{
					colorList.Add(str.Model.BackColor);
				}
			}
		}
		if(0<colorList.Count){
			sb.Append(@"{");
			sb.Append(@"\colortbl");
			// The ";" right after \colortbl makes entry 0 the empty default, so the listed colors
			// are numbered from 1.
			sb.Append(@";");
			foreach(Color colr in colorList){
				sb.Append(@"\red"+colr.R);
				sb.Append(@"\green"+colr.G);
				sb.Append(@"\blue"+colr.B);
				sb.Append(@";");
			}
			sb.Append(@"}");
		}
		// The placeholder at index 0 lines up list indexes with table numbers. With red and blue
		// in the list the table is ";red;blue;", red is found at index 1, and it is written as
		// \cf1.
		colorList.Insert(0,Color.Transparent);
		sb.Append(@"\viewkind4");
		sb.Append(@"\uc1");
		sb.Append(@"\pard");
		foreach(Span span in ucRc.UcRichCanvas1.DocView.Model.SpanList){
			if(span is StringSpanViewImpl){
				StringSpanViewImpl str=(StringSpanViewImpl)span;
				// Black, tested by RGB only, is written as \cf0, the default entry; any other
				// color is looked up in colorList.
				if(this.ForeColor!=str.Model.ForeColor){
					if(
						!(str.Model.ForeColor.R==0 && str.Model.ForeColor.G==0 && str.Model.ForeColor.B==0)
					){
						int index=0;
						int colorNum=-1;
						foreach(Color colr in colorList){
							if(str.Model.ForeColor==colr){
								colorNum=index;
								break;
							}
							index++;
						}
						if(0<=colorNum){
							sb.Append(@"\cf"+colorNum);
						}else{
							sb.Append("(字赤"+str.Model.ForeColor.R+"、緑"+str.Model.ForeColor.G+"、青"+str.Model.ForeColor.B+")");
						}
					}else{
						sb.Append(@"\cf0");
					}
					this.ForeColor=str.Model.ForeColor;
				}
				// White backgrounds map to \highlight0 in the same way that black text maps to
				// \cf0.
				if(this.BackColor!=str.Model.BackColor){
					if(
						!(str.Model.BackColor.R==255 && str.Model.BackColor.G==255 && str.Model.BackColor.B==255)
					){
						int index=0;
						int colorNum=-1;
						foreach(Color colr in colorList){
							if(str.Model.BackColor==colr){
								colorNum=index;
								break;
							}
							index++;
						}
						if(0<=colorNum){
							sb.Append(@"\highlight"+colorNum);
						}else{
							sb.Append("(背赤"+str.Model.BackColor.R+"、緑"+str.Model.BackColor.G+"、青"+str.Model.BackColor.B+")");
						}
					}else{
						sb.Append(@"\highlight0");
					}
					this.BackColor=str.Model.BackColor;
				}
				if(this.IsUnderline!=str.Model.Font.Underline){
					if(str.Model.Font.Underline){
						sb.Append(@"\ul");
					}else{
						sb.Append(@"\ulnone");
					}
					this.IsUnderline=str.Model.Font.Underline;
				}
				if(this.IsBold!=str.Model.Font.Bold){
					if(str.Model.Font.Bold){
						sb.Append(@"\b");
					}else{
						sb.Append(@"\b0");
					}
					this.IsBold=str.Model.Font.Bold;
				}
				if(this.IsItalic!=str.Model.Font.Italic){
					if(str.Model.Font.Italic){
						sb.Append(@"\i");
					}else{
						sb.Append(@"\i0");
					}
					this.IsItalic=str.Model.Font.Italic;
				}
				if(this.IsStrike!=str.Model.Font.Strikeout){
					if(str.Model.Font.Strikeout){
						sb.Append(@"\strike");
					}else{
						sb.Append(@"\strike0");
					}
					this.IsStrike=str.Model.Font.Strikeout;
				}
				{
					// Finds the span's font number by name. \f is written for every string span,
					// even when the font did not change.
					int fontNum=0;
					FontinfoImpl newElm=new FontinfoImpl();
					newElm.Name=str.Model.Font.Name;
					int fonts=-1;
					foreach(FontinfoImpl elm in fontList){
						if(null!=elm && newElm.Equals(elm)){
							fonts=fontNum;
						}
						fontNum++;
					}
					if(0<=fonts){
						this.FontNum=fonts;
						sb.Append(@"\f"+fonts);
					}
				}
				// str.FontHalfsize goes straight into \fs, so it must already be in half points.
				if(this.FontHalfsize!=str.FontHalfsize){
					sb.Append(@"\fs"+(str.FontHalfsize));
					this.FontHalfsize=str.FontHalfsize;
				}
				foreach(CharViewImpl chr in str.Model.Text){
					// Newlines become \par and tabs become \tab; the "\n" after them only breaks
					// lines in the RTF source, and RTF readers ignore it.
					if(chr.Model.IsNewline){
						sb.Append(@"\par"+"\n");
					}else if('\t'==chr.Model.Value){
						sb.Append(@"\tab"+"\n");
					}else{
						string code;
						if(Util_Escape.SjisEscapeCh(chr.Model.Value,out code)){
							sb.Append(code);
						}else{
							sb.Append("変換失敗（"+chr.Model.Value+"）");
						}
					}
				}
			}else if(span is PictSpanViewImpl){
				// Picture and control-word spans are copied in as ready RTF text and do not update
				// the running format state.
				sb.Append(((PictSpanViewImpl)span).ModelRtf.GetRtf());
			}else if(span is CtrlwardSpanImpl){
				CtrlwardSpanImpl ctrlwardSpan=(CtrlwardSpanImpl)span;
				foreach(CtrlwardChImpl ch in ctrlwardSpan.CtrlwardList){
					sb.Append(ch.Name);
				}
			}else{
				// Any other kind of span falls back to its ToString text.
				sb.Append(span.ToString());
			}
		}
		sb.Append(@"\par");
		sb.Append(@"}");
		return sb.ToString();
	}
	public bool IsBold{
		get{
			return this.isBold_;
		}
		set{
			this.isBold_=value;
		}
	}
	public bool IsItalic{
		get{
			return this.isItalic_;
		}
		set{
			this.isItalic_=value;
		}
	}
	public bool IsUnderline{
		get{
			return this.isUnderline_;
		}
		set{
			this.isUnderline_=value;
		}
	}
	public bool IsStrike{
		get{
			return this.isStrike_;
		}
		set{
			this.isStrike_=value;
		}
	}
	public int FontNum{
		get{
			return this.fontNum_;
		}
		set{
			this.fontNum_=value;
		}
	}
	public int FontHalfsize{
		get{
			return this.fontHalfsize_;
		}
		set{
			this.fontHalfsize_=value;
		}
	}
	public Color ForeColor{
		get{
			return this.foreColor_;
		}
		set{
			this.foreColor_=value;
		}
	}
	public Color BackColor{
		get{
			return this.backColor_;
		}
		set{
			this.backColor_=value;
		}
	}
}}
