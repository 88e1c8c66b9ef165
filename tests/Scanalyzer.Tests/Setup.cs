using System;
using System.IO;
using Xunit;

namespace Scanalyzer.Tests
{
    /// <summary>
    /// The registry, MasterMDI's singleton and the logging register are process-wide, so every
    /// test class that touches them runs in this one collection, one at a time.
    /// </summary>
    [CollectionDefinition("Scanalyzer", DisableParallelization = true)]
    public class ScanalyzerCollection : ICollectionFixture<Setup>
    {
    }

    /// <summary>
    /// Sets the settings a first start would ask for, before any Logger or MasterMDI is made.
    /// </summary>
    public class Setup
    {
        public static readonly string Root = FindRoot();
        public static readonly string Database = Path.Combine(Root, "Scanalyzer", "Database", "Scanalyzer_MCF.CEZ");
        public static readonly string Work = Path.Combine(Path.GetTempPath(), "SCANALYZER_TESTS");

        public Setup()
        {
            // Windows Forms binds its synchronization context to the thread that makes the first
            // control: that must be the tests' UI thread.
            Ui.Run(() => { });
            Directory.CreateDirectory(Work);
            using (DataSaver ds = new DataSaver("FileBase"))
            {
                ds.SetString("CEZ", Database);
                ds.SetString("LogFile", "/TMP/SCANALYZER_TESTS/LOG.LOG");
            }
            using (DataSaver ds = new DataSaver())
            {
                ds.SetBool("AdvancedUser", false);
                ds.SetInt("LockTimeout", 100);
                ds.SetInt("InterMessageDelay", 20);
                ds.SetInt("SendRecieveTimeout", 2000);
                ds.SetInt("ResetScannerTimeout", 1000);
                ds.SetInt("EnterBootloaderDelay", 200);
                ds.SetInt("ConnectResponseTimeout", 250);
            }
            using (DataSaver ds = new DataSaver("SecurityString"))
            {
                ds.SetBool("IsSecure", true);
            }
        }

        public static void Set(string folder, string name, string value)
        {
            using (DataSaver ds = new DataSaver(folder))
            {
                ds.SetString(name, value);
            }
        }

        private static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Scanalyzer.slnx")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            return dir;
        }
    }
}
