/*
 * Shows formatted text that the user cannot edit, inside a user control. The Rtf property reads
 * and writes the inner RichTextBox directly. FitSize runs on Load and on every Resize so the box
 * covers the whole client area instead of its designer bounds of 100x96 at (79,208).
 */
namespace TreeEditor {
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public class UcReadonly: UserControl {
		/// <summary>名前 richTextBox2: 読み取り専用の書式付きテクストを表示する</summary>
		private RichTextBox richTextBox2;
		
		/// <summary>
		/// Setting this replaces the box's entire formatted content, and getting it returns the
		/// current content as RTF markup.
		/// </summary>
		public string Rtf { get { return richTextBox2.Rtf; } set { richTextBox2.Rtf = value; } }
	
		/// <summary>名前 components: メンバの初期化に利用する</summary>
		private System.ComponentModel.IContainer components = null;
		
		public UcReadonly() {
			InitializeComponent();
		}
		
		private void UcReadonly_Load(object sender, EventArgs e) {
			this.FitSize();
		}
		
		/// <summary>名前 FitSize: サイズを大きさに合わせる(全画面で出るように)</summary>
		private void FitSize() {
			// For the designer's 470x487 control, the box becomes 470x487 at the origin.
			this.richTextBox2.Bounds = new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height);
			this.richTextBox2.Width = this.ClientSize.Width;
		}
		
		private void UcReadonly_Resize(object sender, EventArgs e) {
			this.FitSize();
		}
		
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			this.richTextBox2 = new RichTextBox();
			this.SuspendLayout();
			// 
			// richTextBox2
			// 
			this.richTextBox2.Location = new System.Drawing.Point(79, 208);
			this.richTextBox2.Name = "richTextBox2";
			this.richTextBox2.ReadOnly = true;
			this.richTextBox2.Size = new System.Drawing.Size(100, 96);
			this.richTextBox2.TabIndex = 0;
			this.richTextBox2.Text = "";
			// 
			// UcReadonly
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.richTextBox2);
			this.Name = "UcReadonly";
			this.Size = new System.Drawing.Size(470, 487);
			this.Load += new System.EventHandler(this.UcReadonly_Load);
			this.Resize += new System.EventHandler(this.UcReadonly_Resize);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
