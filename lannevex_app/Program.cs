using lannevex_core_lib;

namespace lannevex_app
{
    internal static class Program
    {
        /// <summary>
        /// Starts the logger, shows the splash screen while the main window loads and stops the
        /// logger once the main window has closed. The command line words (client, server, debug)
        /// are read by FormLannevexMain_Load itself.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Logger logger = Logger.GetSingleton(new LogWriterConsole(new LogFormatter()));
            logger.Start("Main");

            FormSplashScreen splashScreen = new FormSplashScreen();
            splashScreen.Show();
            Application.DoEvents();

            FormLannevexMain mainForm = new FormLannevexMain(logger);
            mainForm.SplashScreen = splashScreen;
            // Load has run by the time the main window shows, so the splash screen is done.
            mainForm.Shown += (sender, e) => splashScreen.Close();
            Application.Run(mainForm);

            logger.Stop("Main");
        }
    }
}
