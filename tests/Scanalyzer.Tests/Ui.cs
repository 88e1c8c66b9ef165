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

        private void Tick(object state)
        {
            foreach (Form form in Application.OpenForms)
            {
                if (!form.Modal || !form.IsHandleCreated)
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
    }
}
