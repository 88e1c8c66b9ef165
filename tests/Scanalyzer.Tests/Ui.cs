using System;
using System.Threading;
using System.Windows.Forms;

namespace Scanalyzer.Tests
{
    /// <summary>
    /// Closes the modal dialogs (message boxes, file dialogs) a test reaches, from a timer, and
    /// records their texts.
    /// </summary>
    public sealed class Ui : IDisposable
    {
        public readonly System.Collections.Generic.List<string> Closed = new System.Collections.Generic.List<string>();
        private readonly Func<Form, bool> Handle;
        private readonly System.Threading.Timer Timer;

        private Ui(Func<Form, bool> handle)
        {
            Handle = handle;
            Timer = new System.Threading.Timer(Tick, null, 200, 200);
        }

        /// <summary>
        /// handle(form) is called on each open dialog; it returns true when it dealt with it,
        /// otherwise the dialog is closed.
        /// </summary>
        public static Ui CloseDialogs(Func<Form, bool> handle = null)
        {
            return new Ui(handle ?? (f => false));
        }

        /// <summary>
        /// Answers a file dialog with the path; other dialogs go to the other handler, or are
        /// closed.
        /// </summary>
        public static Ui ChooseFile(string path, Func<Form, bool> other = null)
        {
            return CloseDialogs(form =>
            {
                if (other != null && other(form))
                {
                    return true;
                }
                Button accept = form.AcceptButton as Button;
                foreach (Control c in form.Controls)
                {
                    ComboBox name = c as ComboBox;
                    if (accept != null && name != null && name.DropDownStyle != ComboBoxStyle.DropDownList && c.GetType() == typeof(ComboBox))
                    {
                        name.Text = path;
                        accept.PerformClick();
                        return true;
                    }
                }
                return false;
            });
        }

        private void Tick(object state)
        {
            Form[] forms;
            try
            {
                forms = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Cast<Form>(Application.OpenForms));
            }
            catch (Exception)
            {
                return;
            }
            // The newest modal form is the one on top.
            foreach (Form form in System.Linq.Enumerable.Reverse(forms))
            {
                if (!form.Modal || !form.IsHandleCreated || form is LoadingForm)
                {
                    continue;
                }
                try
                {
                    form.BeginInvoke(new MethodInvoker(() =>
                    {
                        if (!form.Visible || !form.Modal)
                        {
                            return;
                        }
                        lock (Closed)
                        {
                            Closed.Add(form.Text);
                        }
                        if (!Handle(form))
                        {
                            form.DialogResult = DialogResult.OK;
                            form.Close();
                        }
                    }));
                }
                catch (Exception)
                {
                }
                return;
            }
        }

        public void Dispose()
        {
            Timer.Dispose();
        }

        private static readonly System.Collections.Concurrent.BlockingCollection<Action> Work = new System.Collections.Concurrent.BlockingCollection<Action>();
        private static Thread UiThread;

        /// <summary>
        /// Runs the action on the one thread all the tests' forms live on, as the program's own
        /// forms live on its main thread.
        /// </summary>
        public static void Run(Action action)
        {
            lock (Work)
            {
                if (UiThread == null)
                {
                    UiThread = new Thread(() =>
                    {
                        SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                        foreach (Action a in Work.GetConsumingEnumerable())
                        {
                            a();
                        }
                    });
                    UiThread.IsBackground = true;
                    UiThread.SetApartmentState(ApartmentState.STA);
                    UiThread.Start();
                }
            }
            Exception error = null;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                Work.Add(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    done.Set();
                });
                // A dialog that no test expected would hold the thread: close what is open and
                // fail the test instead of hanging the run.
                if (!done.WaitOne(TimeSpan.FromMinutes(2)))
                {
                    using (CloseDialogs())
                    {
                        done.WaitOne(TimeSpan.FromSeconds(30));
                    }
                    throw new TimeoutException("The test did not finish; its open dialogs were closed.");
                }
            }
            if (error != null)
            {
                throw new Exception(error.Message, error);
            }
        }

        /// <summary>
        /// Lets the forms handle what is queued for them for a while.
        /// </summary>
        public static void Pump(int milliseconds = 200)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            do
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            while (DateTime.Now < end);
        }
    }
}
