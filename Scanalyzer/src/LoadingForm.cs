/*
 * Shows one shared, borderless, semi-transparent loading window with a message line, a red error
 * line and a progress bar, which code on any thread may update. The single instance is built when
 * the class is first used and is reached through GetLoadingForm. Each public setter checks whether
 * it runs off the UI thread. If so, it invokes its own private event, whose only handler is the
 * same method, so the body runs again on the UI thread. IncrementOne advances the bar toward the
 * maximum set by SetTotalItemCount.
 */
using System;
using System.Windows.Forms;

namespace Scanalyzer
{
    public partial class LoadingForm : Form
    {
        /// <summary>
        /// Delegate types for the events below, which let Invoke marshal calls back into these same
        /// methods.
        /// </summary>
        private delegate void Increment();
        private delegate void PostMessageString(String s);
        private delegate void SetCount(int new_count);

        private event Increment DoStep;
        private event SetCount SetTotalCount;
        private event PostMessageString Error;
        private event PostMessageString Loading;
        /// <summary>
        /// Created with the class, so every caller shares this one form and its state.
        /// </summary>
        private static LoadingForm Singleton = new LoadingForm();

        private LoadingForm()
        {
            InitializeComponent();
            DoStep += new Increment(this.IncrementOne);
            SetTotalCount += new SetCount(this.SetTotalItemCount);
            Error += new PostMessageString(this.SetErrorMessage);
            Loading += new PostMessageString(this.SetInformationText);
        }

        public void SetInformationText(String s)
        {
            // On a worker thread, Invoke blocks until the UI thread has re-entered this method,
            // where InvokeRequired is false. Without a handle (Mono drops it when the dialog
            // closes) there is nothing to invoke on, so the text is set here as .NET does.
            if (this.InvokeRequired && this.IsHandleCreated)
            {
                this.Invoke(Loading, s);
            }
            else
            {
                LoadingText.Text = s;
            }
        }

        public static LoadingForm GetLoadingForm
        {
            get
            {
                return Singleton;
            }
        }

        private void LoadingForm_Load(object sender, EventArgs e)
        {
            ResetCounter();
            // Replaces the designer's CenterParent position with CenterScreen on the shared
            // instance, which is this form.
            LoadingForm.GetLoadingForm.StartPosition = FormStartPosition.CenterScreen;
        }

        public void ResetCounter()
        {
            // Clears the error text and empties the bar; it runs on each Load and from
            // SetTotalItemCount.
            ErrorMessage.Text = "";
            progressBar1.Value = 0;
        }

        public void SetTotalItemCount(int value)
        {
            if (this.InvokeRequired && this.IsHandleCreated)
            {
                this.Invoke(SetTotalCount, value);
            }
            else
            {
                this.ErrorMessage.Text = "";

                // Maximum is set before the reset. A count of 10 with Step 1 means ten
                // IncrementOne calls fill the bar.
                this.progressBar1.Maximum = value;
                this.progressBar1.Minimum = 0;
                this.progressBar1.Step = 1;

                this.ResetCounter();

                // A count of 0 leaves nothing to track, so the bar is hidden.
                if(value == 0)
                {
                    this.progressBar1.Hide();
                }
                else
                {
                    this.progressBar1.Show();
                }
            }
            return;
        }

        public void IncrementOne()
        {
            if (this.InvokeRequired && this.IsHandleCreated)
            {
                this.Invoke(DoStep);
            }
            else
            {
                // PerformStep adds Step (1) and stops at Maximum, so extra calls leave the bar
                // full.
                this.progressBar1.PerformStep();
            }
            return;
        }

        public void SetErrorMessage(String s)
        {
            // The same marshalling as SetInformationText; the text shows in red above the bar.
            if (this.InvokeRequired && this.IsHandleCreated)
            {
                this.Invoke(Error, s);
            }
            else
            {
                this.ErrorMessage.Text = s;
            }
            return;
        }

        private void LoadingText_Click(object sender, EventArgs e)
        {

        }

    }
}
