namespace lannevex_app
{
    partial class FormLannevexCommandSet
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FormLannevexCmdSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1217, 450);
            this.Name = "FormLannevexCmdSet";
            this.Text = "FormLannevexCmdSet";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormLannevexCmdSet_FormClosing);
            this.Load += new System.EventHandler(this.FormLannevexCmdSet_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
