/*
 * Finds out what is on the other end of a port and, on success, builds a BasicFRSScanner for it.
 * IdentifyScanner repeats IdentifyFRSScanner until it succeeds or WaitTime runs out; each attempt
 * either asks for the version, optionally switching on extended test port mode, or, in bootloader
 * mode, asks for interface parameters. ScannerFiles come from the main window's CEZ file manager,
 * described by the version response or, when there is none, by a scanner picked in a dialog.
 * Static state is shared with other code: LastScannerInformation, set on each readable version
 * response, and TestPortCommands.ExtendedPortMode, cleared at the start of each attempt.
 */
using System;
using Scanalyzer.TestPortCommandsNameSpace;
using Scanalyzer.BootCommandsNameSpace;
namespace Scanalyzer
{
    /// <summary>
    /// A static class containing methods that opens a port and attempts to identify an FRS type scanner.
    /// </summary>
    public static class ScannerIdentifier
    {
        /// <summary>
        /// Specific logger statement for this class.
        /// </summary>
        private static Logger Log = new Logger("ScannerIdentifier");

        /// <summary>
        /// This holds the last scanner information.  It stays here to make it easy to get when communicating with a bootloader.
        /// </summary>
        public static ScannerInformation LastScannerInformation;

        /// <summary>
        /// This method opens a port and attempts to identify a connected scanner.
        /// </summary>
        /// <returns></returns>
        public static bool IdentifyScanner(PortHandler ph, ref ScannerAbstraction sa, RS232Port rsport, int WaitTime, bool bootloader)
        {
            // The caller must pass a port handler, a serial port and an empty scanner slot; any
            // breach is logged and returns false before the port is used.
            if (ph == null)
            {
                Log.Error("Identify Scanner called with NULL Port Handler.");
                return false;
            }

            if (sa != null)
            {
                Log.Error("Identify Scanner Called with ScannerAbstraction NOT NULL.");
                return false;
            }
            if (rsport == null)
            {
                Log.Error("Identify Scanner Called with RS232Port equal to NULL.");
                return false;
            }

            bool isScanner = false;
            DateTime start = DateTime.Now;
            // WaitTime is in milliseconds; zero or less means the loop never runs and false is
            // returned.
            TimeSpan waitTime = new TimeSpan(0, 0, 0, 0, WaitTime);

            // Attempts run back to back with no pause, and one started before the deadline
            // finishes even if it runs past it.
            while ((!isScanner) && DateTime.Now.Subtract(start) < waitTime)
            {
                isScanner = IdentifyFRSScanner(ph, ref sa, rsport, bootloader);
            }

            // sa is set only by a successful attempt; LoadScanner prepares the normal scanner,
            // while a bootloader scanner is handed back without it.
            if (sa != null)
            {
                if (!bootloader)
                {
                    sa.LoadScanner();
                }
            }

            return isScanner;
        }

        private static bool CreateEmptyScanner(ref ScannerAbstraction scanner)
        {
            // With null information GetScannerFiles asks the user for the scanner, and no port is
            // attached.
            scanner = new BasicFRSScanner(null, GetScannerFiles(null), null, false);
            return true;
        }

        private static ScannerInformation TestReadVersionResponse(ByteMessage message)
        {
            ScannerInformation ret = null;
            // Fewer than three data bytes counts as no version, checked before ReadVersionResponse
            // is built from the message.
            if (message == null || message.DataBytes == null || message.DataBytes.Length < 3)
            {
                return null;
            }
            else
            {
                ReadVersionResponse rvr = new ReadVersionResponse(message);
                if (rvr.IsDataMessage)
                {
                    ret = ScannerInformationFactory.GetScannerInformation(rvr);
                    // Replaced on each data response, even when the attempt is later dropped for a
                    // failed extended-mode switch.
                    LastScannerInformation = ret;
                }
            }
            return ret;
        }


        /// <summary>
        /// This is the method that actually attempts to identify the scanner with the test port mode.
        /// </summary>
        /// <param name="ph"></param>
        /// <returns></returns>
        private static bool IdentifyFRSScanner(PortHandler ph, ref ScannerAbstraction scanner, RS232Port rsport, bool bootloader)
        {

            bool ret = false;

            ByteMessage response = new ByteMessage();
            // Cleared first so an attempt never keeps extended mode from an earlier one.
            TestPortCommands.ExtendedPortMode = false;
            if (!bootloader)
            {
                ScannerInformation si = null;

                if (ph.WriteRead(new ReadVersion(), response, MasterMDI.ConnectResponseTimeout))
                {
                    si = TestReadVersionResponse(response);
                    if (si != null)
                    {
                        // Scanners flagged this way must ACK EnterTestPortExtendedMode; any other
                        // reply or no reply discards si, so the attempt fails and the loop
                        // retries.
                        if (si.EnterExtendedTestPortMode)
                        {
                            if (ph.WriteRead(new EnterTestPortExtendedMode(), response, MasterMDI.ConnectResponseTimeout))
                            {
                                if (response.IsACK)
                                {
                                    TestPortCommands.ExtendedPortMode = true;
                                }
                                else
                                {
                                    si = null;
                                    Log.Error("Scanner Identified as Extended test port mode but response was: " + response.ToSpacedString());
                                }
                            }
                            else
                            {
                                si = null;
                                Log.Error("Failed to recieve response to Extend Test Port Mode Command");
                            }
                        }
                    }
                }

                if (si != null)
                {
                    // false marks normal mode; the bootloader branch passes true.
                    BasicFRSScanner test = new BasicFRSScanner(ph, GetScannerFiles(si), rsport, false);
                    scanner = test;
                    ret = true;
                }
            }
            else
            {
                if (ph.WriteRead(new ReadInterfaceParameters(), response, MasterMDI.SendRecieveTimeout))
                {
                    // Only a reply whose first data byte is 2 is taken as a bootloader.
                    if (response.DataBytes.Length > 0 && response.DataBytes[0] == 2)
                    {
                        try
                        {
                            // Building InterfaceParameters checks the reply; if it throws, the
                            // exception is swallowed and the attempt counts as failed.
                            InterfaceParameters ipp = new InterfaceParameters(new BootCMDResponses(new AlrevikMessage(response)));
                            // Bootloader mode has no version information, so GetScannerFiles(null)
                            // shows the selection dialog.
                            BasicFRSScanner test = new BasicFRSScanner(ph, GetScannerFiles(null), rsport, true);
                            scanner = test;
                            TestPortCommands.ExtendedPortMode = false;
                            ret = true;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            return ret;
        }

        private static ScannerFiles GetScannerFiles(ScannerInformation si)
        {
            SelectScannerConfig sc = new SelectScannerConfig();
            CEZFileManager cm = MasterMDI.GetMasterMDI.FileManager;

            if (si != null)
            {
                // The version response chooses the scanner type and MCF version without asking the
                // user.
                sc.Type_String = si.ScannerType;
                sc.Version_String = si.MCFVersion;
            }
            else
            {
                // Without information the dialog, owned by the main window, lets the user pick
                // before the files are built.
                sc.ShowDialog(MasterMDI.GetMasterMDI);
            }
            // si, which may be null, is passed on with the selection.
            return cm.BuildScannerFiles(sc, si);
        }




    }
}
