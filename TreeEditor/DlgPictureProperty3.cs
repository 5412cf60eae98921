/*
 * Hosts one UcPictureProperty3 control in a dialog and keeps it stretched over the whole client
 * area. FitSize runs on Load and on every Resize, which replaces the designer placement at (2,12)
 * with the client rectangle. When the dialog is first shown, the control's RefreshImgFolder is
 * called. Callers reach the hosted control through the UcPictureProperty3 property.
 */
namespace TreeEditor {
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public class DlgPictureProperty3: Form {
		/// <summary>名前 ucPictureProperty31: 設定を呼び出して表示する対象を知りたい</summary>
		private UcPictureProperty3 ucPictureProperty31;
		
		public UcPictureProperty3 UcPictureProperty3 { get { return this.ucPictureProperty31; } }

		/// <summary>名前 components: メンバの初期化に利用する</summary>
		private System.ComponentModel.IContainer components = null;
		
		public DlgPictureProperty3() {
			InitializeComponent();
		}
		
		/// <summary>名前 DlgPictureProperty3_Resize: ウィンドウがリサイズされたときのイベント</summary>
		private void DlgPictureProperty3_Resize(object sender, EventArgs e) {
			this.FitSize();
		}
		
		/// <summary>名前 FitSize: サイズを大きさに合わせる(全画面で出るように)</summary>
		public void FitSize() {
			// The rectangle starts at (0,0) and takes the full client size, so with the designer's
			// 800x546 client the control becomes 800x546 instead of 786x508.
			this.ucPictureProperty31.Bounds = new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height);
		}
		
		/// <summary>名前 DlgPictureProperty3_Load: ダイアログが読み込まれたとき</summary>
		private void DlgPictureProperty3_Load(object sender, EventArgs e) {
			FitSize();
		}
		
		/// <summary>名前 DlgPictureProperty3_Shown: ダイアログが表示されたとき</summary>
		private void DlgPictureProperty3_Shown(object sender, EventArgs e) {
			// Shown fires after Load, so the control already fills the dialog when
			// RefreshImgFolder is called.
			this.UcPictureProperty3.RefreshImgFolder();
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
			this.ucPictureProperty31 = new UcPictureProperty3();
			this.SuspendLayout();
			// 
			// ucPictureProperty31
			// 
			this.ucPictureProperty31.Border = false;
			this.ucPictureProperty31.Column = 0;
			this.ucPictureProperty31.Columns = 1;
			this.ucPictureProperty31.Location = new System.Drawing.Point(2, 12);
			this.ucPictureProperty31.Mark = "[0]";
			this.ucPictureProperty31.Name = "ucPictureProperty31";
			this.ucPictureProperty31.Row = 0;
			this.ucPictureProperty31.Rows = 1;
			this.ucPictureProperty31.Size = new System.Drawing.Size(786, 508);
			this.ucPictureProperty31.TabIndex = 0;
			this.ucPictureProperty31.Zoom = 1D;
			// 
			// DlgPictureProperty3
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(800, 546);
			this.Controls.Add(this.ucPictureProperty31);
			this.Name = "DlgPictureProperty3";
			this.Text = "画像モード3\u3000プロパティー";
			this.Load += new System.EventHandler(this.DlgPictureProperty3_Load);
			this.Shown += new System.EventHandler(this.DlgPictureProperty3_Shown);
			this.Resize += new System.EventHandler(this.DlgPictureProperty3_Resize);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
