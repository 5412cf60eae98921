using System;
using System.Windows.Forms;
using System.Drawing;

using Galdetec.Lib;

using Console = System.Console;

namespace Galdetec.RichCombo
{
    public partial class UcRichCanvas
    {
        /// <summary>必要なデザイナ変数です。</summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>使用中のリソースをすべてクリーンアップします。</summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナ生成のコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // UcRichCanvas
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.DoubleBuffered = true;
            this.Name = "UcRichCanvas";
            this.Size = new System.Drawing.Size(303, 301);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.UcRichCanvas_Paint);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.UcRichCanvas_KeyDown);
            this.Leave += new System.EventHandler(this.UcRichCanvas_Leave);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.UcRichCanvas_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.UcRichCanvas_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.UcRichCanvas_MouseUp);
            this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.UcRichCanvas_PreviewKeyDown);
            this.Resize += new System.EventHandler(this.UcRichCanvas_Resize);
            this.ResumeLayout(false);

        }

        #endregion

        // ========
        /// <summary>
        /// マウスボタンが押されているか。
        /// </summary>
        private bool isMouseDown_ = false;
        /// <summary>
        /// マウスボタンが押されているか。
        /// </summary>
        public bool IsMouseDown
        {
            get { return this.isMouseDown_; }
            set { this.isMouseDown_ = value; }
        }

        // ========
        /// <summary>
        /// 選択範囲をドラッグして移動しているか。
        /// </summary>
        private bool isDraggingHighlight_ = false;
        /// <summary>
        /// 選択範囲をドラッグして移動しているか。
        /// </summary>
        public bool IsDraggingHighlight
        {
            get { return isDraggingHighlight_; }
        }
        /// <summary>
        /// 選択範囲をドラッグして移動しているかを設定する。
        /// </summary>
        public void SetDraggingHighlight(bool value)
        {
            this.isDraggingHighlight_ = value;
        }

        // ========
        /// <summary>ハイライト機能</summary>
        private HighlightImpl highlight_;
        /// <summary>ハイライト機能</summary>
        public HighlightImpl Highlight
        {
            get { return highlight_; }
        }

        // ========
        /// <summary>
        ///	リッチテキストドキュメント全体。
        /// </summary>
        private DocumentViewImpl docView_;

        /// <summary>
        ///	リッチテキストドキュメント全体。
        /// </summary>
        public DocumentViewImpl DocView
        {
            set { this.docView_ = value; }
            get { return this.docView_; }
        }

        // ========
        /// <summary>
        /// カーソル位置に表示される入力ボックス。
        /// </summary>
        private TextBox textBox_;

        /// <summary>
        /// カーソル位置に表示される入力ボックス。
        /// </summary>
        public TextBox TextBox
        {
            set { this.textBox_ = value; }
            get { return this.textBox_; }
        }

        // ========
        /// <summary>
        /// 仮想スクロールパネル。
        /// </summary>
        private ScrollpaneImpl scrollpane_;

        /// <summary>
        /// 仮想スクロールパネル。
        /// </summary>
        public ScrollpaneImpl Scrollpane
        {
            set { this.scrollpane_ = value; }
            get { return this.scrollpane_; }
        }
    }
}
