/*
 * Drives a serial-attached scanner through request and reply commands: it reads identification,
 * version and log data, reads and writes configuration blocks across interfaces, manages feature
 * keys, enters bootloader mode, erases blocks and resets the device. Apart from
 * DownloadSyncCmdResponse and EraseBlocks, every exchange goes through SendCommandResponse, which
 * serializes port use with a lock, resends on a single-byte 22 reply, and re-enters extended test
 * port mode when a multi-byte reply does not start with 130. Long jobs run through
 * BackgroundLoading and pass results back in the ScannerInfo, FactoryConfigValue, UserConfigValue,
 * ActiveConfigValue and ULEScript fields, which the public wrappers read once Start returns and,
 * for the configuration fields, then clear. Resets lower RTS and DTR and set ResetSent, which
 * DoDisconnect checks so that its exit or reset command is sent only while the link is considered
 * live.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.Runtime.ConstrainedExecution;
using System.Runtime.CompilerServices;
using Scanalyzer.Base_Generics;
using Scanalyzer.TestPortCommandsNameSpace;
using Scanalyzer.BootCommandsNameSpace;


namespace Scanalyzer
{
    /// <summary>
    /// Class to Perform Basic Operations with an FRS Scanner.
    /// </summary>
    public class BasicFRSScanner : ScannerAbstraction, IDisposable
    {
        /// <summary>
        /// Logger for this scanner.
        /// </summary>
        private Logger Log { get; set; }

        /// <summary>
        /// The RS232 port object carries line control (RTS, DTR) and the pass-through baud rate,
        /// while _Port performs the actual write and read exchanges; IsConnected reports true only
        /// while both references are non-null, and Dispose nulls both.
        /// </summary>
        private RS232Port _RS232Port = null;
        private PortHandler _Port = null;
        private ScannerFiles _ScannerDetails = null;
        /// <summary>
        /// Selects ResetSystem over ResetScanner when DoDisconnect resets; it is set from the
        /// constructor argument or by EnterBootloaderMode after an acknowledged entry, and cleared
        /// by DoDisconnect.
        /// </summary>
        private bool BootloadMode = false;
        /// <summary>
        /// Once true, DoDisconnect sends nothing, so a disconnect right after Reset does not try to
        /// talk to a scanner that was just reset; ResetAndReconnect sets it back to false when the
        /// scanner answers again.
        /// </summary>
        private bool ResetSent = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicFRSScanner"/> class.
        /// </summary>
        /// <param name="ph">The ph.</param>
        /// <param name="sf">The sf.</param>
        /// <param name="rs232port">The rs232port.</param>
        /// <param name="Bootloader">if set to <c>true</c> [bootloader].</param>
        public BasicFRSScanner(PortHandler ph, ScannerFiles sf, RS232Port rs232port, bool Bootloader = false)
        {
            Log = new Logger(this);

            // The constructor only stores its collaborators; no command is sent to the scanner
            // until a later call.
            _Port = ph;

            _ScannerDetails = sf;

            _RS232Port = rs232port;
            BootloadMode = Bootloader;

        }

        /// <summary>
        /// Disconnects from the scanner and releases the ports.
        /// </summary>
        public void Dispose()
        {
            // DoDisconnect must run while _Port is still set, because it sends its command through
            // SendCommandResponse, which uses _Port, and it also drives RTS and DTR, so both ports
            // are disposed only afterwards. Passing false sends the exit-test-port command rather
            // than a reset.
            if (_Port != null)
            {
                DoDisconnect(false);
                _Port.Dispose();
                _Port = null;
            }

            if (_RS232Port != null)
            {
                _RS232Port.Dispose();
                _RS232Port = null;
            }

            if (_ScannerDetails != null)
            {
                _ScannerDetails = null;
            }

            // Clears the static scanner information that LoadScannerInformation and HasFeatureKeys
            // read.
            ScannerIdentifier.LastScannerInformation = null;
        }

        /// <summary>
        /// Returns the default configuration set to the current interface.
        /// </summary>
        /// <returns></returns>
        public ConfigurationContainer GetDefaultConfig()
        {
            
            // The scanner is asked for its active interface so the returned default set is tagged
            // with it; WriteConfig later refuses to write a container whose CurrentInterface
            // differs from the scanner's.
            InterfaceDescriptor id = GetCurrentInterface();
            // A failed interface read is reported as null, as GetCurrentInterface reports it.
            if (id == null)
                return null;

            ConfigurationContainer cc = _ScannerDetails.ScannerConfiguration.GetDefaultConfiguration();

            cc.CurrentInterface = id.InterfaceID;

            return cc;

        }

        /// <summary>
        /// Works like GetDefaultConfig but starts from the master configuration, and also returns
        /// null when the interface cannot be read.
        /// </summary>
        public ConfigurationContainer GetMasterConfig()
        {

            InterfaceDescriptor id = GetCurrentInterface();
            // A failed interface read is reported as null, as GetCurrentInterface reports it.
            if (id == null)
                return null;
            
            ConfigurationContainer cc = _ScannerDetails.ScannerConfiguration.GetMasterConfiguration();

            cc.CurrentInterface = id.InterfaceID;

            return cc;

        }

        /// <summary>
        /// Provides the current full configuration for the scanner including factory, current, and user
        /// </summary>
        /// <returns></returns>
        public ComplexConfigContainer GetFullConfig()
        {
            // Builds a snapshot from the sets gathered by InternalGetAllConfig. Only sets that the
            // read produced are filled: the active set whenever its read succeeded, and in
            // advanced mode either the factory or the user set, depending on whether IsNewProduct
            // accepts the product.
            ComplexConfigContainer ccc = new ComplexConfigContainer();

            BackgroundLoading bl = new BackgroundLoading(this.InternalGetAllConfig);
            bl.Start();

            if (FactoryConfigValue != null)
            {
                // Each set present receives its own Clone of the ULE script that
                // InternalGetAllConfig read last.
                ccc.Factory = FactoryConfigValue.Clone();

                if (ULEScript != null)
                {
                    ccc.Factory.ULE = ULEScript.Clone();
                }
            }

            if (UserConfigValue != null)
            {
                ccc.User = UserConfigValue.Clone();
                if (ULEScript != null)
                {
                    ccc.User.ULE = ULEScript.Clone();
                }
            }

            if (ActiveConfigValue != null)
            {
                ccc.Active = ActiveConfigValue.Clone();
                if (ULEScript != null)
                {
                    ccc.Active.ULE = ULEScript.Clone();
                }
            }

            //Clear Values.
            ULEScript = null;
            // The hand-off fields are cleared after copying, so a later call cannot return sets
            // left over from an earlier read.
            FactoryConfigValue = null;
            UserConfigValue = null;
            ActiveConfigValue = null;

            return ccc;
        
        }

        /// <summary>
        /// Set Full Configuration, writes it to all interfaces of the scanner.
        /// </summary>
        /// <param name="cc"></param>
        public void SetFullConfig( ConfigurationContainer cc )
        {
            // SetAllConfig takes its input from the ActiveConfigValue field rather than from a
            // parameter, so the container is stored there before the background run and the field
            // is cleared once Start returns.
            ActiveConfigValue = cc;
            BackgroundLoading bl = new BackgroundLoading(this.SetAllConfig);
            bl.Start();
            ActiveConfigValue = null;
        }

        /// <summary>
        /// The scanner's event file from the database.
        /// </summary>
        public INIClass EventFile
        {
            get
            {
                return _ScannerDetails.EVTFile;
            }
        }

        /// <summary>
        /// ConfigItemManager with Database of Scanner
        /// </summary>
        public ConfigurationItemManager ConfigManager
        {
            get
            {
                return _ScannerDetails.ScannerConfiguration;
            }
        }

        ConfigurationContainer FactoryConfigValue = null;
        ConfigurationContainer UserConfigValue = null;
        
        ConfigurationContainer ActiveConfigValue = null;
        ConfigurationULE ULEScript = null;

        /// <summary>
        /// Message Sent in a Security Scenario In a Message received.
        /// </summary>
        /// <param name="bm"></param>
        /// <returns></returns>
        public bool IsSecurityMessage(ByteMessage bm)
        {
            // Decides whether a raw test port message is restricted. Anything with fewer than five
            // data bytes counts as restricted. Only command 16 is examined further: it is parsed
            // as a configuration write and is restricted when its tag is unknown to the scanner's
            // configuration or is marked sealed or centralized. Every other command of sufficient
            // length is allowed.
            if (bm.DataBytes.Length < 5)
                return true;

            TestPortCommands tpc = new TestPortCommands( new AlrevikMessage(new ByteMessage(bm)) );
            
            if (tpc.Command == 16)
            {
                WriteConfig wc = new WriteConfig(tpc);
                ushort tagAddress = wc.ConfigItem;

                if ( !_ScannerDetails.ScannerConfiguration.TagItems.ContainsKey(tagAddress) ) 
                    return true;

                TagItemDetails tid = _ScannerDetails.ScannerConfiguration.TagItems[tagAddress];
                if ( tid.AccessSealed || tid.AccessCentralized )
                {
                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Get & Return Scanner Information from scanner
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetScannerInformation()
        {
            // LoadScannerInformation fills the ScannerInfo field; the dictionary returned is
            // whatever that field holds once Start returns, which is empty when the version read
            // failed.
            BackgroundLoading bl = new BackgroundLoading(this.LoadScannerInformation);
            bl.Start();

            return ScannerInfo;
        }

        /// <summary>
        /// Local Member container of Scanner Information, Dictionary
        /// </summary>
        private Dictionary<String, String> ScannerInfo;
        /// <summary>
        /// Load Scanner Information into the ScannerInfo Member Variable
        /// </summary>
        private void LoadScannerInformation()
        {
            LoadingScreen.SetInformationText("Loading Scanner Version...");
            // A new dictionary is built on each load, and every key added below is distinct, so
            // Add never meets a duplicate.
            ScannerInfo = new Dictionary<String, String>();

            ByteMessage bm = new ByteMessage();
            if (SendCommandResponse(new ReadVersion(), bm))
            {

                // A BEL reply to the version request gets exactly one retry; if the second reply
                // is still BEL, nothing is added and the dictionary stays empty.
                if (bm.IsBEL)
                {
                    SendCommandResponse(new ReadVersion(), bm);
                }

                if (!bm.IsBEL)
                {
                    ReadVersionResponse rvr = new ReadVersionResponse(bm);

                    InterfaceDescriptor scannerInterface = GetCurrentInterface();

                    // Scanner type and scale flag come from the static identification result
                    // rather than from this version reply.
                    ScannerInformation si = ScannerIdentifier.LastScannerInformation;

                    ScannerInfo.Add("Scanner", si.ScannerType);
                    ScannerInfo.Add("Scale", si.HasScale.ToString());
                    
                    // The version number is formatted as four hex digits, for example 0x012A gives
                    // "012A", and that text is passed to HEXAsciiToString.
                    ScannerInfo.Add("Version", SupportFunctions.HEXAsciiToString(rvr.SoftwareVersionNumber.ToString("X4")));
                    ScannerInfo.Add("Interface", scannerInterface.InterfaceName);
                    // GetConfiguration, GetModel, GetSerial and GetBoardSerial return a failure
                    // text instead of throwing, so a failed read shows up as that text in the
                    // value rather than ending the load.
                    ScannerInfo.Add("Configuration", GetConfiguration());
                    ScannerInfo.Add("ScannerType", rvr.ScannerType.ToString("X4"));
                    ScannerInfo.Add("ROM", rvr.ApplicationCode );
                    ScannerInfo.Add("Comet", rvr.CometROMNumber);
                    ScannerInfo.Add("CPLD", rvr.CPLDRevisionNumber.ToString("X4"));
                    ScannerInfo.Add("MCF", rvr.R99VersionForMCF);
                    ScannerInfo.Add("Scale IF", rvr.ScaleInterfaceHardware.ToString("X4"));
                    ScannerInfo.Add("Model", GetModel());
                    ScannerInfo.Add("Serial", GetSerial());
                    ScannerInfo.Add("Board", GetBoardSerial());
                    ScannerInfo.Add("Is Connected?", "True");


                    // Only products that IsNewProduct accepts are asked for the configuration
                    // marker; a reply that cannot be parsed is ignored and the entry is left out.
                    bool isNewProduct = ScannerInformation.IsNewProduct(_ScannerDetails.ScannerConfiguration.Product);

                    if (isNewProduct)
                    {
                        if (SendCommandResponse(new MosaicConfigTouch(), bm))
                        {
                            try
                            {
                                MosaicConfigTouchResponse sym_conf = new MosaicConfigTouchResponse(bm);
                                ScannerInfo.Add("Configuration Marker", sym_conf.ConfigurationStatus);

                            }
                            catch (Exception)
                            {
                                
                            }
                        }
                    }

                    // The compile time text is read as 96 bytes of memory starting at the address
                    // that the version reply reports.
                    ReadMemory cmc = new ReadMemory(rvr.CompileTimeStringAddress, 96);

                    if (SendCommandResponse(cmc, bm))
                    {
                        ReadMemoryResponse cmcr = new ReadMemoryResponse(bm);
                        ScannerInfo.Add("Compile Time", SupportFunctions.BytesToDisplayString( cmcr.MemoryBytes ));
                    }
                }
            }
           
        }

        /// <summary>
        /// Get all get all the interfaces.
        /// </summary>
        /// <returns></returns>
        public List<InterfaceDescriptor> GetAllInterfaces()
        {
            // Lists every interface the configuration database knows and names each through
            // InterfaceToNames; no command is sent to the scanner.
            List<InterfaceDescriptor> ret_val = new List<InterfaceDescriptor>();

            foreach (ushort ifAsUShort in ConfigManager.Interfaces())
            {

                InterfaceDescriptor id = new InterfaceDescriptor();

                id.InterfaceName = ConfigManager.InterfaceToNames[ifAsUShort];
                id.InterfaceID = ifAsUShort;

                ret_val.Add(id);
            }

            return ret_val;
        }

        /// <summary>
        /// Get the current interface.
        /// </summary>
        /// <returns></returns>
        public InterfaceDescriptor GetCurrentInterface()
        {
            // Returns null when the read fails, and GetDefaultConfig, GetMasterConfig, ReadConfig
            // and InternalGetAllConfig stop early on that null. The interface number in the reply
            // is looked up in InterfaceToNames to name the descriptor.
            LoadingScreen.SetInformationText("Reading Current Interface Descriptor...");
            ByteMessage bm = new ByteMessage();
            InterfaceDescriptor id = null;

            if (SendCommandResponse(new ReadInterface(), bm))
            {
                id = new InterfaceDescriptor();
                ReadInterfaceResponse rir = new ReadInterfaceResponse(bm);

                id.InterfaceName = ConfigManager.InterfaceToNames[rir.InterfaceItem];
                id.InterfaceID = rir.InterfaceItem;
                LoadingScreen.SetInformationText("Current Interface is : " + id.InterfaceName);
            }
            else
            {
                Log.Error("Unable to Read Interface from scanner.");
            }

            return id;
        }

        /// <summary>
        /// Set the current interface by InterfaceDescriptor.
        /// </summary>
        /// <param name="changeToInterface">The change to interface.</param>
        /// <returns></returns>
        public bool SetCurrentInterface(InterfaceDescriptor changeToInterface)
        {
            // The public overload passes on only the descriptor's ID; the name it carries is not
            // used.
            return this.SetCurrentInterface(changeToInterface.InterfaceID);
        }

        /// <summary>
        /// Set the current interface by ushort InterfaceID.
        /// </summary>
        /// <param name="InterfaceID">The InterfaceID adress we want to switch to.</param>
        /// <returns></returns>
        private bool SetCurrentInterface(ushort InterfaceID)
        {
            // The interface name is looked up before anything is sent, for the progress text.
            LoadingScreen.SetInformationText("Switching Interfaces to: " + ConfigManager.InterfaceToNames[InterfaceID]);
            bool ret_val = false;
            ByteMessage bm = new ByteMessage();

            // Only an ACK counts as success; any other reply, or a failed exchange, is logged as a
            // failed switch. On success an extra InterMessageDelay is waited on top of the one
            // SendCommandResponse already waits.
            if (SendCommandResponse(new WriteInterface(InterfaceID), bm))
            {
                if (bm.IsACK)
                {
                    LoadingScreen.SetInformationText("Changed Interface to: " + ConfigManager.InterfaceToNames[InterfaceID]);
                    Log.Event("Changed to Interface: {0}", InterfaceID.ToString("X4"));
                    ret_val = true;
                    Thread.Sleep(MasterMDI.InterMessageDelay);
                }
            }

            if (!ret_val)
            {
                Log.Error("Failed to Change Interfaces: {0}", InterfaceID.ToString("X4"));
            }

            return ret_val;
        }

        /// <summary>
        /// Calls InternalLoadScanner() in the background.
        /// </summary>
        public void LoadScanner()
        {
            
            // Runs InternalLoadScanner through BackgroundLoading.
            BackgroundLoading bl = new BackgroundLoading(this.InternalLoadScanner);
            bl.Start();
        }

        /// <summary>
        /// Loads the block overlay from the scanner if it is not complete yet.
        /// </summary>
        private void InternalLoadScanner()
        {
            // The connection check only logs; loading continues either way.
            if (IsConnected)
            {
                Log.Log("Scanner connected in Load Scanner State.");
            }
            else
            {
                Log.Error("Scanner Not Connected when it should be...");
            }

            //Profile Block Overlay if it isn't loaded yet.
            if (!ConfigManager.IsBlockOverlayComplete)
            {
                LoadBlockOverlay();
            }
        }

        /// <summary>
        /// Load the Block Overlay from the Scanner
        /// </summary>
        private void LoadBlockOverlay()
        {
            // Reads the block overlay with two commands in a fixed order. The first reply is
            // parsed into its response object before bm is reused for the second command, and the
            // overlay is handed to ConfigManager only when both exchanges succeed; either failure
            // is only logged, and this call then sets no overlay.
            ByteMessage bm = new ByteMessage();

            LoadingScreen.SetInformationText("Reading Valid Interfaces & Block Information ...");
            if (!SendCommandResponse(new ReadInterfaceAndBlockInformation(), bm ))
            {
                Log.Error("ERROR ReadInterfaceAndBlockInformation: {0}", bm);
            }
            else
            {
                ReadInterfaceAndBlockInformationResponse ifBlockResp = new ReadInterfaceAndBlockInformationResponse(bm);

                LoadingScreen.SetInformationText("Reading Valid Interfaces and Config Blocks...");
                if (SendCommandResponse(new ReadValidIFTypesAndConfigBlocks(), bm))
                {
                    ReadValidIFTypesAndConfigBlocksResponse richbr = new ReadValidIFTypesAndConfigBlocksResponse(bm);

                    ConfigManager.SetBlockOverlay(ifBlockResp, richbr);

                }
                else
                {
                    Log.Error("ERROR: ReadInterfaceAndBlockInformationResponse: {0}", bm);
                }
            }

        }

        /// <summary>
        /// Gets the image that we want.
        /// </summary>
        /// <returns></returns>
        public Image GetImage()
        {
            // Returns the picture from the scanner's database entry; nothing is read from the
            // device.
            return _ScannerDetails.Picture;
        }

        /// <summary>
        /// Connections the established.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                // Checks only that both port objects are still held and exchanges no message, so
                // it stays true after a reset until Dispose clears the references.
                if (_RS232Port == null)
                    return false;

                if (_Port == null)
                    return false;

                return true;

            }
        }
        
        /// <summary>
        /// Write Configuration
        /// </summary>
        /// <param name="cc"></param>
        private void WriteConfig( ConfigurationContainer cc )
        {
            // Writes one container to the scanner's current interface. The scanner must already be
            // on cc.CurrentInterface; if not, nothing is written, so callers such as SetAllConfig
            // switch the interface and set CurrentInterface before calling.
            InterfaceDescriptor id = GetCurrentInterface();
            string interfaceName = cc.ConfigMaster.InterfaceToNames[cc.CurrentInterface];
            
            string loadingScreenText = String.Format( "Writing Configuration {0}:\nInterface: {1}", cc.ConfigurationName, interfaceName );
            LoadingScreen.SetInformationText(loadingScreenText); 


            if (id.InterfaceID != cc.CurrentInterface)
            {
                Log.Error("WRONG INTERFACE FOR CONFIGURATION! THIS MUST BE SETUP BEFORHAND! ~ ERROR!");
                return;
            }

            // Tags are written one at a time; a failed item is logged by WriteConfigItem and the
            // loop carries on, advancing the progress bar once for every tag.
            foreach (ushort tag in cc.GetTags())
            {
                TagContainer tc = cc[tag];
                WriteConfigItem(tc);
                LoadingScreen.IncrementOne();
            }

            // After all tags are written, the Factory and User flags decide whether the current
            // settings are then copied into the factory set, the user set, or both.
            if (cc.Factory)
            {
                CopyCurrentToFactory();
            }

            if (cc.User)
            {
                CopyCurrentToUser();
            }
                

        }

        /// <summary>
        /// Write Configuration Item.
        /// </summary>
        /// <param name="tc"></param>
        /// <returns></returns>
        private bool WriteConfigItem(TagContainer tc)
        {
            // Returns true only when the scanner acknowledges the write with an ACK; a non-ACK
            // reply is logged with its bytes.
            bool success = false;
            Log.Log(tc.ToString());

            ByteMessage bm = new ByteMessage();
            if (SendCommandResponse(new WriteConfig(tc.TagID, tc.Value), bm))
            {
                if (bm.IsACK)
                {
                    success = true;
                }
                else
                {
                    Log.Error("ERROR: {0}", tc.ToString());
                    Log.Error("Response : {0}", bm.ToSpacedString());
                }

            }
            
            bm = null;
            return success;
        }

        /// <summary>
        /// Configuration Container Read Config
        /// </summary>
        /// <returns></returns>
        private ConfigurationContainer ReadConfig()
        {
            // Reads the active configuration of the current interface block by block and returns
            // it as a container named after the product and interface. Returns null when the
            // interface cannot be read or when a block request leaves no reply bytes.
            InterfaceDescriptor id = GetCurrentInterface();
            if (id == null)
                return null;
            string readConfigText = "ReadConfig : " + id.InterfaceName;

            ConfigurationContainer cc = ConfigManager.GetBlankConfiguration("Active " + ConfigManager.Product + " " + id.InterfaceName );
            
            cc.CurrentInterface = id.InterfaceID;


            LoadingScreen.SetInformationText(readConfigText);
            ReadConfigurationBlockResponse rcbr = null;
            ByteMessage bm = new ByteMessage();
            
            List<byte> configBytes = new List<byte>();

            bool doneReading = false;


            // The first block request starts the read; its failure is only logged, and the loop
            // below still inspects whatever bm holds.
            Thread.Sleep(100);
            if (SendCommandResponse(new ReadFirstConfigBlock(), bm))
            {
                Log.Log("Read First Config Block done.");
            }
            else
            {
                Log.Error("FAILED TO READ FIRST CONFIG BLOCK.");
            }
            Thread.Sleep(100);

            do
            {

                // A null DataBytes means no block arrived; the whole read is abandoned and null is
                // returned.
                if (bm.DataBytes == null)
                {
                    LoadingScreen.SetInformationText("FAILED :" + readConfigText);
                    LoadingScreen.SetErrorMessage("FAILED :" + readConfigText);
                    Log.Error("FAILED: {0}", readConfigText);
                    return null;
                }

                rcbr = new ReadConfigurationBlockResponse(bm);

                // Each data reply adds its config item bytes and triggers a request for the next
                // block; the first reply that is not a data message ends the read, and its own
                // bytes are not kept. For example, two data blocks followed by an end reply make
                // three requests in all and collect the bytes of two blocks.
                if (rcbr.IsDataMessage)
                {
                    configBytes.AddRange(rcbr.GetConfigItems);

                    if (SendCommandResponse(new ReadSuccessiveConfigBlock(), bm))
                    {
                        Log.Log("Read Successive Config Block done.");
                    }
                    else
                    {
                        Log.Error("FAILED TO READ Successive CONFIG BLOCK.");
                    }

                    Thread.Sleep(100);
                }
                else
                {
                    doneReading = true;
                }

            } while ( !doneReading );

            // The collected bytes are split into tag containers; if none come out, the error is
            // logged and the blank container is returned without values.
            List<TagContainer> tagList = TagItemDetails.MakeTagsFromBlockRead(configBytes);

            if (tagList == null || tagList.Count == 0)
            {
                Log.Error("Failure to convert Block Bytes to Tag Containers.");
            }
            else
            {
                List<String> allTagLines = new List<string>();
                foreach (TagContainer tc in tagList)
                {

                    // Each tag is stored in the container under its own ID and advances the
                    // progress bar once.
                    cc[tc.TagID] = tc;
                    allTagLines.Add(tc.ToString());
                    LoadingScreen.IncrementOne();

                }

                Log.Log("Start of Tag Item Values:", allTagLines, 30, 5);

            }
            
            return cc;
        }



        /// <summary>
        /// Send a Command (Simple Send)
        /// </summary>
        /// <param name="send"></param>
        /// <returns></returns>
        private bool SendCommandAck(ByteMessage send)
        {
            // Returns true only when the exchange succeeds, reply bytes exist and the reply is an
            // ACK; the missing-reply and non-ACK cases are logged differently.
            bool success = false;

            ByteMessage recv = new ByteMessage();
            if (SendCommandResponse(send, recv))
            {
                
                if (recv.DataBytes != null)
                {
                    if (recv.IsACK)
                    {
                        success = true;
                    }
                    else
                    {
                        Log.Error("Data bytes Response is Not an ACK: {0}", recv.ToString());
                    }

                }
                else
                {
                    Log.Error("No Response from Command -> ACK");
                }

            }
            return success;
        }


        /// <summary>
        /// Write & Read Data from Port.
        /// </summary>
        /// <param name="send"></param>
        /// <param name="recv"></param>
        /// <returns></returns>
        private bool SendCommandResponse( ByteMessage send, ByteMessage recv)
        {
            // Performs one command exchange under a lock on this instance, so commands from
            // different threads never interleave on the port. The loop resends the same command
            // until a reply is accepted: an empty reply fails, a single byte 22 (logged as SYN)
            // causes a resend, any other single byte is accepted, and a longer reply is accepted
            // unless extended port mode is on and its first byte is not 130.
            bool success = true;
            lock (this)
            {
                bool loopFinished;

                do
                {
                    success = _Port.WriteRead(send, recv);

                    if (success)
                    {
                        if (recv.DataBytes.Length == 0)
                        {
                            Log.Error("Invalid Data Length : {0}", send.ToString());
                            success = false;
                            loopFinished = true;
                        }
                        else if (recv.DataBytes.Length == 1)
                        {
                            // Example: replies [22] then [6] cost two WriteRead calls and give a
                            // true result, with recv holding the second reply.
                            if (recv.DataBytes[0] == 22)
                            {
                                //loop around
                                Log.Log("Received SYN, Send Command Response again.");
                                loopFinished = false;
                            }
                            else
                            {
                                loopFinished = true;
                            }
                        }
                        else
                        {        

                            // Extended test port mode is a static flag shared with other code, so
                            // this check reflects whatever mode was last entered or left anywhere.
                            if (TestPortCommands.ExtendedPortMode)
                            {
                                // VERIFY that we didn't receive incorrect response... 
                                if (recv.DataBytes[0] != 130)
                                {
                                    Log.Error("Recieved a response from the scanner that is NOT an extended test port mode response.");
                                    //ATTEMPT reset of extended test port mode.

                                    Log.Error("Trying to re enter extended test port mode.");

                                    // On a mismatched reply the port is asked directly to re-enter
                                    // extended mode. A first reply byte of 6 or 130 keeps the flag
                                    // set; anything else clears it, so later multi-byte replies
                                    // skip the check. The original command is resent in both
                                    // cases.
                                    success = _Port.WriteRead(new EnterTestPortExtendedMode(), recv);

                                    if (success && recv.DataBytes.Length > 0 && (recv.DataBytes[0] == 6 || recv.DataBytes[0] == 130))
                                    {
                                        // loop around again, resend message...
                                        Log.Error("Re-entered Extened test port mode, resending command.");
                                    }
                                    else
                                    {
                                        Log.Error("Failed to read response from enter extended test port mode.");
                                        TestPortCommands.ExtendedPortMode = false;
                                    }

                                    // ALSO set loop finished to false to resend message that was supposed to be received...
                                    loopFinished = false;
                                    Log.Error("Resending packet.");
                                }
                                else
                                {
                                    // ELSE just process it...
                                    loopFinished = true;
                                }
                            }
                            else
                            {
                                // IF not in EXTENDED port mode just process it.
                                loopFinished = true;
                            }
                        }
                    }
                    else //if false
                    {
                        // A failed WriteRead ends the loop at once with false; no resend is
                        // attempted.
                        Log.Error("Return value from WriteRead Port is false: {0}, {1}", send, recv);
                        loopFinished = true;
                    }
                } while (!loopFinished);
            }

            // The delay is waited after every exchange, outside the lock, whatever the outcome.
            Thread.Sleep(MasterMDI.InterMessageDelay);
            return success;

        }

        /// <summary>
        /// get Stats from scanner
        /// </summary>
        /// <param name="stat"></param>
        /// <returns></returns>
        public string GetStat( byte stat )
        {
            // Returns the raw reply for the requested statistic as spaced text, or null when the
            // exchange fails.
            string ret_val_string = null;

            GetStatistics stat_getter = new GetStatistics(stat);

            ByteMessage recv_bm = new ByteMessage();

            if (SendCommandResponse(stat_getter, recv_bm))
            {
                ret_val_string = recv_bm.ToSpacedString();
            }
            else
            {
                Log.Error("FAILED TO Read Stat: {0}", stat);
            }

            return ret_val_string;
        
        }

        /// <summary>
        /// Check to see if these scanners have feature keys in the xml file.
        /// </summary>
        /// <returns></returns>
        public bool HasFeatureKeys()
        {
            // Looks only at the locally saved data, not at the scanner: it is true when the entry
            // for the identified scanner type has a sub-entry named FeatureKey, compared without
            // regard to case.
            bool returnValue = false;

            using (DataSaver ds = new DataSaver("Scanners"))
            {
                ScannerInformation si = ScannerIdentifier.LastScannerInformation;
                using (DataSaver scannerType = ds.GetSub(si.ScannerType))
                {
                    if (scannerType.GetSubs().Exists(sub => string.Equals(sub, "FeatureKey", StringComparison.OrdinalIgnoreCase)))
                    {
                        returnValue = true;
                    }
                }

            }
            return returnValue;
        }

        /// <summary>
        /// Get the Feature Key.
        /// </summary>
        /// <returns></returns>
        public ushort GetFeatureKey()
        {
            // Returns 0 when the read fails, which a caller cannot tell apart from a feature set
            // of 0.
            ushort featureKey = 0;

            ReadSoftwareFeatureSet rsfs = new ReadSoftwareFeatureSet();
            ByteMessage bm = new ByteMessage();

            if (SendCommandResponse(rsfs, bm))
            {
                ReadSoftwareFeatureSetResponse rsfsr = new ReadSoftwareFeatureSetResponse( bm );
                featureKey = rsfsr.FeatureSet;
            }
            else
            {
                Log.Error("Failed to Get Feature Key.");
            }
            return featureKey;
        }

        /// <summary>
        /// Sets the feature key.
        /// </summary>
        /// <param name="featureKey">The feature key.</param>
        /// <param name="mask">The mask.</param>
        public void SetFeatureKey(ushort featureKey, ushort mask)
        {
            SetSoftwareFeatureSet ssfs = new SetSoftwareFeatureSet(featureKey);
            ClearFeatureSet cfs = new ClearFeatureSet(mask);
            ByteMessage bm = new ByteMessage();

            // The mask is cleared first, and the new feature set is written only when the clear
            // succeeded; a failed clear leaves the set command unsent. Neither outcome is reported
            // to the caller.
            if (SendCommandResponse(cfs, bm))
            {
                Log.Event("Cleared Feature Key.");

                if (SendCommandResponse(ssfs, bm))
                {
                    Log.Event("Set Feature Key to: {0}", featureKey);
                }
                else
                {
                    Log.Error("Failed to set feature Key to: {0}", featureKey);
                }
            }
            else
            {
                Log.Error("Failed to Clear Feature Key.");
            }



        }
        
        /// <summary>
        /// Grabs the current Firmware Downloader of a scanner.
        /// </summary>
        /// <param name="BootloaderRecovery"> Do we kick the scanner in the pants , and force it into boot loader mode? or is the scanner already in bootloaderrecovery? </param>
        /// <returns> FirmwareDownload object that will do most of the work. </returns>
        public FirmwareDownloader GetFirmwareDownloader(bool BootloaderRecovery )
        {
            // Delegates to the factory with the scanner selection from the database entry; nothing
            // is sent here.
            return StaticFactory.BuildFirmwareDownloader(_ScannerDetails.ScannerSelect, BootloaderRecovery);
        }

        /// <summary>
        /// Sends the secure message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="response">The response.</param>
        /// <returns></returns>
        public bool SendSecureMessage( String message, ref String response )
        {


            // The exact text "001A" is intercepted before any parsing and turns into DoDisconnect
            // with a reset; the method then returns true and leaves response unchanged.
            if (message.CompareTo("001A") == 0)
            {
                //Simulated Display Close...
                DoDisconnect(true);
                return true;
            }

            bool Success = false;
            byte[] tpc_array;
            
            // Other messages must parse as hex; text that does not is rejected with a message in
            // response and a false result.
            if (SupportFunctions.TryHexStringToByteArray(message, out tpc_array))
            {
                TestPortCommands tpc = new TestPortCommands(tpc_array);
                
                bool isSecureMessage = true;
                // Security level 1 skips the restriction check; at any other level
                // IsSecurityMessage decides, and a restricted command is not sent and the method
                // returns false.
                if (SecurityHandler.SecurityLevel != 1)
                {
                    if (IsSecurityMessage(tpc))
                    {
                        response = "BasicFRSScanner: INVALID SECURITY LEVEL FOR COMMAND.";
                        isSecureMessage = false;
                    }
                }

                if (isSecureMessage)
                {
                    ByteMessage recv = new ByteMessage();
                    // On success, response holds the reply bytes as spaced text.
                    if (SendCommandResponse(tpc, recv))
                    {
                        response = recv.ToSpacedString();
                        Success = true;
                    }
                    else
                    {
                        response = "BasicFRSScanner: Send / Receive Failed.";
                    }
                }
            }
            else
            {
                response = "BasicFRSScanner: Not A Valid Command Message";
            }

            return Success;
        }


        #region Static Scanner information retrieval

        /// <summary>
        /// Gets the model.
        /// </summary>
        /// <returns></returns>
        private String GetModel()
        {
            // Each identification reader here returns its failure text both when the exchange
            // fails and when parsing throws, so the caller always gets a displayable string;
            // model, serial and board serial are trimmed on success.
            string returnValue = "Failed To Get Model Numbers.";
            try
            {
                ByteMessage recv_bm = new ByteMessage();

                if (SendCommandResponse(new ReadModel(), recv_bm))
                {
                    Log.Log("Got Model Numbers");
                    ReadModelResponse rmr = new ReadModelResponse(recv_bm);

                    return rmr.Model.Trim();
                }
                else
                {
                    Log.Error(returnValue);
                    return returnValue;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                Log.Error(returnValue);
                return returnValue;
            }

        }

        /// <summary>
        /// Gets the serial.
        /// </summary>
        /// <returns></returns>
        private String GetSerial()
        {
            string returnvalue = "Failed To Get Serial Numbers.";
            try
            {
                ByteMessage recv_bm = new ByteMessage();

                if (SendCommandResponse(new ReadSerial(), recv_bm))
                {
                    Log.Log("Got Serial Number.");
                    ReadSerialResponse rmr = new ReadSerialResponse(recv_bm);

                    return rmr.Serial.Trim();
                }
                else
                {
                    Log.Error(returnvalue);
                    return returnvalue;
                }
            }
            catch(Exception )
            {
                Log.Error(returnvalue);
                return returnvalue;
            }

        }

        /// <summary>
        /// Gets the configuration.
        /// </summary>
        /// <returns></returns>
        private String GetConfiguration()
        {
            string returnvalue = "Failed To Get Configuration ID.";
            try
            {
                ByteMessage recv_bm = new ByteMessage();

                // Reads configuration tag 96; the tag bytes are turned into a hex string and then
                // through HEXAsciiToString into the configuration text.
                if (SendCommandResponse(new ReadConfig((ushort)96), recv_bm))
                {
                    Log.Log("Got Configuration ID");
                    ReadConfigResponse rmr = new ReadConfigResponse(recv_bm);
                    byte[] x = rmr.TagItem_bytes;
                    String y = SupportFunctions.ByteArraytoHexString(x);
                    return SupportFunctions.HEXAsciiToString( y );
                }
                else
                {
                    Log.Error(returnvalue);
                    return returnvalue;
                }
            }
            catch (Exception )
            {
                Log.Error(returnvalue);
                return returnvalue;
            }

        }

        /// <summary>
        /// Gets the board serial.
        /// </summary>
        /// <returns></returns>
        private String GetBoardSerial()
        {
            string returnValue = "Failed To Get Board Serial Numbers.";
            try
            {
                ByteMessage recv_bm = new ByteMessage();

                if (SendCommandResponse(new ReadBoardSerial(), recv_bm))
                {
                    Log.Log("Got Board Serial Numbers.");
                    ReadBoardSerialResponse rmr = new ReadBoardSerialResponse(recv_bm);

                    return rmr.BoardSerial.Trim();
                }
                else
                {
                    Log.Error(returnValue);
                    return returnValue;
                }
            }
            catch (Exception )
            {
                Log.Error(returnValue);
                return returnValue;
            }

        }


        #endregion

        #region Event Log

        /// <summary>
        /// Gets the event log.
        /// </summary>
        /// <param name="raw">if set to <c>true</c> [raw].</param>
        /// <returns></returns>
        public List<String> GetEventLog( bool raw )
        {

            // Walks the event log record by record and returns formatted lines framed by a blank
            // line at each end, with a header row after the first blank. When raw is false, module
            // and code values are replaced by names from the event file where it has them.
            List<String> events = new List<String>();
            
            // One 1024-byte buffer is reused for every record's reply.
            byte[] mem = new byte[1024];
            
            ByteMessage eventBM = new ByteMessage(mem);

            // The byte index wraps after 255, so the loop relies on the scanner flagging
            // LastRecord, or ends on a failed send.
            byte index = 0;

            bool loopCondition = false;

            // Columns are left-aligned to widths 7, 35, 40 and 8, then a colon, then 8
            // left-aligned, then 10 and 8 right-aligned, so the header and every row line up.
            String formatstring = "{0,-7}{1,-35}{2,-40}{3,-8}:{4,-8}{5,10}{6,8}";

            INIClass eventLookup = _ScannerDetails.EVTFile;

            events.Add("");
            events.Add(String.Format(formatstring, "Type", "Module", "Code", "Event", "ExEvent", "Hours", "Count"));

            do
            {

                GetEventLog gel = new GetEventLog(index++);
                // A failed send adds a notice line and ends the walk; records read before it are
                // kept.
                if (!SendCommandResponse(gel, eventBM))
                {
                    events.Add("Failed to retrieve further events.");
                    break;
                }

                GetEventLogResponse gelr = new GetEventLogResponse(eventBM);

                // A record flagged LastRecord ends the loop and is not itself listed.
                if (gelr.LastRecord)
                {
                    loopCondition = true;
                }
                else
                {
                    try
                    {
                        String TypeOfCode = gelr.TypeOfCode;
                        String Module = gelr.Module;
                        String ModuleCode = gelr.ModuleCode;
                        String EventData = gelr.EventData;
                        String AdditionalEventData = gelr.AdditionalEventData;
                        String Hours = gelr.Hours;
                        String EventCount = gelr.EventCount;

                        if (!raw)
                        {
                            // The module is translated first through the Modules section, and the
                            // code is then looked up in the section named after that translated
                            // module, so code sections are found by the module's name whenever a
                            // translation exists.
                            if (eventLookup["Modules"].ContainsKey(Module))
                            {
                                Module = eventLookup["Modules"][Module];
                            }

                            if (eventLookup.ContainsKey(Module))
                            {
                                if (eventLookup[Module].ContainsKey(ModuleCode))
                                {
                                    ModuleCode = eventLookup[Module][ModuleCode];
                                }
                            }
                        }

                        events.Add(String.Format(formatstring, TypeOfCode, Module, ModuleCode, EventData, AdditionalEventData, Hours, EventCount));
                    }
                    catch (Exception e)
                    {
                        // A record that fails while being read or formatted is logged and skipped;
                        // the walk continues with the next index.
                        Log.Error(e);
                    }
                }
            } while (!loopCondition);

            events.Add("");
            return events;
        }


        /// <summary>
        /// Convenience property for accessing Loading Screen
        /// </summary>
        private LoadingForm LoadingScreen { get { return LoadingForm.GetLoadingForm; } }


        /// <summary>
        /// Copies the current to user.
        /// </summary>
        /// <returns></returns>
        private bool CopyCurrentToUser()
        {
            // Asks the scanner to copy its current settings into the user set; true only on an
            // ACK.
            string copyString = "Copy Current To User";
            LoadingScreen.SetInformationText(copyString);

            if (SendCommandAck(new CopyCurrentToUser()))
            {
                Log.Log(copyString);
                return true;
            }
            else
            {
                Log.Error("Failed: {0}", copyString);
                return false;
            }
        }

        /// <summary>
        /// Copies the current to factory.
        /// </summary>
        /// <returns></returns>
        private bool CopyCurrentToFactory()
        {
            // Same as CopyCurrentToUser, but targets the factory set.
            string copyString = "Copy Current To Factory";
            LoadingScreen.SetInformationText(copyString);

            if (SendCommandAck(new CopyCurrentToFactory()))
            {
                Log.Log(copyString);
                return true;
            }
            else
            {
                Log.Error("Failed: {0}", copyString);
                return false;
            }
        }
        
        /// <summary>
        /// Downloads the sync command response.
        /// </summary>
        /// <param name="cmds">List of commands to send</param>
        /// <param name="responses">List of responses to expect</param>
        /// <param name="enter_boot_loader_mode">Resets Scanner to Boot Mode if true</param>
        /// <returns></returns>
        public bool DownloadSyncCmdResponse( List<ByteMessage> cmds, List<ByteMessage> responses, bool enter_boot_loader_mode, bool ignore_errors )
        {

            // Sends paired commands and expected replies in order with WriteReadSync, then resets
            // the scanner. Null lists, or lists of unequal length, are refused before anything is
            // sent.
            if (cmds == null || responses == null)
            {
                Log.Error("SEND or EXPECT is NULL.");
                return false;
            }

            if (cmds.Count != responses.Count)
            {
                Log.Error("WRONG NUMBER OF PAIRED SEND _ RECEIVE ");
                return false;
            }

            int index = 0;
            int numberOfCmdsResponses = cmds.Count;
            bool returnValue = true;

            // A named global semaphore, starting at 0 with a maximum equal to the pair count, is
            // released once for each pair handled and can be observed by any process that opens
            // the same name; the handle is closed on every exit path from the loop.
            IntPtr mSem = System_Calls.CreateSemaphore(IntPtr.Zero, 0, numberOfCmdsResponses, "Global\\SyncRecordsCount");
            bool loopCondition = false;

            do
            {
                if (index >= numberOfCmdsResponses)
                {
                    loopCondition = true;
                    break;
                }

                ByteMessage send = cmds[index];
                ByteMessage expect = responses[index];

                if (this._Port != null)
                {

                    // With ignore_errors set, a failed pair is skipped and the semaphore is still
                    // released; without it, the first failure stops the loop and makes the result
                    // false.
                    if (this._Port.WriteReadSync(send, expect, MasterMDI.ResetScannerTimeout) == false)
                    {
                        if (!ignore_errors)
                        {
                            Log.Error("ERROR OCCURED IN WRITE READ SYNC. ABORTING");
                            returnValue = false;
                            loopCondition = true;
                            break;
                        }
                    }
                }
                else
                {
                    // A missing port returns false at once, without the reset below.
                    loopCondition = true;
                    Log.Error("Unexpected: _Port is NULL.");
                    System_Calls.CloseHandle(mSem);
                    return false;
                }

                System_Calls.ReleaseSemaphore(mSem, 1, IntPtr.Zero);

                index++;

            } while (!loopCondition);

            System_Calls.CloseHandle(mSem);

            Log.Log("Finished downloading SyncCmdResponse");
            Thread.Sleep(MasterMDI.InterMessageDelay);

            // The reset also happens after an aborted download. Products accepted by IsNewProduct
            // get a plain Reset without reconnecting, and enter_boot_loader_mode is not used for
            // them; others go through ResetAndReconnect with that flag.
            bool isNewProduct = ScannerInformation.IsNewProduct( _ScannerDetails.ScannerConfiguration.Product );

            if (isNewProduct)
            {
                Reset( false );
            }
            else
            {
                ResetAndReconnect(enter_boot_loader_mode);
            }

            return returnValue;
        }

        /// <summary>
        /// Enters the bootloader mode.
        /// </summary>
        /// <param name="BootloaderRecovery">The bootloader recovery.</param>
        /// <returns></returns>
        public InterfaceParameters EnterBootloaderMode( bool BootloaderRecovery )
        {
            // Unless the scanner is already in bootloader recovery, it is first told to enter
            // bootloader mode; only an ACK continues, after which the local flags are updated and
            // EnterBootloaderDelay is waited.
            if (!BootloaderRecovery)
            {
                if (!SendCommandAck(new EnterBootloaderMode()))
                {
                    Log.Error("FAILED TO ENTER BOOTLOADER MODE...");
                    return null;
                }

                BootloadMode = true;
                TestPortCommands.ExtendedPortMode = false;
                Thread.Sleep(MasterMDI.EnterBootloaderDelay);
            }

            ByteMessage bm = new ByteMessage();

            // The scanner is asked to switch to 115200 baud and the local pass-through rate is
            // changed to match right after, regardless of the reply; the special port functions
            // are then applied and LockTimeout is waited before the next exchange.
            SendCommandResponse(new SetBootBaudRate(115200), bm);

            _RS232Port.PassBaud = 115200;

            _Port.ActivateSpecialPortFunctions();

            Thread.Sleep(MasterMDI.LockTimeout);

            //Send Again...
            ByteMessage bm2 = new ByteMessage();
            // ReadInterfaceParameters is sent twice; only the second exchange decides success, and
            // its reply is parsed into the returned parameters.
            SendCommandResponse(new ReadInterfaceParameters(), bm2);
            if (!SendCommandResponse(new ReadInterfaceParameters(), bm2))
            {
                Log.Error("Unable to Read Bootloader Interface Parameter.");
                return null;
            }

            return new InterfaceParameters(new BootCMDResponses(new AlrevikMessage(bm2)));

        }


        /// <summary>
        /// Erases the blocks.
        /// </summary>
        /// <param name="IfParams">The if params.</param>
        public void EraseBlocks( InterfaceParameters IfParams )
        {
            //Erase Blk
            for (byte i = 0; i < IfParams.NumberOfBlocksInDevice; i++)
            {
                // Only blocks whose type byte is 80 are erased. Each erase goes straight to
                // _Port.WriteRead with ResetScannerTimeout, bypassing SendCommandResponse with its
                // lock and resend handling; a failed erase is logged and the loop moves on to the
                // next block.
                if (IfParams.BlockType[i] == 80)
                {
                    ByteMessage bm = new ByteMessage();
                    if (!_Port.WriteRead(new EraseBlock(i), bm, MasterMDI.ResetScannerTimeout))
                    {
                        Log.Error("FAILED TO ERASE BLOCK: {0}", i);
                    }
                    Thread.Sleep(MasterMDI.InterMessageDelay);
                }
            }

        }

        #endregion
        
        /// <summary>
        /// Internal Get All Configuration of a scanner.
        /// </summary>
        private void InternalGetAllConfig()
        {
            // Gathers the active configuration and, for advanced users, the defaults across every
            // block interface, storing the results in the hand-off fields that GetFullConfig
            // reads. It stops without results when the interface read or the first configuration
            // read fails.
            InterfaceDescriptor id = this.GetCurrentInterface();
            if (id == null)
                return;

            ConfigurationContainer basicTags = GetDefaultConfig();

            basicTags.CurrentInterface = id.InterfaceID;
            // The progress total is FullTagCount plus twice TagCount; for example, 100 and 40 give
            // 180 steps.
            LoadingScreen.SetTotalItemCount( basicTags.FullTagCount + (basicTags.TagCount * 2) );

            LoadingScreen.SetInformationText("Saving Current Configuration...");
            Thread.Sleep(100);
            ActiveConfigValue = ReadConfig();
            // ReadConfig has already reported a failed read; the full read stops there and the
            // active configuration stays null.
            if (ActiveConfigValue == null)
                return;
            ActiveConfigValue.User = true;

            // The defaults set is named and flagged as user defaults for products accepted by
            // IsNewProduct and as factory defaults otherwise, and it ends up in UserConfigValue or
            // FactoryConfigValue accordingly.
            if (MasterMDI.AdvancedUser)
            {
                ConfigurationContainer FactoryUserConfiguration = null;
                
                bool isNewProduct = ScannerInformation.IsNewProduct(_ScannerDetails.ScannerConfiguration.Product);

                if (isNewProduct)
                {
                    FactoryUserConfiguration = ConfigManager.GetBlankConfiguration("User Defaults: " + ConfigManager.Product);
                    FactoryUserConfiguration.User = true;
                }
                else
                {
                    FactoryUserConfiguration = ConfigManager.GetBlankConfiguration("Factory Defaults: " + ConfigManager.Product);
                    FactoryUserConfiguration.Factory = true;
                }
                
                // The current interface is compared in translated form with the IDs from
                // BlockInterfaces; each other block interface is switched to, read and merged into
                // the defaults set.
                ushort currentInterface = ConfigManager.TranslateInterface(ActiveConfigValue.CurrentInterface);
                foreach (ushort ifAsUShort in ConfigManager.BlockInterfaces())
                {
                    if (ifAsUShort != currentInterface)
                    {
                        LoadingScreen.SetInformationText("Reading Configuration...");
                        SetCurrentInterface(ifAsUShort);
                        Thread.Sleep(100);
                        basicTags = ReadConfig();

                        Thread.Sleep(100);
                        FactoryUserConfiguration.MergeOverwriteConfig(basicTags);
                    }
                }

                LoadingScreen.SetInformationText("Restoring Current Configuration...");
                // Switching back to the original interface and reading it again makes its values
                // the last ones merged. The differences between the first active read and this
                // re-read are then written back under the name Restoring Current.
                SetCurrentInterface(id.InterfaceID);
                Thread.Sleep(100);
                ConfigurationContainer cc = ReadConfig();

                Thread.Sleep(100);
                FactoryUserConfiguration.MergeOverwriteConfig(cc);

                ConfigurationContainer differencer = ActiveConfigValue.GetDifferencesFrom(cc);
                differencer.ConfigurationName = "Restoring Current";

                if (isNewProduct)
                {
                    UserConfigValue = FactoryUserConfiguration;
                }
                else
                {
                    FactoryConfigValue = FactoryUserConfiguration;
                }

                Thread.Sleep(100);
                WriteConfig(differencer);

            }

            // The ULE script is read last, whether or not the advanced branch ran.
            LoadingScreen.SetInformationText("Reading ULE Script...");
            ReadULEScript();
        }

        private void ReadULEScript()
        {
            // Chooses where to read the ULE script by product code: three products read it from a
            // fixed memory address, four read it from configuration tag 0x7FF8, and every other
            // code, listed or not, leaves ULEScript unchanged.
            switch (_ScannerDetails.ScannerConfiguration.Product)
            {
                case "8300":
                    ReadULEFromMemory( 1074528256u );
                    break;
                case "8400":
                    ReadULEFromMemory( 1074528256u );
                    break;
                case "8500":
                    ReadULEFromMemory( 1074528256u );
                    break;
                case "1000i2D":
                    
                    break;
                case "1400i2D":
                    
                    break;
                case "1100i":
                    
                    break;
                case "3200VSi":
                    
                    break;
                case "3300HSi":
                    
                    break;
                case "2X00":
                    
                    break;
                case "800i":
                    ReadULEFrom7FF8();
                    break;
                case "9800i":
                    ReadULEFrom7FF8();
                    break;
                case "9400i":
                    ReadULEFrom7FF8();
                    break;
                case "9300i":
                    ReadULEFrom7FF8();
                    break;
            }
        }

        private void ReadULEFromMemory( UInt32 start_Address )
        {

            // Reads memory in 32-byte chunks from start_Address, advancing the address before each
            // send, until a chunk is entirely 0xFF, a reply has no data bytes, or an exchange
            // fails.
            byte bytesToRead = 32;
            List<byte> ecData = new List<byte>();

            bool doneReading = false;
            while ( !doneReading )
            {
                ReadMemory rm = new ReadMemory( start_Address, bytesToRead);
                start_Address += bytesToRead;
                
                AlrevikMessage mm = new AlrevikMessage();
                if (SendCommandResponse(rm, mm))
                {
                    ReadMemoryResponse rmr = new ReadMemoryResponse(mm);
                    if (rmr.DataBytes != null)
                    {
                        ecData.AddRange(rmr.MemoryBytes);

                        // The counter counts leading 0xFF bytes and stops at the first other byte,
                        // so it equals the chunk length only when every byte is 0xFF; an empty
                        // chunk also matches and ends the read.
                        int counter = 0;
                        foreach( byte b in rmr.MemoryBytes )
                        {
                            if( b == 0xFF )
                            {
                                counter++;
                            }
                            else
                            {
                                break;
                            }
                        }

                        if (counter == rmr.MemoryBytes.Length)
                            doneReading = true;
                    }
                    else
                    {
                        doneReading = true;
                    }
                }
                else
                {
                    doneReading = true;
                }

            }

            // All chunks were kept, including the final all-0xFF one, so trailing 0xFF bytes are
            // trimmed before parsing. Example: a first chunk of 20 script bytes ending in a byte
            // other than 0xFF, then 12 bytes of 0xFF, and a second chunk of 32 bytes of 0xFF give
            // 64 bytes, trimmed to 20. If nothing is left, ULEScript is not set.
            if (ecData.Count > 0)
            {
                while (ecData.Count > 0 && ecData[ecData.Count - 1] == 0xFF)
                {
                    ecData.RemoveAt(ecData.Count - 1);
                }

                if (ecData.Count > 0)
                {
                    ULEScript = ConfigurationULE.ParseData(ecData.ToArray());
                }
            }

        }

        private void ReadULEFrom7FF8()
        {
            // Reads the ULE script from configuration tag 0x7FF8 in one request; a parse failure
            // is logged and leaves ULEScript as it was.
            ReadConfig rc = new ReadConfig((ushort)0x7FF8);
            AlrevikMessage m = new AlrevikMessage();
            if (SendCommandResponse( rc, m ))
            {
                ReadConfigResponse rcr = new ReadConfigResponse(m);
                if (rcr.DataBytes != null)
                {
                   
                    try
                    {
                        ULEScript = ConfigurationULE.ParseData(rcr.TagItem_bytes);
                    }
                    catch (Exception exception)
                    {
                        Log.Error( "Caught Exception in ReadULEFrom7FF8: {0}", exception.Message );
                    }
                }
            }
        }
        
        /// <summary>
        /// Set a configuration container to a scanner, and attempt to do everything right / from scratch.
        /// </summary>
        private void SetAllConfig()
        {

            // Writes ActiveConfigValue to every block interface, the other interfaces first and
            // the original one last, then resets and reconnects. The progress total is the
            // container's FullTagCount.
            int totalItems = ActiveConfigValue.FullTagCount;
            LoadingScreen.SetInformationText("Writing Configuration...");
            LoadingScreen.SetTotalItemCount(totalItems);

            ushort currentInterface = ActiveConfigValue.CurrentInterface;
            ushort convertedInterface = ConfigManager.TranslateInterface(currentInterface);

            foreach (ushort ifAsUShort in ActiveConfigValue.ConfigMaster.BlockInterfaces())
            {
                // For each other interface, the scanner is switched and CurrentInterface is set to
                // match, because WriteConfig refuses a container whose interface differs from the
                // scanner's.
                if (ifAsUShort != convertedInterface)
                {
                    SetCurrentInterface(ifAsUShort);
                    ActiveConfigValue.CurrentInterface = ifAsUShort;
                    WriteConfig(ActiveConfigValue);
                }
            }

            // The original interface value is restored on the container before the final switch
            // and write, so the container ends up with its own interface again.
            ActiveConfigValue.CurrentInterface = currentInterface;
            SetCurrentInterface(ActiveConfigValue.CurrentInterface);

            WriteConfig(ActiveConfigValue);

            ResetAndReconnect(false);
        }


        /// <summary>
        /// Send a reset command to the scanner.
        /// </summary>
        /// <param name="BootLoaderMode"></param>
        private void Reset( bool BootLoaderMode )
        {
            // ResetSystem is used in bootloader mode and ResetScanner otherwise; a missing ACK is
            // logged, but the local teardown still runs.
            ByteMessage sendMessage = null;

            if (BootLoaderMode)
            {
                sendMessage = new ResetSystem();
            }
            else 
            {
                sendMessage = new ResetScanner();
            }

            if (SendCommandAck(sendMessage)) {
                Log.Log("Reset Scanner.");
            } else {
                Log.Error("Error resetting scanner.");
            }

            // After the reset, the control lines are lowered, the pass-through rate returns to
            // 19200 and extended mode is cleared, so the next exchange starts at that rate and
            // without the extended-mode check; ResetSent then stops DoDisconnect from sending
            // anything.
            this._RS232Port.RTS = false;
            this._RS232Port.DTR = false;

            this._RS232Port.PassBaud = 19200;

            _Port.ActivateSpecialPortFunctions();

            TestPortCommands.ExtendedPortMode = false;

            Thread.Sleep(MasterMDI.InterMessageDelay);

            this.ResetSent = true;
        }



        /// <summary>
        /// Resets the scanner and reconnects to it.
        /// </summary>
        private void ResetAndReconnect(bool BootLoaderMode)
        {
            LoadingScreen.SetInformationText("Reset and Reconnect...");
            // The extended mode flag is saved before Reset clears it, so it can be re-entered once
            // the scanner answers.
            bool extendedPortModeFlag = TestPortCommands.ExtendedPortMode;
            Reset(BootLoaderMode);


            // RTS and DTR are raised and ResetScannerTimeout is waited before polling starts.
            this._RS232Port.RTS = true;
            this._RS232Port.DTR = true;

            Thread.Sleep(MasterMDI.ResetScannerTimeout);

            ByteMessage rv = new ByteMessage();
            bool Negative = true;
            bool Positive = false;
            // Polling sends ReadInterface until one exchange succeeds or the counter runs out; the
            // check runs after each attempt with loops going from 10 down to 0, so at most 11
            // attempts are made. An exception from an attempt is swallowed and counts as a failed
            // attempt.
            int loops = 10;

            do
            {
                try
                {

                    if (SendCommandResponse(new ReadInterface(), rv))
                    {
                        if (extendedPortModeFlag)
                        {
                            // If extended mode was on before the reset, entry is tried up to
                            // twice, with InterMessageDelay between the tries, and the flag is set
                            // from the outcome.
                            if (!SendCommandAck(new EnterTestPortExtendedMode()))
                            {
                                Thread.Sleep(MasterMDI.InterMessageDelay);
                                if (!SendCommandAck(new EnterTestPortExtendedMode()))
                                {
                                    Log.Error("Error upon entry of Enter Test Port mode...");
                                    TestPortCommands.ExtendedPortMode = false;
                                }
                                else
                                {
                                    TestPortCommands.ExtendedPortMode = true;
                                }

                            }
                            else
                            {
                                TestPortCommands.ExtendedPortMode = true;
                            }
                        }
                        Negative = false;
                        Positive = true;
                        // The link is live again, so a later DoDisconnect exits or resets it.
                        this.ResetSent = false;
                    }
                }
                catch (Exception)
                {
                }

                if (loops-- == 0)
                {
                    Positive = true;
                }

            } while (!Positive);

            // When no attempt succeeded, the connection is reported lost and the Scanner held by
            // MasterMDI is set to null.
            if (Negative)
            {
                Log.Error("LOST CONNECTION TO SCANNER.");
                MasterMDI.GetMasterMDI.Scanner = null;

            }
        }


        /// <summary>
        /// Disengage from a port, do so accordingly.
        /// </summary>
        public void DoDisconnect(bool reset)
        {
            // Runs only while ResetSent is false, so repeated calls send at most one command until
            // a reconnect clears the flag. With reset, the scanner is reset with the command
            // matching BootloadMode; without it, extended test port mode is exited. The reply is
            // not checked, and the local state is torn down either way.
            if (!this.ResetSent)
            {
                ByteMessage bm = new ByteMessage();
                
                if (reset)
                {
                    Log.Log("DoDisconnect: ResetScanner");
                    
                    if (BootloadMode)
                    {
                        SendCommandResponse(new ResetSystem(), bm);
                    }
                    else
                    {
                        SendCommandResponse(new ResetScanner(), bm);
                    }
                }
                else
                {
                    Log.Log("DoDisconnect: Exit Test Port Mode");
                    SendCommandResponse(new ExitTestPortExtendedMode(), bm);
                }
                
                this._RS232Port.RTS = false;
                this._RS232Port.DTR = false;

                TestPortCommands.ExtendedPortMode = false;
                this.BootloadMode = false;
                this.ResetSent = true;
            }
        }
        
        /// <summary>
        /// Gets the enhanced statistics log.
        /// </summary>
        /// <returns></returns>
        public List<String> GetEnhancedStatsLog()
        {
            // The first request, without an index, gives the description line and event count;
            // when its Continue flag is false, the list stays empty.
            List<String> ret_val = new List<string>();

            ByteMessage bm = new ByteMessage();

            if (SendCommandResponse(new GetEnhancedStatsLog(), bm))
            {
                GetEnhancedStatsLogResponse gescr = new GetEnhancedStatsLogResponse(bm);
                bool finished = !gescr.Continue;
                UInt16 counter = 0;
                UInt16 totalEvents = 0;
                if (!finished)
                {
                    totalEvents = gescr.CountOfEvents;
                    ret_val.Add(gescr.EventDescriptionMessage);
                }
                // Indexed requests then run from 0 upward, each adding one line, until a reply
                // clears Continue or an exchange fails; the closing reply adds no line, and a
                // failure appends a notice line.
                while (!finished)
                {
                    if( SendCommandResponse(new GetEnhancedStatsLog(counter++), bm) )
                    {
                        gescr = new GetEnhancedStatsLogResponse(bm);
                        finished = !gescr.Continue;

                        if (!finished)
                        {
                            ret_val.Add(gescr.EventMessage);
                        }
                    }
                    else
                    {
                        ret_val.Add("Failed to retrieve further statistics.");
                        finished = true;
                    }
                }
            }
            else
            {
                ret_val.Add("Failed to retrieve enhanced statistics.");
            }

            return ret_val;
        }

        /// <summary>
        /// the new version of EventLog
        /// </summary>
        /// <returns></returns>
        public List<String> GetEnhancedEventLog()
        {

            // Requests records with a byte index starting at 0 until a reply clears Continue or an
            // exchange fails; the closing reply adds no line, and a failed exchange ends the list
            // without a notice. The index wraps to 0 after 255.
            List<String> ret_val = new List<string>();

            ByteMessage bm = new ByteMessage();

            bool finished = false;

            byte count = 0;

            do
            {

                if (SendCommandResponse(new GetEnhancedEventLog(count++), bm))
                {
                    GetEnhancedEventLogResponse geelr = new GetEnhancedEventLogResponse(bm);
                    finished = !geelr.Continue;

                    if (!finished)
                    {
                        ret_val.Add(geelr.EventMessage);
                    }
                }
                else
                {
                    finished = true;

                }

            } while (!finished);


            return ret_val;
        }
    }
}
