/*
 * Checks saving, loading and context decoding of configuration files, the logger's level filter,
 * and that the rich-text log writer does not hang when a background thread and the UI thread write
 * at once.
 */
using System.Text;
using lannevex_core_lib;
using lannevex_core_ui_lib;
using Xunit;

public class CoreLibTests
{
    class CaptureWriter : LogWriter
    {
        public readonly StringBuilder Text = new StringBuilder();
        /// <summary>
        /// Collects the formatted text instead of writing it out, so the test can read it back.
        /// </summary>
        protected override void WriteOut(string msg) => Text.Append(msg);
    }

    [Fact]
    public void ConfigurationFile_SavesLoadsAndDecodesContext()
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".lannevex");
        var logger = Logger.GetSingleton();
        // A file object with an empty path is used here only to write to the given path.
        Assert.True(new ConfigurationFile(string.Empty, 1, logger).SaveConfiguration("{\"Context\":\"ModbusServer\",\"Name\":\"x\"}", path));

        var file = new ConfigurationFile(path, 1, logger);
        Assert.True(file.LoadConfiguration());
        Assert.True(file.DecodeContext());
        Assert.Equal("ModbusServer", file.Context);
        File.Delete(path);
    }

    [Fact]
    public void ConfigurationFile_MissingFileAndMissingContextFail()
    {
        var logger = Logger.GetSingleton();
        var missing = new ConfigurationFile(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".lannevex"), 1, logger);
        // Loading a file that does not exist returns false.
        Assert.False(missing.LoadConfiguration());

        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".lannevex");
        File.WriteAllText(path, "{\"Name\":\"x\"}");
        var noContext = new ConfigurationFile(path, 1, logger);
        Assert.True(noContext.LoadConfiguration());
        // Loading accepts any JSON; only decoding needs the Context field.
        Assert.False(noContext.DecodeContext());
        Assert.Null(noContext.Context);
        File.Delete(path);
    }

    [Fact]
    public void Logger_DropsMessagesBelowItsLevel()
    {
        var logger = Logger.GetSingleton();
        var oldWriter = logger.GetLogWriter();
        // The logger is a singleton shared with the other tests, so its old writer and level are
        // kept and put back below.
        var oldLevel = logger.SetLogLevel(LogLevel.WARNING);
        var writer = new CaptureWriter();
        logger.SetLogWriter(writer);
        logger.Start();
        logger.LogInfo("info message", "T");
        logger.LogWarning("warning message", "T");
        // Stopped before the writer is swapped back and the text is read.
        logger.Stop();
        logger.SetLogWriter(oldWriter);
        logger.SetLogLevel(oldLevel);

        Assert.Contains("warning message", writer.Text.ToString());
        Assert.DoesNotContain("info message", writer.Text.ToString());
    }

    [Fact]
    public void LogView_BackgroundAndUiThreadWriteAtOnce_NeitherHangs()
    {
        // The log view as the main window builds it: the UI thread owns the box, the logger's
        // loop writes from another thread while the UI thread writes too.
        string text = "";
        var ui = new Thread(() =>
        {
            using var box = new RichTextBox();
            box.CreateControl();
            var writer = new LogWriterRitchTextBox(new LogFormatter(), box);
            var background = new Thread(() => writer.Write(new LogEntry("INFO", "from loop", "T", "", 0)));
            background.Start();
            // Gives the background write time to reach the box while the UI thread is not yet
            // pumping messages.
            Thread.Sleep(300);
            writer.Write(new LogEntry("INFO", "from ui", "T", "", 0));
            // Pumps messages so a write handed to the UI thread can run.
            for (int i = 0; i < 20; i++) { Application.DoEvents(); Thread.Sleep(10); }
            background.Join();
            text = box.Text;
        });
        // A background thread cannot keep the test process alive if it hangs.
        ui.IsBackground = true;
        ui.SetApartmentState(ApartmentState.STA);
        ui.Start();
        // The 10 s timeout turns a hang into a failed assertion.
        Assert.True(ui.Join(10000), "log view writers hang");
        Assert.Contains("from loop", text);
        Assert.Contains("from ui", text);
    }
}
