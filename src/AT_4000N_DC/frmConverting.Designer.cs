namespace AT_4000N_DC
{
    partial class frmConverting
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private bool IsDisposedValue { get; set; }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (IsDisposedValue)
            {
                return;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);

            IsDisposedValue = true;
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelConv = new System.Windows.Forms.Label();
            this.lblCnt = new System.Windows.Forms.Label();
            this.tmrDispChange = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // labelConv
            // 
            this.labelConv.AutoSize = true;
            this.labelConv.Location = new System.Drawing.Point(35, 22);
            this.labelConv.Name = "labelConv";
            this.labelConv.Size = new System.Drawing.Size(93, 12);
            this.labelConv.TabIndex = 0;
            this.labelConv.Text = "少々お待ちください";
            // 
            // lblCnt
            // 
            this.lblCnt.AutoSize = true;
            this.lblCnt.Location = new System.Drawing.Point(124, 23);
            this.lblCnt.Name = "lblCnt";
            this.lblCnt.Size = new System.Drawing.Size(7, 12);
            this.lblCnt.TabIndex = 1;
            this.lblCnt.Text = ".";
            // 
            // tmrDispChange
            // 
            this.tmrDispChange.Enabled = true;
            this.tmrDispChange.Interval = 500;
            this.tmrDispChange.Tick += new System.EventHandler(this.tmrDispChange_Tick);
            // 
            // frmConverting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(166, 47);
            this.ControlBox = false;
            this.Controls.Add(this.lblCnt);
            this.Controls.Add(this.labelConv);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmConverting";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "変換中";
            this.Shown += new System.EventHandler(this.frmConverting_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelConv;
        private System.Windows.Forms.Label lblCnt;
        private System.Windows.Forms.Timer tmrDispChange;
    }
}
