/*
 * Defines the contract a scanner back end fulfils: choosing an interface, reading information,
 * logs and images, reading and writing configuration, downloading firmware and disconnecting. The
 * delegates provide parameterless update and state callbacks, a progress percentage and a message
 * callback. Because the interface extends IDisposable, callers should Dispose an implementation
 * when they are done with it.
 */
using System;
using System.IO.Ports;
using System.Drawing;
using System.Collections.Generic;

namespace Scanalyzer
{
    public delegate void UpdateEvent();

    public delegate void StateChanged();

    public delegate void StatusUpdate(int percent_complete);

    public delegate void ResendMessage(string message);
    
    public interface ScannerAbstraction : IDisposable
    {
        //berfore use
        void LoadScanner();

        //interface 
        List<InterfaceDescriptor> GetAllInterfaces();

        InterfaceDescriptor GetCurrentInterface();

        bool SetCurrentInterface(InterfaceDescriptor changeToInterface);

        //config information
        Dictionary<String, string> GetScannerInformation();

        /// <summary>
        /// The raw flag selects between two forms of the event log.
        /// </summary>
        List<string> GetEventLog(bool raw);
        
        List<string> GetEnhancedEventLog();

        List<string> GetEnhancedStatsLog();

        string GetStat(byte b);

        Image GetImage();

        ConfigurationItemManager ConfigManager { get; }

        ConfigurationContainer GetDefaultConfig();

        ConfigurationContainer GetMasterConfig();

        ComplexConfigContainer GetFullConfig();

        void SetFullConfig(ConfigurationContainer cc);

        //download operations
        FirmwareDownloader GetFirmwareDownloader(bool BootloaderRecovery);
        
        bool IsConnected { get; }

        /// <summary>
        /// Takes the response by ref, so the bool reports the outcome while the reply text comes
        /// back through the argument.
        /// </summary>
        bool SendSecureMessage(string message, ref string response);

        bool DownloadSyncCmdResponse(List<ByteMessage> cmds, List<ByteMessage> responses, bool enter_boot_loader_mode, bool ignore_errors);

        Scanalyzer.BootCommandsNameSpace.InterfaceParameters EnterBootloaderMode(bool BootloaderRecovery);

        void DoDisconnect(bool reset);
    }
}
