using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Scanalyzer.Tests
{
    /// <summary>
    /// A pseudo-terminal made by socat at its own link path, with a socat address (such as
    /// SYSTEM:"cat") at the far end; the test ends it by its process id.
    /// </summary>
    public sealed class Socat : IDisposable
    {
        public readonly string Link;
        private readonly Process Process;
        private readonly System.Collections.Generic.List<string> Errors = new System.Collections.Generic.List<string>();

        /// <summary>
        /// What the far end has written to its error output so far.
        /// </summary>
        public string[] ErrorLines
        {
            get { lock (Errors) { return Errors.ToArray(); } }
        }

        public Socat(string name, string farEnd, string link = null)
        {
            Link = link ?? "/tmp/ttyScanalyzer" + name;
            File.Delete(Link);
            ProcessStartInfo psi = new ProcessStartInfo("socat", string.Format("PTY,link={0},raw,echo=0 {1}", Link, farEnd));
            psi.UseShellExecute = false;
            psi.RedirectStandardError = true;
            Process = Process.Start(psi);
            Process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (Errors) { Errors.Add(e.Data); } };
            Process.BeginErrorReadLine();
            for (int i = 0; i < 100 && !File.Exists(Link); i++)
            {
                Thread.Sleep(50);
            }
        }

        public void Dispose()
        {
            try
            {
                System.Diagnostics.Process.Start("kill", Process.Id.ToString()).WaitForExit();
                Process.WaitForExit(2000);
                File.Delete(Link);
            }
            catch (Exception)
            {
            }
        }
    }
}
