/*
 * A borderless, centred start-up window with a progress bar. Refresh repaints the bar at once
 * instead of waiting for the next paint message, so progress shows while the calling thread keeps
 * working.
 */
namespace lannevex_app
{
    /// <summary>
    /// Start-up window with a progress bar that the main form advances while it loads.
    /// </summary>
    public class FormSplashScreen : Form
    {
        public FormSplashScreen()
        {
            InitializeComponent();
        }

        public void IncrementProgress(int progress)
        {
            progressBar_Load.Increment(progress);
            progressBar_Load.Refresh();
        }

        #region Windows Form Designer generated code

        private Label label_Name;
        private ProgressBar progressBar_Load;

        private void InitializeComponent()
        {
            label_Name = new Label();
            progressBar_Load = new ProgressBar();
            SuspendLayout();
            // 
            // label_Name
            // 
            label_Name.Font = new Font(FontFamily.GenericSansSerif, 20F, FontStyle.Bold);
            label_Name.Location = new Point(12, 12);
            label_Name.Name = "label_Name";
            label_Name.Size = new Size(376, 60);
            label_Name.Text = "lanneVex";
            label_Name.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // progressBar_Load
            // 
            progressBar_Load.Location = new Point(12, 84);
            progressBar_Load.Name = "progressBar_Load";
            progressBar_Load.Size = new Size(376, 20);
            // 
            // FormSplashScreen
            // 
            ClientSize = new Size(400, 116);
            Controls.Add(label_Name);
            Controls.Add(progressBar_Load);
            FormBorderStyle = FormBorderStyle.None;
            Name = "FormSplashScreen";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "lanneVex";
            ResumeLayout(false);
        }

        #endregion
    }
}
