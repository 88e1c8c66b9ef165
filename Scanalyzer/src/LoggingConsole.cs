/*
 * Shows the shared logging register's sources and the text of the selected source. Logger writes
 * raise LogUpdated from any thread. The RefreshPending flag, checked under a lock, collapses
 * bursts of updates into a single refresh queued with BeginInvoke. That refresh rebuilds the
 * source list on the window's thread. The form subscribes in its constructor and unsubscribes when
 * it closes.
 */
using System;
using System.Windows.Forms;

namespace Scanalyzer
{
    /// <summary>
    /// Shows the program's logs as LoggingSingletonRegister keeps them: the sources, and the
    /// selected source's text, kept current as loggers write.
    /// </summary>
    public partial class LoggingConsole : Form
    {
        private LoggingSingletonRegister Register = null;
        /// <summary>
        /// True while a refresh is queued but has not yet started; guarded by the lock on this
        /// form.
        /// </summary>
        private bool RefreshPending = false;

        public LoggingConsole()
        {
            InitializeComponent();
            Register = LoggingSingletonRegister.GetLoggingSingletonRegister();
            Register.LogUpdated_Event += LogUpdated;
            RefreshLogs();
        }

        /// <summary>
        /// Raised from any thread; the refresh runs on the window's thread.
        /// </summary>
        private void LogUpdated()
        {
            // BeginInvoke needs a window handle, so updates that arrive before the handle exists
            // or after disposal are dropped.
            if (!IsHandleCreated || IsDisposed)
            {
                return;
            }
            lock (this)
            {
                // A refresh already queued will read the newest logs, so another is not queued.
                if (RefreshPending)
                {
                    return;
                }
                RefreshPending = true;
            }
            BeginInvoke(new MethodInvoker(RefreshLogs));
        }

        public void RefreshLogs()
        {
            lock (this)
            {
                // Cleared first, so an update that arrives during this refresh queues a new one.
                RefreshPending = false;
            }
            string selected = SourceList.SelectedItem as string;
            SourceList.BeginUpdate();
            SourceList.Items.Clear();
            foreach (string name in Register.GetNames())
            {
                SourceList.Items.Add(name);
            }
            SourceList.EndUpdate();
            // Clearing the items dropped the selection, so setting it again raises
            // SelectedIndexChanged, which reloads the text; a source that has gone falls back to
            // FullLog.
            SourceList.SelectedItem = selected != null && SourceList.Items.Contains(selected) ? selected : "FullLog";
        }

        private void SourceList_SelectedIndexChanged(object sender, EventArgs e)
        {
            string name = SourceList.SelectedItem as string;
            LogText.Text = name == null ? "" : Register.GetLogMessages(name);
            LogText.SelectionStart = LogText.TextLength;
            LogText.ScrollToCaret();
        }

        private void ClearButton_Click(object sender, EventArgs e)
        {
            Register.Clear();
            RefreshLogs();
        }

        private void LoggingConsole_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Unsubscribing keeps the register from calling back into a closed form.
            Register.LogUpdated_Event -= LogUpdated;
        }
    }
}
