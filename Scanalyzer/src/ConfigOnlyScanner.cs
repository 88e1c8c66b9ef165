/*
 * Acts as a scanner with no device behind it, working only on the configuration data held in the
 * ScannerFiles passed in. LoadScanner picks the first block interface and a default configuration
 * as _CurrentConfig, which the current-interface and configuration methods then read or change, so
 * it has to run before them. An interface change is also written into tag 1 of that configuration,
 * and GetFullConfig copies its tags into the Active set beside fresh default copies. Device
 * operations such as firmware, statistics and secure messages throw NotSupportedException, and the
 * scanner always reports itself as not connected.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

namespace Scanalyzer
{
    /// <summary>
    /// A Scanner by the name of Basic read/write scanner.
    /// </summary>
    public class ConfigOnlyScanner : ScannerAbstraction, IDisposable
    {
        /// <summary>
        /// The mechanism for writing the messages to the log.
        /// </summary>
        private Logger Log = null;

        /// <summary>
        /// Held by reference from the constructor; ConfigManager, interface names, scanner details
        /// and the picture all come from it, and Dispose clears its members.
        /// </summary>
        private ScannerFiles _ScannerDetails = null;

        /// <summary>
        /// The working configuration: set by LoadScanner, changed by SetCurrentInterface and
        /// SetFullConfig, and the source of the Active set in GetFullConfig.
        /// </summary>
        private ConfigurationContainer _CurrentConfig;

        public ConfigOnlyScanner(ScannerFiles sf)
        {
            Log = new Logger("BasicFRSScanner");
            _ScannerDetails = sf;
        }

        public List<string> GetEventLog(bool raw)
        {
            // No event log exists without a device, so the list is always empty whatever raw asks
            // for.
            return new List<string>();
        }

        public void LoadScanner()
        {
            // The first entry of BlockInterfaces becomes the starting interface, so that list must
            // not be empty.
            ushort defaultInterface = _ScannerDetails.ScannerConfiguration.BlockInterfaces()[0];

            _CurrentConfig = _ScannerDetails.ScannerConfiguration.GetDefaultConfiguration();
            _CurrentConfig.CurrentInterface = defaultInterface;
            _CurrentConfig.ConfigurationName = "Current "+ ConfigManager.Product;
        }

        #region ScannerAbstraction Members

        /// <summary>
        /// Sent to Top Level Application to indicate what interfaces are available sending command.
        /// </summary>
        public List<InterfaceDescriptor> GetAllInterfaces()
        {
            List<InterfaceDescriptor> id = new List<InterfaceDescriptor>();
            foreach (ushort aa in _ScannerDetails.ScannerConfiguration.Interfaces())
            {
                InterfaceDescriptor ii = new InterfaceDescriptor();
                ii.InterfaceName = _ScannerDetails.ScannerConfiguration.InterfaceToNames[aa];
                ii.InterfaceID = aa;
                id.Add(ii);
            }
            return id;
        }

        public InterfaceDescriptor GetCurrentInterface()
        {
            InterfaceDescriptor id = new InterfaceDescriptor();
            ConfigurationItemManager cm = this._ScannerDetails.ScannerConfiguration;

            // Both name and ID come from _CurrentConfig, so this reports the last interface set on
            // the working configuration, not a device state.
            id.InterfaceName = cm.InterfaceToNames[_CurrentConfig.CurrentInterface];
            id.InterfaceID = _CurrentConfig.CurrentInterface;
            return id;
        }

        public bool SetCurrentInterface(InterfaceDescriptor changeToInterface)
        {
            // The new interface is recorded both as CurrentInterface and, below, as the value of
            // tag 1, so the two stay in step.
            _CurrentConfig.CurrentInterface = changeToInterface.InterfaceID;
            byte[] data = BitConverter.GetBytes(changeToInterface.InterfaceID);
            // BitConverter returns bytes in machine order; on a little-endian machine they are
            // reversed so tag 1 holds the ID most significant byte first, the same on any machine.
            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);
            TagContainer tc = new TagContainer(1, data);
            // Replaces whatever tag 1 held; nothing here can report failure, so the result is
            // always true.
            _CurrentConfig[1] = tc;
            return true;
        }


        /// <summary>
        /// Returns the information about the connected scanner.
        /// </summary>
        /// <returns></returns>
        public System.Collections.Generic.Dictionary<string, string> GetScannerInformation()
        {
            System.Collections.Generic.Dictionary<string, string> scannerInfo = new Dictionary<string, string>();

            ConfigurationItemManager cm = this._ScannerDetails.ScannerConfiguration;
            // Without a device the connection entry is fixed at False, and the other entries come
            // from the selected scanner files and the current interface.
            scannerInfo.Add("Is Connected?", "False");
            scannerInfo.Add("Scanner", _ScannerDetails.ScannerSelect.Type_String);
            scannerInfo.Add("Version", _ScannerDetails.ScannerSelect.Version_String);
            scannerInfo.Add("Scale", _ScannerDetails.ScannerSelect.DoesScannerHaveScale.ToString());
            scannerInfo.Add("Interface", cm.InterfaceToNames[this._CurrentConfig.CurrentInterface]);

            return scannerInfo;
        }

        /// <summary>
        /// Returns a image of the scanner from the CEZ file if available.
        /// </summary>
        /// <returns></returns>
        public Image GetImage()
        {
            return _ScannerDetails.Picture;
        }

        /// <summary>
        /// Clears the shared ScannerFiles and the static LastScannerInformation, so this object and
        /// anything else holding the same ScannerFiles can't be used afterwards. A second call
        /// finds them cleared.
        /// </summary>
        public void Dispose()
        {
            _ScannerDetails.Picture?.Dispose();
            _ScannerDetails.Picture = null;
            _ScannerDetails.ScannerConfiguration = null;
            _ScannerDetails.ScannerSelect = null;
            _ScannerDetails.EVTFile?.Clear();
            _ScannerDetails.EVTFile = null;

            ScannerIdentifier.LastScannerInformation = null;
        }

        /// <summary>
        /// Reads through to the shared ScannerFiles each time, so after Dispose it returns null.
        /// </summary>
        public ConfigurationItemManager ConfigManager { get { return _ScannerDetails.ScannerConfiguration; } }

        public FirmwareDownloader GetFirmwareDownloader(bool BootloaderRecovery)
        { throw new NotSupportedException(); }

        public string GetStat(byte b)
        { throw new NotSupportedException(); }

        public ConfigurationContainer GetDefaultConfig()
        {
            InterfaceDescriptor ii = GetCurrentInterface();

            // Only the interface is taken from _CurrentConfig; the tag values are the defaults.
            ConfigurationContainer ret = _ScannerDetails.ScannerConfiguration.GetDefaultConfiguration();
            ret.CurrentInterface = _CurrentConfig.CurrentInterface;
            return ret;
        }

        public ConfigurationContainer GetMasterConfig()
        {
            InterfaceDescriptor ii = GetCurrentInterface();

            // As in GetDefaultConfig, the master values come back with only the interface taken
            // from _CurrentConfig.
            ConfigurationContainer ret = _ScannerDetails.ScannerConfiguration.GetMasterConfiguration();
            ret.CurrentInterface = _CurrentConfig.CurrentInterface;
            return ret;
        }

        public ComplexConfigContainer GetFullConfig()
        {
            ComplexConfigContainer ret = new ComplexConfigContainer();
            InterfaceDescriptor ii = GetCurrentInterface();
            ConfigurationContainer defaultConf = ConfigManager.GetDefaultConfiguration();

            // A User Defaults set is produced only for products IsNewProduct accepts; otherwise
            // ret.User is not assigned here.
            bool useUserDefaults = ScannerInformation.IsNewProduct(_ScannerDetails.ScannerConfiguration.Product);
            if (useUserDefaults) // Is User
            {
                ret.User = defaultConf.Clone();
                ret.User.ConfigurationName = "User Defaults: " + ConfigManager.Product;
                ret.User.User = true;
                ret.User.CurrentInterface = _CurrentConfig.CurrentInterface;
            }

            {
                // Factory Defaults is always built, from its own Clone of the same defaults.
                ret.Factory = defaultConf.Clone();
                ret.Factory.ConfigurationName = "Factory Defaults: " + ConfigManager.Product;
                ret.Factory.User = true;
                ret.Factory.CurrentInterface = _CurrentConfig.CurrentInterface;
            }

            // Active starts blank, named with product and interface, and is then filled from
            // _CurrentConfig, so it holds only the tags the working configuration has set.
            ret.Active = ConfigManager.GetBlankConfiguration("Active " + ConfigManager.Product + " " + ii.InterfaceName);
            ret.Active.User = true;
            ret.Active.CurrentInterface = _CurrentConfig.CurrentInterface;

            foreach (ushort tag in _CurrentConfig.GetTags())
            {
                ret.Active[tag] = _CurrentConfig[tag];
            }

            return ret;
        }

        public void SetFullConfig(ConfigurationContainer cc)
        {
            // cc goes into _CurrentConfig through MergeOverwriteConfig, so the next GetFullConfig
            // copies the result into Active.
            _CurrentConfig.MergeOverwriteConfig(cc);
        }

        /// <summary>
        /// Fixed at false: no port exists, and DoDisconnect below has nothing to close.
        /// </summary>
        bool ScannerAbstraction.IsConnected
        {
            get { return false; }
        }

        public bool SendSecureMessage(string message, ref string response)
        { throw new NotSupportedException(); }

        public bool DownloadSyncCmdResponse(List<ByteMessage> cmds, List<ByteMessage> responses, bool enterBootloaderMode, bool ignore_errors)
        { throw new NotSupportedException(); }

        /// <summary>
        /// Firmware updates need a device, so callers are told no here while the related firmware
        /// methods throw NotSupportedException.
        /// </summary>
        public bool CanUpdateFirmware()
        { return false; }

        public Scanalyzer.BootCommandsNameSpace.InterfaceParameters EnterBootloaderMode(bool BootloaderRecovery)
        { throw new NotSupportedException(); }

        public void DoDisconnect(bool reset)
        {
        }

        public List<string> GetEnhancedStatsLog()
        { throw new NotSupportedException(); }

        public List<string> GetEnhancedEventLog()
        { throw new NotSupportedException(); }

        #endregion
    }
}
