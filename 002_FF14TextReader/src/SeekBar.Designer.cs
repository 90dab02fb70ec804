namespace FF14TextReader
{
    partial class SeekBar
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

        #region コンポーネント デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SeekBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.Name = "SeekBar";
            this.Size = new System.Drawing.Size(261, 10);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.SeekBar_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SeekBar_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SeekBar_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.SeekBar_MouseUp);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
