/*
 * Tests the program's update check against a local HTTP server that stands in for the update host,
 * reaching private static members of Scanalyzer.Program by reflection and running every call on
 * the shared UI thread. The test first serves a newer program version and a database whose size
 * differs from the local copy, then serves an older version, then stops the server and checks that
 * the program still starts.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using Xunit;

namespace Scanalyzer.Tests
{
    [Collection("Scanalyzer")]
    public class UpdateCheckTests
    {
        static readonly Type Program = typeof(MasterMDI).Assembly.GetType("Scanalyzer.Program");

        /// <summary>
        /// Invokes a parameterless non-public static method of Program by name; an exception it
        /// throws comes back wrapped in a TargetInvocationException.
        /// </summary>
        static object Run(string name)
        {
            return Program.GetMethod(name, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
        }

        /// <summary>
        /// The update server's files, as stubs/update-server has them, served on port 80 of this
        /// machine under the server's host name, with version texts of the test's own.
        /// </summary>
        static Process Serve(string dir, string programVersion, string databaseVersion)
        {
            string get = Path.Combine(dir, "get", "scanalyzer");
            Directory.CreateDirectory(get);
            File.Copy(Path.Combine(Setup.Root, "stubs", "update-server", "get", "scanalyzer", "Scanalyzer_MCF.CEZ"), Path.Combine(get, "Scanalyzer_MCF.CEZ"), true);
            File.WriteAllText(Path.Combine(get, "Scanalyzer_VERSION.txt"), programVersion);
            File.WriteAllText(Path.Combine(get, "Scanalyzer_DATABASE_VERSION.txt"), databaseVersion);
            // Maps the update host name to this machine, appending the line only when the hosts
            // file does not already mention the name.
            if (!File.ReadAllText("/etc/hosts").Contains("downloads.scanner-vendor.example"))
            {
                File.AppendAllText("/etc/hosts", "127.0.0.1 downloads.scanner-vendor.example\n");
            }
            Process server = Process.Start(new ProcessStartInfo("python3", "-m http.server 80 --bind 127.0.0.1 --directory " + dir) { UseShellExecute = false, RedirectStandardError = true });
            server.BeginErrorReadLine();
            // Polls up to 50 times, 100 ms apart (about 5 seconds), until the server answers; if
            // it never does, the server is still returned and the test's later assertions fail.
            for (int i = 0; i < 50; i++)
            {
                try
                {
                    new WebClient() { Proxy = null }.DownloadString("http://downloads.scanner-vendor.example/get/scanalyzer/Scanalyzer_VERSION.txt");
                    break;
                }
                catch (WebException)
                {
                    Thread.Sleep(100);
                }
            }
            return server;
        }

        [Fact]
        public void ChecksProgramAndDatabaseVersions()
        {
            string local = Path.Combine(Setup.Work, "Scanalyzer_MCF.CEZ");
            File.WriteAllText(local, "an older database");
            string served = Path.Combine(Setup.Root, "stubs", "update-server", "get", "scanalyzer", "Scanalyzer_MCF.CEZ");
            string dir = Path.Combine(Setup.Work, "server");
            // The database version text is the file name, a colon and the served file's byte
            // length.
            Process server = Serve(dir, "Scanalyzer:1.0.1", "Scanalyzer_MCF.CEZ:" + new FileInfo(served).Length);
            try
            {
                Ui.Run(() =>
                {
                    // The client has no proxy, so requests go straight to 127.0.0.1.
                    Program.GetField("wc", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new WebClient() { Proxy = null });
                    Program.GetField("mainlog", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new Logger("Main_Thread_Log"));
                    Assert.True((bool)Run("IsProgramUpdateAvaliable"));

                    // Points the database setting at the work copy; the finally block restores it
                    // so later tests read the real database.
                    Setup.Set("FileBase", "CEZ", local);
                    try
                    {
                        Run("DoDatabaseUpdate");
                        Assert.Equal(File.ReadAllBytes(served), File.ReadAllBytes(local));

                        // The local file now holds the served bytes, so replacing the served file
                        // with other text shows whether the second update downloads it again.
                        File.WriteAllText(Path.Combine(dir, "get", "scanalyzer", "Scanalyzer_VERSION.txt"), "Scanalyzer:1.0.0");
                        File.WriteAllText(Path.Combine(dir, "get", "scanalyzer", "Scanalyzer_MCF.CEZ"), "a newer database");
                        Assert.False((bool)Run("IsProgramUpdateAvaliable"));
                        Run("DoDatabaseUpdate");
                        Assert.Equal(File.ReadAllBytes(served), File.ReadAllBytes(local));
                    }
                    finally
                    {
                        Setup.Set("FileBase", "CEZ", Setup.Database);
                    }
                });
            }
            finally
            {
                server.Kill();
                server.WaitForExit();
            }

            Ui.Run(() =>
            {
                // With the server stopped, the check must report no update and the database update
                // must not throw, since Ui.Run rethrows any exception.
                Assert.False((bool)Run("IsProgramUpdateAvaliable"));
                Run("DoDatabaseUpdate");
                MasterMDI mdi = App.Start();
                Assert.Contains(mdi.MdiChildren, f => f is QuickManager);
                App.Exit(mdi);
            });
        }
    }
}
