using System.Windows.Forms;

namespace Scanalyzer
{
    /// <summary>
    /// Builds the scanners and the firmware downloader the program works with.
    /// </summary>
    public static class StaticFactory
    {
        private static Logger Log = new Logger("StaticFactory");

        /// <summary>
        /// Opens the port chosen in ComPortDialog with its serial settings and identifies the
        /// scanner on it within the timeout; null, after telling the user, when none answers.
        /// </summary>
        public static ScannerAbstraction CreateScanner(int timeout, bool bootloader)
        {
            ComPortDialog settings = new ComPortDialog();
            RS232Port port = RS232Port.BuildRS232Port(settings.ComNumber, settings.BaudRate, settings.DataBits, settings.Parity, settings.StopBits);
            if (port == null)
            {
                Log.Error("Unable to open port {0}.", settings.ComNumber);
                MessageBox.Show("Unable to open " + settings.ComNumber + ".", "No Scanner Found", MessageBoxButtons.OK);
                return null;
            }

            PortHandler handler = new PortHandler(port);
            ScannerAbstraction scanner = null;
            if (!ScannerIdentifier.IdentifyScanner(handler, ref scanner, port, timeout, bootloader) || scanner == null)
            {
                handler.Dispose();
                port.Dispose();
                Log.Error("No scanner answered on {0}.", settings.ComNumber);
                MessageBox.Show("No scanner answered on " + settings.ComNumber + ".", "No Scanner Found", MessageBoxButtons.OK);
                return null;
            }
            return scanner;
        }

        /// <summary>
        /// The offline scanner on a type and version the user chooses.
        /// </summary>
        public static ScannerAbstraction CreateEmptyScanner()
        {
            SelectScannerConfig ssc = new SelectScannerConfig();
            if (ssc.ShowDialog(MasterMDI.GetMasterMDI) != DialogResult.OK)
            {
                return null;
            }
            ConfigOnlyScanner scanner = new ConfigOnlyScanner(MasterMDI.GetMasterMDI.FileManager.BuildScannerFiles(ssc, null));
            scanner.LoadScanner();
            return scanner;
        }

        /// <summary>
        /// S37 download for newer products, the bootloader for older ones.
        /// </summary>
        public static FirmwareDownloader BuildFirmwareDownloader(SelectScannerConfig ssc, bool bootloaderRecovery)
        {
            FirmwareDownloader downloader = new FirmwareDownloader();
            if (ScannerInformation.IsNewProduct(ssc.Type_String))
            {
                downloader.s37_updater = new UpdateMosaic();
            }
            else
            {
                downloader.bootloader_updater = new BootloaderUpdate(bootloaderRecovery);
            }
            return downloader;
        }
    }
}
