namespace TreeEditor
{
    partial class UcPictureProperty3
    {
        /// <summary> 
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true、破棄しない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナーで生成されたコード

        /// <summary> 
        /// デザイナー サポートに必要なメソッドです。
        /// このメソッドの内容をコード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.markTxt = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.okBtn = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.rowsTxt = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.columnsTxt = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.rowTxt = new System.Windows.Forms.TextBox();
            this.columnTxt = new System.Windows.Forms.TextBox();
            this.clearCropBtn = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.borderChk = new System.Windows.Forms.CheckBox();
            this.label12 = new System.Windows.Forms.Label();
            this.zoomTxt = new System.Windows.Forms.TextBox();
            this.clearZoomBtn = new System.Windows.Forms.Button();
            this.imgFolderTxt = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.fileTxt = new System.Windows.Forms.TextBox();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // markTxt
            // 
            this.markTxt.Location = new System.Drawing.Point(177, 36);
            this.markTxt.Name = "markTxt";
            this.markTxt.Size = new System.Drawing.Size(206, 19);
            this.markTxt.TabIndex = 1;
            this.markTxt.Text = "[0]";
            this.markTxt.KeyDown += new System.Windows.Forms.KeyEventHandler(this.markTxt_KeyDown);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(389, 39);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(228, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "というキャプションの下に次の画像を配置します。";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(35, 39);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(136, 12);
            this.label1.TabIndex = 5;
            this.label1.Text = "テキストエリアに書かれている";
            // 
            // okBtn
            // 
            this.okBtn.Location = new System.Drawing.Point(478, 356);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 11;
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(264, 58);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(32, 12);
            this.label4.TabIndex = 7;
            this.label4.Text = "マーク";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(78, 317);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(63, 12);
            this.label5.TabIndex = 10;
            this.label5.Text = "１コマ切抜き";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(55, 381);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(29, 12);
            this.label6.TabIndex = 11;
            this.label6.Text = "行数";
            // 
            // rowsTxt
            // 
            this.rowsTxt.Location = new System.Drawing.Point(90, 378);
            this.rowsTxt.Name = "rowsTxt";
            this.rowsTxt.Size = new System.Drawing.Size(46, 19);
            this.rowsTxt.TabIndex = 4;
            this.rowsTxt.Text = "1";
            this.rowsTxt.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rowsTxt_KeyDown);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(55, 406);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(17, 12);
            this.label7.TabIndex = 13;
            this.label7.Text = "列";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(55, 356);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(29, 12);
            this.label8.TabIndex = 14;
            this.label8.Text = "列数";
            // 
            // columnsTxt
            // 
            this.columnsTxt.Location = new System.Drawing.Point(90, 353);
            this.columnsTxt.Name = "columnsTxt";
            this.columnsTxt.Size = new System.Drawing.Size(46, 19);
            this.columnsTxt.TabIndex = 3;
            this.columnsTxt.Text = "1";
            this.columnsTxt.KeyDown += new System.Windows.Forms.KeyEventHandler(this.columnsTxt_KeyDown);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(55, 431);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(17, 12);
            this.label9.TabIndex = 16;
            this.label9.Text = "行";
            // 
            // rowTxt
            // 
            this.rowTxt.Location = new System.Drawing.Point(90, 428);
            this.rowTxt.Name = "rowTxt";
            this.rowTxt.Size = new System.Drawing.Size(46, 19);
            this.rowTxt.TabIndex = 6;
            this.rowTxt.Text = "0";
            this.rowTxt.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rowTxt_KeyDown);
            // 
            // columnTxt
            // 
            this.columnTxt.Location = new System.Drawing.Point(90, 403);
            this.columnTxt.Name = "columnTxt";
            this.columnTxt.Size = new System.Drawing.Size(46, 19);
            this.columnTxt.TabIndex = 5;
            this.columnTxt.Text = "0";
            this.columnTxt.KeyDown += new System.Windows.Forms.KeyEventHandler(this.columnTxt_KeyDown);
            // 
            // clearCropBtn
            // 
            this.clearCropBtn.Location = new System.Drawing.Point(80, 453);
            this.clearCropBtn.Name = "clearCropBtn";
            this.clearCropBtn.Size = new System.Drawing.Size(75, 23);
            this.clearCropBtn.TabIndex = 7;
            this.clearCropBtn.Text = "クリアー";
            this.clearCropBtn.UseVisualStyleBackColor = true;
            this.clearCropBtn.Click += new System.EventHandler(this.clearCropBtn_Click);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(142, 431);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(57, 12);
            this.label10.TabIndex = 20;
            this.label10.Text = "最上行は0";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(142, 406);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(57, 12);
            this.label11.TabIndex = 21;
            this.label11.Text = "最左列は0";
            // 
            // borderChk
            // 
            this.borderChk.AutoSize = true;
            this.borderChk.Location = new System.Drawing.Point(266, 342);
            this.borderChk.Name = "borderChk";
            this.borderChk.Size = new System.Drawing.Size(36, 16);
            this.borderChk.TabIndex = 8;
            this.borderChk.Text = "枠";
            this.borderChk.UseVisualStyleBackColor = true;
            this.borderChk.KeyDown += new System.Windows.Forms.KeyEventHandler(this.borderChk_KeyDown);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(240, 393);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(35, 12);
            this.label12.TabIndex = 23;
            this.label12.Text = "ズーム";
            // 
            // zoomTxt
            // 
            this.zoomTxt.Location = new System.Drawing.Point(281, 390);
            this.zoomTxt.Name = "zoomTxt";
            this.zoomTxt.Size = new System.Drawing.Size(44, 19);
            this.zoomTxt.TabIndex = 9;
            this.zoomTxt.Text = "1.0";
            this.zoomTxt.KeyDown += new System.Windows.Forms.KeyEventHandler(this.zoomTxt_KeyDown);
            // 
            // clearZoomBtn
            // 
            this.clearZoomBtn.Location = new System.Drawing.Point(331, 388);
            this.clearZoomBtn.Name = "clearZoomBtn";
            this.clearZoomBtn.Size = new System.Drawing.Size(75, 23);
            this.clearZoomBtn.TabIndex = 10;
            this.clearZoomBtn.Text = "クリアー";
            this.clearZoomBtn.UseVisualStyleBackColor = true;
            this.clearZoomBtn.Click += new System.EventHandler(this.clearZoomBtn_Click);
            // 
            // imgFolderTxt
            // 
            this.imgFolderTxt.Location = new System.Drawing.Point(40, 219);
            this.imgFolderTxt.Name = "imgFolderTxt";
            this.imgFolderTxt.ReadOnly = true;
            this.imgFolderTxt.Size = new System.Drawing.Size(384, 19);
            this.imgFolderTxt.TabIndex = 27;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(436, 222);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(169, 12);
            this.label14.TabIndex = 28;
            this.label14.Text = "フォルダーより下の画像に限ります。";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(516, 240);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(101, 23);
            this.button1.TabIndex = 29;
            this.button1.Text = "開く";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // fileTxt
            // 
            this.fileTxt.Location = new System.Drawing.Point(40, 244);
            this.fileTxt.Name = "fileTxt";
            this.fileTxt.Size = new System.Drawing.Size(470, 19);
            this.fileTxt.TabIndex = 30;
            this.fileTxt.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fileTxt_KeyDown);
            // 
            // comboBox1
            // 
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Items.AddRange(new object[] {
            "1:\u3000（相対パス）\u3000\u3000\u3000.tefがあるフォルダーの下\u3000※.tefとは別に画像を渡す場合",
            "2:\u3000（絶対パス）\u3000\u3000\u3000※.tefには画像を含めない場合で、画像の置き場を決めている場合",
            "3:\u3000（work内パス）\u3000TreeEditor.exeがあるフォルダー/work/.tefファイル名/img の下\u3000※.tefの中に圧縮する場合",
            "-1:\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000エラー。1,2,3の中から選んでください。"});
            this.comboBox1.Location = new System.Drawing.Point(40, 145);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(577, 20);
            this.comboBox1.TabIndex = 32;
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(38, 130);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(282, 12);
            this.label15.TabIndex = 33;
            this.label15.Text = "画像の\u3000指定の仕方を\u3000次の３つの内から\u3000選んでください。";
            // 
            // UcPictureProperty3
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label15);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.fileTxt);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.imgFolderTxt);
            this.Controls.Add(this.clearZoomBtn);
            this.Controls.Add(this.zoomTxt);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.borderChk);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.clearCropBtn);
            this.Controls.Add(this.columnTxt);
            this.Controls.Add(this.rowTxt);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.columnsTxt);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.rowsTxt);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.markTxt);
            this.Name = "UcPictureProperty3";
            this.Size = new System.Drawing.Size(780, 519);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.UcPictureProperty3_Paint);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox markTxt;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox rowsTxt;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox columnsTxt;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox rowTxt;
        private System.Windows.Forms.TextBox columnTxt;
        private System.Windows.Forms.Button clearCropBtn;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.CheckBox borderChk;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox zoomTxt;
        private System.Windows.Forms.Button clearZoomBtn;
        private System.Windows.Forms.TextBox imgFolderTxt;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox fileTxt;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Label label15;
    }
}
