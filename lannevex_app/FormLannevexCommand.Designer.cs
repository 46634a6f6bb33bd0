namespace lannevex_app
{
    partial class FormLannevexCommand
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ComboBox comboBox_IntfType;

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
            // FormLannevexCommand
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1216, 443);
            this.Name = "FormLannevexCommand";
            this.Text = "FormLannevexCommand";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormLannevexCommand_FormClosing);
            this.Load += new System.EventHandler(this.FormLannevexCommand_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
