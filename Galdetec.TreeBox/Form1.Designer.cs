namespace Galdetec.TreeBox
{
    partial class Form1
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            SprTreeboxImpl sprTreeboxImpl1 = new SprTreeboxImpl();
            ImageList2 imageList23 = new ImageList2();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.ucTreeCanvas1 = new UcTreeCanvas();
            this.SuspendLayout();
            // 
            // ucTreeCanvas1
            // 
            this.ucTreeCanvas1.Contextmenu2 = null;
            this.ucTreeCanvas1.Location = new System.Drawing.Point(0, 0);
            this.ucTreeCanvas1.Name = "ucTreeCanvas1";
            this.ucTreeCanvas1.Size = new System.Drawing.Size(392, 395);
            this.ucTreeCanvas1.TabIndex = 0;
            imageList23.ImageMap = ((System.Collections.Generic.Dictionary<string, System.Drawing.Image>)(resources.GetObject("imageList23.ImageMap")));
            sprTreeboxImpl1.ImageList2 = imageList23;
            sprTreeboxImpl1.ListiconFolder = null;
            sprTreeboxImpl1.ListWidth = 0;
            this.ucTreeCanvas1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ucTreeCanvas1_MouseDown);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(564, 531);
            this.Controls.Add(this.ucTreeCanvas1);
            this.Name = "Form1";
            this.Text = "Form1";
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            this.ResumeLayout(false);

        }

        #endregion

        private UcTreeCanvas ucTreeCanvas1;
    }
}
