using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Scanalyzer.Application_Forms;

namespace Scanalyzer
{
    /// <summary>
    /// The MasterMDI represents the main window and the parent for all others.  Many of the core GUI elements
    /// that represent the Scanner process are exposed here. The viarious windows that are used by the Scanalyzer
    /// technician.
    /// </summary>
    public partial class MasterMDI : Form
    {
        #region Members
        /// <summary>
        /// Set in the constructor, so the most recently constructed MasterMDI is the one returned
        /// by GetMasterMDI, PostMessage and BringFront. It stays null until then, and those static
        /// helpers do nothing while it is null.
        /// </summary>
        private static MasterMDI _Singleton       = null;
        private        Logger    Log              = null;
        private        CEZFileManager    _FileManager     = null;
        private        ScannerAbstraction _Scanner         = null;
        private        QuickManager      QM               = null;
        private        Point             DefaultPoint     = new Point(0, 0);

        // TIMEOUTS
        private static uint _LockTimeout             = 100;    // Time we are allowed to win lock
        /// <summary>
        /// These are only defaults. LoadTimeouts replaces each one with the stored value when one
        /// exists.
        /// </summary>
        private static uint _InterMessageDelay       = 125; // Delay between messages to allow scanner reboot after reset.
        private static uint _SendRecieveTimeout      = 5000; // Time we are willing to wait for a scanner message.
        private static uint _ResetScannerTimeout     = 20000; // Time we are willing to wait for a scanner to reset and enter bootloader.
        private static uint _EnterBootloaderDelay    = 15000; // Delay for scanner to enter bootloader mode
        private static uint _ConnectResponseTimeout  = 250; // Time we are willing to wait for THE FIRST response from scanner after connect

        // Delegates
        private delegate void BringProc();
        /// <summary>
        /// Assigned in the constructor. PostStatusMessage passes it to BeginInvoke when called off
        /// the UI thread, so it must be set before any background thread posts a status.
        /// </summary>
        private ResendMessage Resend = null;
        private BringProc     InvokeProc = null;
        #endregion
        #region Constructor and Destructor
        /// <summary>
        /// Initializes the Master MDI class.
        /// </summary>
        public MasterMDI()
        {
            InitializeComponent();

            // Double Buffered for no flicker
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);

            Assembly        MainAssembly    = Assembly.GetExecutingAssembly();
            FileVersionInfo MainFileVersion = FileVersionInfo.GetVersionInfo(MainAssembly.Location);

            Resend = PostStatusMessage;
            Text = string.Format("{0}: {1}  Copyright {2} by {3}", MainFileVersion.ProductName, MainFileVersion.ProductVersion, DateTime.Now.Year, MainFileVersion.CompanyName);

            // Published before LoadTimeouts and before any child window exists. Static callers can
            // reach this form from here on, even though QM is still null until Load.
            _Singleton = this;

            //  File Manager
            _FileManager = new CEZFileManager();

            Log = new Logger("Master MDI");
            Log.Log("Version: {0}", Text);

            RegistryPrinter DebugPrinter = new RegistryPrinter();
            DebugPrinter.PrintRegistry();

            Log.Log("Master MDI Loaded.");

            // Laod the timeout values.
            LoadTimeouts();

            // Hide the bootloader recovery unless we are an advanced user.
            if (!AdvancedUser)
            {
                // Evaluated once at construction. Changing AdvancedUser later does not show the
                // item until the next start, and nothing else in this form sets its Visible.
                recoverBootloaderScannerToolStripMenuItem.Visible   = false;
            }
        }
        /// <summary>
        /// Accesses the Main MDI Form.
        /// Returns the Singleton MDI
        /// </summary>
        public static MasterMDI GetMasterMDI
        {
            get
            {
                return _Singleton;
            }
        }

        /// <summary>
        /// Whether the current user is an advanced user.
        /// </summary>
        public static bool AdvancedUser
        {
            get
            {
                // Read from storage on every access. When the value has never been stored, the
                // result is false.
                var ret = false;
                using (var data = new DataSaver())
                {
                    ret = data.GetBool("AdvancedUser", false);
                }

                return ret;
            }
            set
            {
                using (var data = new DataSaver())
                {
                    data.SetBool("AdvancedUser", value);
                }
            }
        }
        /// <summary>
        /// Exits the program
        /// </summary>
        public void ExitToolsStripMenuItem_Click(object sender, EventArgs e)
        {
            Log.Log("Exit Tool Strip Event");
            Close();
        }
        /// <summary>
        /// Gets the currently instantiated file manager.
        /// </summary>
        public CEZFileManager FileManager
        {
            get
            {
                return _FileManager;
            }
        }
        /// <summary>
        /// This function controsl the scanner property for the Master MDI, and propogats changes to all of the child classes that are dependant
        /// on this object.
        /// </summary>
        public ScannerAbstraction Scanner
        {
            get
            {
                return _Scanner;
            }
            set
            {
                if (InvokeRequired)
                {
                    // Invoke is synchronous, so a background caller blocks until the setter has
                    // run again on the UI thread. All the menu changes below happen on the UI
                    // thread.
                    Invoke(new MethodInvoker(() => { Scanner = value; }));
                }
                else
                {
                    // Get rid of previous scanner markers.
                    if (value == null && _Scanner != null)
                    {
                        // Disposal happens only when the scanner is cleared. Assigning one
                        // non-null scanner over another does not dispose the first.
                        _Scanner.Dispose(); ;
                    }
                    _Scanner = value;

                    if (_Scanner == null)
                    {
                        PostMessage("Disconnected");
                        connectToScannerToolStripMenuItem.Text      = "Connect To &Scanner";
                        manageConfigurationToolStripMenuItem.Visible= true;
                        changeInterfaceToolStripMenuItem.Visible    = false;
                        commandConsoleToolStripMenuItem.Visible     = false;
                        updateScannerToolStripMenuItem.Visible      = false;
                        debugLoggingToolStripMenuItem.Visible   = true;
                        recoverBootloaderScannerToolStripMenuItem.Enabled = true;
                        exitToolStripMenuItem.Visible = true;
                        setComPortToolStripMenuItem.Enabled = true;
                        manageFeatureKeyToolStripMenuItem.Enabled = false;
                        manageFeatureKeyToolStripMenuItem.Visible = false;
                    }
                    else
                    {
                        connectToScannerToolStripMenuItem.Text              = "&Disconnect";
                        recoverBootloaderScannerToolStripMenuItem.Enabled   = false;
                        manageConfigurationToolStripMenuItem.Visible        = true;
                        changeInterfaceToolStripMenuItem.Visible            = true;

                        // A scanner can be set without being connected, for example the offline
                        // empty scanner from Manage Configuration. It gets configuration and
                        // interface items but no console or update, and the COM port stays
                        // selectable.
                        if (_Scanner.IsConnected)
                        {
                            commandConsoleToolStripMenuItem.Visible         = true;
                            updateScannerToolStripMenuItem.Visible          = true;
                            setComPortToolStripMenuItem.Enabled             = false;

                            // The feature key item is only ever shown here. A connected scanner of
                            // another type leaves the item as it was, which is hidden when coming
                            // from the disconnected state.
                            if (_Scanner is BasicFRSScanner)
                            {
                                if ((_Scanner as BasicFRSScanner).HasFeatureKeys())
                                {
                                    manageFeatureKeyToolStripMenuItem.Visible = true;
                                    manageFeatureKeyToolStripMenuItem.Enabled = true;
                                }
                            }
                        }
                        else
                        {
                            
                            commandConsoleToolStripMenuItem.Visible         = false;
                            updateScannerToolStripMenuItem.Visible          = false;
                            setComPortToolStripMenuItem.Enabled             = true;
                        }

                        debugLoggingToolStripMenuItem.Visible               = true;
                        exitToolStripMenuItem.Visible                       = true;


                    }

                    // QM is created in MasterMDI_Load. Assigning Scanner before the form has
                    // loaded would throw a NullReferenceException here.
                    QM.UpdateConnectionStatus();
                }
            }
        }
        /// <summary>
        /// The prompt when closing Scanalyzer.  Asks to reset scanner.
        /// </summary>
        private void MasterMDI_FormClosing(object sender, FormClosingEventArgs e)
        {
            Log.Log("Program closed event.");
            _FileManager = null;
            if (_Scanner != null)
            {
                if (Scanner.IsConnected)
                {
                    var ans = MessageBox.Show("Would you like to reset the Scanner?", "Would you like to reset the Scanner?", MessageBoxButtons.YesNoCancel);
                    if (DialogResult.Yes == ans)
                    {
                        DisconnectAndReset();
                    }
                    else if (DialogResult.Cancel == ans)
                    {
                        // Cancelling keeps the form open and the scanner connected.
                        e.Cancel = true;
                        return;
                    }
                    else
                    {
                        Scanner.Dispose();
                        Scanner = null;
                    }
                }
            }
            // The field is cleared directly, bypassing the setter, so no menu or QuickManager
            // updates run while the form is closing.
            _Scanner = null;
            Log.Log("Finished closing...");
        }
        #endregion
        #region Menu Item Code
        /// <summary>
        /// Creates the Serial Console Logger Window.
        /// </summary>
        private void debugLoggingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Log.Log("Create logging console...");
            LoggingConsole cons = new LoggingConsole();
            cons.MdiParent = this;
            cons.Show();
            cons.Activate();
            cons.Location = DefaultPoint;
        }
        /// <summary>
        /// Performs operations after the Master window has been loaded.
        /// </summary>
        private void MasterMDI_Load(object sender, EventArgs e)
        {
            // Centres on the primary working area. The X/Y offset keeps it right when the taskbar
            // sits at the left or top. Example: a 1920x1040 area at (0,0) and a 1000x700 window
            // give (460, 170).
            Location = new Point((Screen.PrimaryScreen.WorkingArea.Width - Width)/2 + Screen.PrimaryScreen.WorkingArea.X, 
                                 (Screen.PrimaryScreen.WorkingArea.Height - Height)/2 + Screen.PrimaryScreen.WorkingArea.Y);
            Log.Log("Loading Master MDI form.");

            Log.Log("Create Quick Manager...");
            // Must exist before UpdateConnectionStatus and before any Scanner assignment, since
            // both call QM.UpdateConnectionStatus.
            QM = new QuickManager();
            QM.MdiParent = this;
            QM.Show();
            QM.Activate();
            // Set after Show so the position is not replaced by the placement applied when the MDI
            // child is shown.
            QM.Location = DefaultPoint;
            UpdateConnectionStatus();
        }
        /// <summary>
        /// Creates the Scanalyzer window to connect or disconnect with a scanner.
        /// </summary>
        public void connectToScannerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Clear the debug logger, because some tools rely on things being loaded.
            LoggingSingletonRegister.GetLoggingSingletonRegister().Clear();

            Log.Log("Connect and try to load a scanner.");
            if (Scanner == null)
            {
                Log.Log("Attempting to attach to scanner...");
                // May yield null. The setter then shows the disconnected menu state.
                Scanner = StaticFactory.CreateScanner(SendRecieveTimeout, false);
            }
            else
            {
                // Yes disconnects with a reset, No only drops the connection, and Cancel leaves
                // the scanner connected.
                var ans = MessageBox.Show("Would you like to reset the Scanner?", "Would you like to reset the Scanner?", MessageBoxButtons.YesNoCancel);
                if (DialogResult.Yes == ans)
                {
                    DisconnectAndReset();
                }
                else if (DialogResult.No == ans)
                {
                    Scanner.Dispose();
                    Scanner = null;
                }
                else
                {
                    // No work to do.
                }
            }
            UpdateConnectionStatus();
            Focus();
            Activate();
        }
        /// <summary>
        /// Peforms a scanner reset and disconnect.
        /// </summary>
        private void DisconnectAndReset()
        {
            Log.Log("Perform a scanner disconnect, and also reset the scanner.");
            if (Scanner != null)
            {
                Scanner.DoDisconnect(true);
                Scanner.Dispose();
                Scanner = null;
            }
        }

        /// <summary>
        /// Peforms an interface change.
        /// </summary>
        public void changeInterfaceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var changeInterface = new ChangeCurrentInterface();
            changeInterface.Location  = DefaultPoint;

            Log.Log("Open the Change interface Window.");
            if (changeInterface.ShowDialog() == DialogResult.OK)
            {
                // Scanner is not null-checked here. This relies on the menu item being visible
                // only while a scanner is set.
                Scanner.SetCurrentInterface(changeInterface.ChangeToInterface);
            }
            changeInterface.Dispose();

            UpdateConnectionStatus(); 
        }
        /// <summary>
        /// Creates the serial console window.
        /// </summary>
        public void commandConsoleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Log.Log("Open the Command Console Window.");
            CommandConsole serial = new CommandConsole();
            serial.MdiParent = GetMasterMDI;
            serial.Show();
            serial.Activate();
            serial.Location = DefaultPoint;
        }
        /// <summary>
        /// updates the connection status on the quick manager window.
        /// </summary>
        private void UpdateConnectionStatus()
        {
            Log.Log("Update the quick manager display window.");
            QM.UpdateConnectionStatus();

            if (Scanner == null)
            {
                PostMessage("Not Connected.");
            }
        }
  

        /// <summary>
        /// Closes all MDI children except for the status label window.
        /// </summary>
        private void CloseAllWindows()
        {
            Log.Log("Closing all windows.");
            // MdiChildren returns an array, so closing forms inside the loop does not disturb the
            // iteration.
            foreach (Form form in MdiChildren)
            {
                if (form != QM)
                {
                    form.Close();
                }
            }
        }
        /// <summary>
        /// Updates the scanner firmware / configuration.
        /// </summary>
        public void updateScannerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CloseAllWindows();

            Log.Log("Update the Scanner Firmware / Configuration.");
            // false here, versus true in the bootloader recovery path.
            FirmwareDownloader downloader = Scanner.GetFirmwareDownloader(false);
            if(downloader.DoFirmwareUpdateDialog(false))
            {
                Log.Log("FirmwareDownloader updated correctly.");
                Log.Log("Shutting scanner down.");
                Log.Log("Attempting to attach to scanner...");
                MessageBox.Show("Please validate the version changed.", "Please Reconnect to Scanner.",
                                MessageBoxButtons.OK);
            }
            else
            {
                Log.Log("FirmwareDownloader did NOT update Correctly.");
            }
            UpdateConnectionStatus();
        }
        /// <summary>
        /// Creates the configuration manager window for viewing and manipulating scanner configuration files.
        /// </summary>
        public void manageConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only one ConfigManager is allowed at a time. A second request just shows a message.
            foreach (Form form in MdiChildren)
            {
                if (form.GetType() == typeof(ConfigManager))
                {
                    MessageBox.Show("Configuration Manager Already Loaded.", "Configuration Manager Already Loaded.", MessageBoxButtons.OK);
                    return;
                }
            }
            Log.Log("Create Config Manager...");

            if (Scanner == null)
            {
                var value = MessageBox.Show("Manage Scanner Configuration In Offline Mode?", "No Scanner Detected",
                                    MessageBoxButtons.YesNo);

                if (value == DialogResult.Yes)
                {
                    // Goes through the setter, so the menus switch to the "set but not connected"
                    // state. The empty scanner stays set even if the interface dialog below is
                    // cancelled; without a type and version chosen nothing changes.
                    ScannerAbstraction empty = StaticFactory.CreateEmptyScanner();
                    if (empty == null)
                    {
                        return;
                    }
                    Scanner = empty;

                    var changeInterface = new ChangeCurrentInterface();
                    changeInterface.Location = DefaultPoint;
                    changeInterface.DisableNoSelection();

                    Log.Log("Open the Change interface Window.");
                    if (changeInterface.ShowDialog() == DialogResult.OK)
                    {
                        Scanner.SetCurrentInterface(changeInterface.ChangeToInterface);
                    }
                    changeInterface.Dispose();
                }
                else
                {
                    return;
                }
            }
            ConfigManager configuration = new ConfigManager();
            configuration.MdiParent = this;
            configuration.Location = DefaultPoint;
            configuration.Show();
            configuration.Activate();
        }
        /// <summary>
        /// Opens the dialog for studying settings and configuration in regards to Scanalyzer.
        /// </summary>
        private void configurationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Log.Log("Open the Scanalyzer Settings and Configuration Window.");
            ScanalyzerConfiguration config = new ScanalyzerConfiguration();
            config.Location = DefaultPoint;
            config.ShowDialog();
            config.Dispose();
        }
        #endregion
        #region Timeouts
        /// <summary>
        /// Loads the timeout properties from the regisitry for delays for different commands.
        /// </summary>
        public void LoadTimeouts()
        {
            Log.Log("Loading System Timeouts");
            using (var data = new DataSaver())
            {
                // Stored values are ints cast to uint without checking. A stored -1 becomes
                // 4294967295, and the int getters below cast it back to -1.
                _LockTimeout              = (uint)data.GetInt("LockTimeout", (int)_LockTimeout);                      
                _InterMessageDelay        = (uint)data.GetInt("InterMessageDelay", (int)_InterMessageDelay);
                _SendRecieveTimeout       = (uint)data.GetInt("SendRecieveTimeout", (int)_SendRecieveTimeout);
                _ResetScannerTimeout      = (uint)data.GetInt("ResetScannerTimeout", (int)_ResetScannerTimeout);
                _EnterBootloaderDelay     = (uint)data.GetInt("EnterBootloaderDelay", (int)_EnterBootloaderDelay);
                _ConnectResponseTimeout   = (uint)data.GetInt("ConnectResponseTimeout", (int)_ConnectResponseTimeout);
            }

            // Assigned here rather than in the constructor body. BringToFrontProc needs it
            // whenever it is called off the UI thread, and the constructor's call to LoadTimeouts
            // is what sets it.
            InvokeProc = BringToFrontProc;
        }

        /// <summary>
        /// Callable from any thread. It does nothing before the first MasterMDI is constructed.
        /// </summary>
        public static void BringFront()
        {
            if (GetMasterMDI != null)
            {
                GetMasterMDI.BringToFrontProc();      
            }
        }

        private void BringToFrontProc()
        {
            if(InvokeRequired)
            {
                // Synchronous. The calling thread waits until the form has been brought to the
                // front.
                Invoke(InvokeProc);
            }
            else
            {
                BringToFront();
            }
        }

        /// <summary>
        /// Gets the currently instantiated lock timeout.
        /// </summary>
        public static int LockTimeout
        {
            get
            {
                return (int)_LockTimeout;
            }
        }
        /// <summary>
        /// Gets the currently instantiated timeout waiting for a response from a scanner.
        /// </summary>
        public static int SendRecieveTimeout
        {
            get
            {
                return (int)_SendRecieveTimeout;
            }
        }
        /// <summary>
        /// Gets the currently instantiated timeout waiting for a scanner to reset.
        /// </summary>
        public static int ResetScannerTimeout
        {
            get
            {
                return (int)_ResetScannerTimeout;
            }
        }
        /// <summary>
        /// Gets the currently instantiated time in between consequtive messages to the scanner.
        /// </summary>
        public static int InterMessageDelay
        {
            get
            {
                return (int)_InterMessageDelay;
            }
        }
        /// <summary>
        /// Gets the currently instantiated timeout for waiting for the response FIRST message back from a scanner.
        /// </summary>
        public static int ConnectResponseTimeout
        {
            get
            {
                return (int)_ConnectResponseTimeout;
            }
        }
        /// <summary>
        /// Gets the currently instantiated enter bootloader delay (time waiting after scanner reset).
        /// </summary>
        public static int EnterBootloaderDelay
        {
            get
            {
                return (int)_EnterBootloaderDelay;
            }
        }

        #endregion

        private void contentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }
        #region Test Code
        /// <summary>
        /// Opens the COM port selection dialog.
        /// </summary>
        private void setComPortToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var dialog = new ComPortDialog();
            dialog.SetComPortOnly(Scanalyzer.Base_Generics.SecurityHandler.IsSecure);
            dialog.ShowDialog();
            dialog.Dispose();
            UpdateConnectionStatus();
        }
        #endregion

        /// <summary>
        /// Sends the error report from the debug logger.
        /// </summary>
        private void sendErrorReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Log.Event("Sending Scanalyzer Event Report");

            // prevent locks!
            LoggingSingletonRegister.Unload();
            Program.SendErrorReport();
            // Re-registers the logging singletons that were unloaded before the report was sent.
            LoggingSingletonRegister.Load();

            Log.Event("Finished Sending Scanalyzer Event Report.");
        }
        #region Recovery System


        /// <summary>
        /// Connect to bootloader.
        /// </summary>
        private void recoverBootloaderScannerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Make sure the operator is present.
            MessageBox.Show("Please Reset the Scanner and Press OK.", "Power Cycle the Scanner and Press OK.", MessageBoxButtons.OK);

            Log.Log("Try to Recover Bootloader Mode Scanner.");
            // Assigned to the field directly, so the menus are not updated while recovery runs. It
            // uses the longer reset timeout because the operator has just power-cycled the
            // scanner.
            _Scanner = StaticFactory.CreateScanner(ResetScannerTimeout, true);
            if(_Scanner != null)
            {
                FirmwareDownloader downloader = Scanner.GetFirmwareDownloader(true);
                downloader.DoFirmwareUpdateDialog(true);
                // This goes through the setter, which disposes the recovery scanner and restores
                // the disconnected menus. If CreateScanner returned null, none of this runs.
                Scanner = null;
            }
        }

        #endregion

        private void manageFeatureKeyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Uses the last identified scanner type, not the Scanner property.
            Scanalyzer.DialogBoxes.FeatureKey key = new DialogBoxes.FeatureKey(Scanalyzer.ScannerIdentifier.LastScannerInformation.ScannerType);
            key.ShowDialog();
            key.Dispose();
        }
        /// <summary>
        /// Posts a message to the status window.
        /// </summary>
        public void PostStatusMessage(string message)
        {
            // Null messages are ignored.
            if(message != null)
            {
                if(InvokeRequired)
                {
                    // BeginInvoke does not block. The message is shown later when the UI thread
                    // re-enters this method.
                    BeginInvoke(Resend, message);
                }
                else
                {
                    // A ComPortDialog is constructed only to read the current COM port. Example
                    // output: "Using Com Port: COM3  ->  Disconnected".
                    ComPortDialog port = new ComPortDialog();
                    string outputM = string.Format("Using Com Port: {0}  ->  {1}", port.ComNumber, message);
                    toolStripStatusLabel.Text = outputM;
                }
            }
        }

        /// <summary>
        /// When we are in a disconnect state, we can scroll through the COM Ports.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Ctrl+P cycles ports only while no scanner is set. Otherwise the key falls through to
            // the base handler.
            if(_Scanner == null)
            {
                if (keyData == (Keys.P | Keys.Control))
                {
                    ComPortDialog port = new ComPortDialog();
                    string sel = port.ComNumber;
                    var lp = ComPortDialog.ValidComPorts;
                    if (lp.Count > 0)
                    {
                        // If the current port is not in the list, IndexOf gives -1 and the choice
                        // wraps to the first port. Example: ports [COM1, COM3, COM4] with COM4
                        // selected gives index 2, then (2+1)%3 = 0, so COM1.
                        var index = lp.IndexOf(sel);
                        index = (index + 1) % lp.Count;
                        sel = lp[index];
                        port.ComNumber = sel;
                    }
                    UpdateConnectionStatus();
                    // Returning true consumes the key so it is not processed further.
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        /// <summary>
        /// Posts a message to the MasterMDI.
        /// </summary>
        /// <param name="message"></param>
        public static void PostMessage(string message)
        {
            var mas = GetMasterMDI;
            if (mas != null)
            {
                mas.PostStatusMessage(message);
            }
        }

        /// <summary>
        /// Opens the ULE script editor.
        /// </summary>
        public void uLEScriptEditorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var doc = new Scanalyzer.Application_Forms.ULEScriptEditor();

            if (doc.ShowDialog() == DialogResult.OK)
            {
                
            }
            doc.Dispose();
        }
    }
}
