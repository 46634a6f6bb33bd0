/*
 * A log writer that appends formatted messages to a RichTextBox, runs each append on the control's
 * UI thread, and scrolls to the end when Autoscroll is set.
 */
using lannevex_core_lib;
using System.Windows.Forms;

namespace lannevex_core_ui_lib
{
    public class LogWriterRitchTextBox : LogWriter
    {
        private RichTextBox textBox;
        /// <summary>
        /// Compared with TextLength, which counts characters rather than bytes.
        /// </summary>
        private uint maxLenght = 10 * 1024 * 1024; // 10MB
        public bool Autoscroll = true;
        private object m_lock = new object();

        public LogWriterRitchTextBox(LogFormatter fm, RichTextBox tbox) : base(fm)
        {
            textBox = tbox;
        }

        /// <summary>
        /// Writes from a non-UI thread are posted to the UI thread with BeginInvoke, so a writer
        /// never waits for the UI thread while it holds the lock.
        /// </summary>
        protected override void WriteOut(string msg)
        {
            // Messages for a missing or disposed box are dropped without notice.
            if (textBox == null || textBox.IsDisposed) return;
            lock (m_lock)
            {
                if (textBox.InvokeRequired)
                {
                    textBox.BeginInvoke(new MethodInvoker(delegate
                    {
                        execWrite(msg);
                    }));
                }
                else
                {
                    execWrite(msg);
                }

            }
        }

        /// <summary>
        /// Past 10 * 1024 * 1024 = 10,485,760 characters, every message still gets appended, each
        /// preceded by a size warning line. Exceptions are printed to the console so a failing
        /// control does not break the logging call.
        /// </summary>
        private void execWrite(string value)
        {
            try
            {
                if (textBox.TextLength > maxLenght)
                {
                    textBox.AppendText($"Log Size Max Lenght {textBox.TextLength}! \n");
                }
                textBox.AppendText(value);
                if (Autoscroll) textBox.ScrollToCaret();
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.ToString());
            }
        }
    }
}
