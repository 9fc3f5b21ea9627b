namespace AT_4000N_DC
{
	partial class frmMain
	{
		/// <summary>
		/// 必要なデザイナー変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows フォーム デザイナーで生成されたコード

		/// <summary>
		/// デザイナー サポートに必要なメソッドです。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
			this.btnConvert = new System.Windows.Forms.Button();
			this.btnRefExportFolder = new System.Windows.Forms.Button();
			this.txtBoxExportFolder = new System.Windows.Forms.TextBox();
			this.txtBoxImportFolder = new System.Windows.Forms.TextBox();
			this.btnRefImportFolder = new System.Windows.Forms.Button();
			this.lblImport = new System.Windows.Forms.Label();
			this.inportContainer = new System.Windows.Forms.Panel();
			this.exportContainer = new System.Windows.Forms.Panel();
			this.lblExport = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.lblVer = new System.Windows.Forms.Label();
			this.inportContainer.SuspendLayout();
			this.exportContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnConvert
			// 
			this.btnConvert.Location = new System.Drawing.Point(325, 132);
			this.btnConvert.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.btnConvert.Name = "btnConvert";
			this.btnConvert.Size = new System.Drawing.Size(64, 27);
			this.btnConvert.TabIndex = 10;
			this.btnConvert.Text = "変換";
			this.btnConvert.UseVisualStyleBackColor = true;
			this.btnConvert.Click += new System.EventHandler(this.btnConvert_Click);
			// 
			// btnRefExportFolder
			// 
			this.btnRefExportFolder.Location = new System.Drawing.Point(313, 19);
			this.btnRefExportFolder.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.btnRefExportFolder.Name = "btnRefExportFolder";
			this.btnRefExportFolder.Size = new System.Drawing.Size(64, 27);
			this.btnRefExportFolder.TabIndex = 9;
			this.btnRefExportFolder.Text = "参照";
			this.btnRefExportFolder.UseVisualStyleBackColor = true;
			this.btnRefExportFolder.Click += new System.EventHandler(this.btnRefExportPath_Click);
			// 
			// txtBoxExportFolder
			// 
			this.txtBoxExportFolder.Location = new System.Drawing.Point(11, 23);
			this.txtBoxExportFolder.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.txtBoxExportFolder.Name = "txtBoxExportFolder";
			this.txtBoxExportFolder.ReadOnly = true;
			this.txtBoxExportFolder.Size = new System.Drawing.Size(287, 19);
			this.txtBoxExportFolder.TabIndex = 8;
			this.txtBoxExportFolder.Text = "選択したフォルダにAT-4000N用データが出力されます。";
			// 
			// txtBoxImportFolder
			// 
			this.txtBoxImportFolder.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtBoxImportFolder.Location = new System.Drawing.Point(11, 23);
			this.txtBoxImportFolder.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.txtBoxImportFolder.Name = "txtBoxImportFolder";
			this.txtBoxImportFolder.ReadOnly = true;
			this.txtBoxImportFolder.Size = new System.Drawing.Size(287, 19);
			this.txtBoxImportFolder.TabIndex = 1;
			this.txtBoxImportFolder.Text = "AT-D39S用データの格納フォルダを指定してください。";
			// 
			// btnRefImportFolder
			// 
			this.btnRefImportFolder.Location = new System.Drawing.Point(313, 19);
			this.btnRefImportFolder.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.btnRefImportFolder.Name = "btnRefImportFolder";
			this.btnRefImportFolder.Size = new System.Drawing.Size(64, 27);
			this.btnRefImportFolder.TabIndex = 2;
			this.btnRefImportFolder.Text = "参照";
			this.btnRefImportFolder.UseVisualStyleBackColor = true;
			this.btnRefImportFolder.Click += new System.EventHandler(this.btnRefImportFolder_Click);
			// 
			// lblImport
			// 
			this.lblImport.AutoSize = true;
			this.lblImport.Location = new System.Drawing.Point(9, 9);
			this.lblImport.Name = "lblImport";
			this.lblImport.Size = new System.Drawing.Size(76, 12);
			this.lblImport.TabIndex = 12;
			this.lblImport.Text = "変換元フォルダ";
			this.toolTip1.SetToolTip(this.lblImport, "【変換元フォルダ】AT-D39S用データの格納フォルダを指定してください。");
			// 
			// inportContainer
			// 
			this.inportContainer.Controls.Add(this.txtBoxImportFolder);
			this.inportContainer.Controls.Add(this.lblImport);
			this.inportContainer.Controls.Add(this.btnRefImportFolder);
			this.inportContainer.Location = new System.Drawing.Point(12, 12);
			this.inportContainer.Name = "inportContainer";
			this.inportContainer.Size = new System.Drawing.Size(389, 55);
			this.inportContainer.TabIndex = 13;
			// 
			// exportContainer
			// 
			this.exportContainer.Controls.Add(this.lblExport);
			this.exportContainer.Controls.Add(this.btnRefExportFolder);
			this.exportContainer.Controls.Add(this.txtBoxExportFolder);
			this.exportContainer.Location = new System.Drawing.Point(12, 63);
			this.exportContainer.Name = "exportContainer";
			this.exportContainer.Size = new System.Drawing.Size(389, 55);
			this.exportContainer.TabIndex = 14;
			// 
			// lblExport
			// 
			this.lblExport.AutoSize = true;
			this.lblExport.Location = new System.Drawing.Point(9, 9);
			this.lblExport.Name = "lblExport";
			this.lblExport.Size = new System.Drawing.Size(76, 12);
			this.lblExport.TabIndex = 12;
			this.lblExport.Text = "変換先フォルダ";
			this.toolTip1.SetToolTip(this.lblExport, "【変換先フォルダ】選択したフォルダにAT-4000N用データが出力されます。");
			// 
			// lblVer
			// 
			this.lblVer.AutoSize = true;
			this.lblVer.Location = new System.Drawing.Point(21, 147);
			this.lblVer.Name = "lblVer";
			this.lblVer.Size = new System.Drawing.Size(55, 12);
			this.lblVer.TabIndex = 15;
			this.lblVer.Text = "Ver.x.x.x.x";
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(411, 170);
			this.Controls.Add(this.lblVer);
			this.Controls.Add(this.btnConvert);
			this.Controls.Add(this.exportContainer);
			this.Controls.Add(this.inportContainer);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmMain";
			this.Text = "AT スケジュールデータ変換ソフト（AT-D39S⇒AT-4000N）";
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.inportContainer.ResumeLayout(false);
			this.inportContainer.PerformLayout();
			this.exportContainer.ResumeLayout(false);
			this.exportContainer.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Button btnRefExportFolder;
		private System.Windows.Forms.TextBox txtBoxExportFolder;
		private System.Windows.Forms.Button btnConvert;
		private System.Windows.Forms.TextBox txtBoxImportFolder;
		private System.Windows.Forms.Button btnRefImportFolder;
		private System.Windows.Forms.Label lblImport;
		private System.Windows.Forms.Panel inportContainer;
		private System.Windows.Forms.Panel exportContainer;
		private System.Windows.Forms.Label lblExport;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Label lblVer;
	}
}
