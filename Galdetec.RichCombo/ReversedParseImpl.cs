/*
 * Rebuilds RTF from the span list of the canvas control and loads it into the rich text box of the
 * same control. When asked, it first writes a readable log of the spans to SemanticTxt: one
 * numbered line per text span with its font, a numbered color list, and one entry per span telling
 * its kind. The RTF itself is produced by RtfExporterImpl, shown as text in Rtf2Txt and then
 * assigned to RichTextBox1. If the rich text box rejects that text, the error is shown in a
 * message box instead of being thrown.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Galdetec.RichCombo
{
    /// <summary>
    /// RTF⇒テキスト変換
    /// </summary>
    public class ReversedParseImpl
    {
        /// <summary>
        /// ImplLib.ReversedParseImpl
        /// </summary>
        public ReversedParseImpl()
        {
        }


        /// <summary>
        /// ※ここでスパンリストの書き換え
        /// 
        /// 新テキストエリアから、RTF文字列に変換します。
        /// エラーの時は、ポップアップ表示します。
        /// </summary>
        /// <param name="ucRc">スパンリスト</param>
        /// <param name="isSemanticLogging">分析ログを出力するならtrue</param>
        public void Parse(UcRichCombo ucRc, bool isSemanticLogging)
        {
            // 記録
            ucRc.SemanticTxt.Clear();

            // The log is built only on request; the export below runs either way, and SemanticTxt
            // is left empty when logging is off.
            if (isSemanticLogging)
            {
                #region (1)分析ログ

                {
                    StringBuilder sb = new StringBuilder();

                    // ----------
                    //
                    // 新フォントテーブル
                    //
                    // ----------

                    sb.AppendLine("┌──────────┐新フォントテーブル");

                    List<FontinfoImpl> fontinfoList = new List<FontinfoImpl>();

                    {
                        // Numbering starts at 1 and counts only text spans; picture and control
                        // word spans are skipped in this list.
                        int span_number = 1;
                        foreach (Span span in ucRc.UcRichCanvas1.DocView.Model.SpanList)
                        {
                            if (span is StringSpanViewImpl)
                            {
                                StringSpanViewImpl strSpn = (StringSpanViewImpl)span;

                                sb.AppendLine("（" + span_number + "）family[" + strSpn.Model.Font.FontFamily.Name + "]　name[" + strSpn.Model.Font.Name + "]");

                                span_number++;
                            }
                        }
                    }

                    sb.AppendLine("└──────────┘");

                    // ----------
                    //
                    // 新カラーリスト
                    //
                    // ----------

                    sb.AppendLine("┌──────────┐新カラーリスト");
                    // Entry 0 is written first and left empty, so the first listed color gets
                    // number 1.
                    int color_number = 0;
                    sb.AppendLine("[" + color_number + "]　※先頭要素[0]は空にします。");
                    color_number++;

                    {
                        foreach (Span span in ucRc.UcRichCanvas1.DocView.Model.SpanList)
                        {
                            if (span is StringSpanViewImpl)
                            {
                                StringSpanViewImpl strSpn = (StringSpanViewImpl)span;

                                // A pure black foreground gets no entry. Example: a span with red
                                // text on white gets one entry, a span with black text on yellow
                                // gets one entry for its background.
                                if ((0 == strSpn.Model.ForeColor.R) && (0 == strSpn.Model.ForeColor.G) && (0 == strSpn.Model.ForeColor.B))
                                {

                                }
                                else
                                {
                                    sb.AppendLine("[" + color_number + "]　前景色　R[" + strSpn.Model.ForeColor.R + "]　G[" + strSpn.Model.ForeColor.G + "]　B[" + strSpn.Model.ForeColor.B + "]");
                                    color_number++;
                                }

                                // A pure white background gets no entry, so a black-on-white span
                                // adds nothing to the list.
                                if ((255 == strSpn.Model.BackColor.R) && (255 == strSpn.Model.BackColor.G) && (255 == strSpn.Model.BackColor.B))
                                {

                                }
                                else
                                {
                                    sb.AppendLine("[" + color_number + "]　背景色　R[" + strSpn.Model.BackColor.R + "]　G[" + strSpn.Model.BackColor.G + "]　B[" + strSpn.Model.BackColor.B + "]");
                                    color_number++;
                                }
                            }
                        }
                    }

                    sb.AppendLine("└──────────┘");

                    // ----------
                    //
                    // メインテキスト
                    //
                    // ----------

                    {
                        // Every span gets a two-line entry: its text or a placeholder mark, then
                        // its kind; a null entry is reported rather than skipped.
                        foreach (Span span in ucRc.UcRichCanvas1.DocView.Model.SpanList)
                        {
                            if (null == span)
                            {
                                // ※スパンリストが空とかだと、ここに来る
                                sb.AppendLine("ヌル");
                                sb.AppendLine("　　※エラー？");
                            }
                            else if (span is StringSpanViewImpl)
                            {
                                StringSpanViewImpl strSpn = (StringSpanViewImpl)span;

                                sb.AppendLine(strSpn.ToString());
                                sb.AppendLine("　　※テキスト");
                            }
                            else if (span is PictSpanViewImpl)
                            {
                                sb.AppendLine("□");
                                sb.AppendLine("　　※画像");
                            }
                            else if (span is CtrlwardSpanImpl)
                            {
                                sb.AppendLine("□");
                                sb.AppendLine("　　※制御ワード");
                            }
                            else
                            {
                                sb.AppendLine("？");
                                sb.AppendLine("　　※不明なスパン：　[" + span.GetType().Name + "]");
                            }
                        }
                    }


                    ucRc.SemanticTxt.Text = sb.ToString();
                }
                #endregion
            }

            #region (2)パース

            {
                ucRc.TokenizerTxt.Clear();

                // ----------
                //
                // RTF変換
                //
                // ----------

                RtfExporterImpl exporter = new RtfExporterImpl();
                // The exported RTF is kept in Rtf2Txt, so it stays visible even when the rich text
                // box rejects it.
                ucRc.Rtf2Txt.Text = exporter.Export(ucRc);

                // ----------
                //
                // 結果をテキスト領域へ出力
                //
                // ----------

                ucRc.RichTextBox1.Clear();

                try
                {
                    // The box is cleared first, so after a failed assignment it stays empty.
                    ucRc.RichTextBox1.Rtf = ucRc.Rtf2Txt.Text;

                }
                catch (Exception err)
                {
                    // The dialog is owned by the control and shows only the exception message; the
                    // method then returns normally.
                    MessageBox.Show(
                        ucRc,
                        "メッセージ=" + err.Message,
                        "新テキストエリア→RTF　変換中のエラー",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error
                    );
                }

            }
            #endregion
        }
    }
}
