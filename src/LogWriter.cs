/*
 * Appends timestamped messages to a per-day text file in the temp folder while logging is enabled.
 * The public method opens the file and passes the writer to the private overload, which formats
 * each line; failures from either show one message box per process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using LanraRen.Properties;

namespace LanraRen
{
    public class LogWriter
    {
        /// <summary>
        /// Shared by both overloads, so the first failure on either path suppresses every later
        /// message box.
        /// </summary>
        private static bool failedWritingLogMessageShowed;
        /// <summary>
        /// Write the given logging information to a file
        /// </summary>
        /// <param name="logMessage">Information to write to the log</param>
        public static void Log(string logMessage)
        {
            if (Globals.ThisAddIn.AM_Data.LoggingIsEnabled)
            {
                try
                {
                    var now = DateTime.Now.ToString("ddMMyyyy");
                    // The date has day, month and four-digit year with no separators, so each day
                    // gets its own file.
                    var tmpPath = Path.Combine(Path.GetTempPath(), "am_log_" + now + ".txt");
                    // AppendText creates a missing file, and disposing the writer closes the file
                    // after every single message.
                    using (var w = File.AppendText(tmpPath))
                    {
                        Log(logMessage, w);
                    }
                }
                catch (Exception exception)
                {
                    var errorMessage = "Failed writing log: " + exception.Message + exception.StackTrace;
                    if (! failedWritingLogMessageShowed)
                        MessageBox.Show(errorMessage, Resources.Title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    failedWritingLogMessageShowed = true;
                }
            }
        }

        private static void Log(string logMessage, TextWriter txtWriter)
        {
            try
            {
                // The line reads short date, long time, a colon and the message, formatted by the
                // current culture.
                txtWriter.Write("{0} {1}", DateTime.Now.ToShortDateString(), DateTime.Now.ToLongTimeString());
                txtWriter.WriteLine(": {0}", logMessage);
            }
            catch (Exception exception)
            {
                var errorMessage = "Failed writing log: " + exception.Message + exception.StackTrace;
                if (!failedWritingLogMessageShowed)
                    MessageBox.Show(errorMessage, Resources.Title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                failedWritingLogMessageShowed = true;
            }
        }
    }
}
