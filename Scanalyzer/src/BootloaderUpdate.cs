/*
 * Lets the user pick a firmware binary, a configuration file or both, and downloads them to the
 * connected scanner. UpdateButton_Click checks the files and builds the configuration records
 * first. It then puts the scanner into bootloader mode to build the firmware records, prepares the
 * progress bars and shows the bootloader parameters. It then starts UpdateThread. That thread
 * sends firmware and then configuration records. For each download a helper thread polls a named
 * Win32 semaphore and advances its bar. Calls from these threads reach the UI by BeginInvoke, and
 * FinishUpdate closes the form with OK only when every download succeeded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Scanalyzer.BootCommandsNameSpace;
using Scanalyzer.TestPortCommandsNameSpace;
using System.Threading;

namespace Scanalyzer
{
    public partial class BootloaderUpdate : Form
    {
        #region Delegates

        /// <summary>
        /// Parameterless callback used to re-post UI work; each event holds the one handler set in
        /// the constructor, so BeginInvoke can re-enter that same method on the UI thread.
        /// </summary>
        private delegate void CallbackRoutine();
        private event CallbackRoutine IncrementFirmware;
        private event CallbackRoutine IncrementConfiguration;
        private event CallbackRoutine UpdateCompleted;

        #endregion

        #region Variables

        /// <summary>
        /// Taken from the main window at construction; null means no scanner, and the Load handler
        /// then aborts the dialog.
        /// </summary>
        private ScannerAbstraction _Scanner = null;
        private Logger Log = null;
        private Boolean BootloaderRecovery = false;
        String AppFileName = null;
        String CfgFileName = null;
        /// <summary>
        /// Each records list is paired with a responses list holding one ACK_Message per record, so
        /// both lists in a pair always have the same count.
        /// </summary>
        List<ByteMessage> FirmwareRecords = null;
        List<ByteMessage> FirmwareRecordsResponses = null;
        List<ByteMessage> ConfigurationRecords = null;
        List<ByteMessage> ConfigurationRecordsResponses = null;
        /// <summary>
        /// Start is reset in StartUpdate and Finish set in FinishUpdate; their difference becomes
        /// TitleString.
        /// </summary>
        DateTime Start = DateTime.Now;
        DateTime Finish = DateTime.Now;
        /// <summary>
        /// Set only when an update succeeds, for the caller to read after the dialog closes.
        /// </summary>
        public String TitleString = "";
        public String MessageString = "";
        /// <summary>
        /// Written by UpdateThread and read by the polling loops on other threads; setting one to
        /// true ends that loop.
        /// </summary>
        Boolean FirmwareFinished = false;
        Boolean ConfigurationFinished = false;
        InterfaceParameters IfParams = null;
        Boolean EnterBootloaderMode = true;
        /// <summary>
        /// Reset to true in StartUpdate, then assigned by the firmware download and ANDed with the
        /// configuration result.
        /// </summary>
        Boolean Success = true;

        #endregion

        #region Constructor

        /// <summary>
        /// BootloaderRecover is passed on to EnterBootloaderMode when the firmware records are
        /// built.
        /// </summary>
        public BootloaderUpdate(Boolean BootloaderRecover = false)
        {
            InitializeComponent();
            BootloaderRecovery = BootloaderRecover;
            Log = new Logger("UpdateFirmware");
            _Scanner = MasterMDI.GetMasterMDI.Scanner;
            UpdateCompleted = new CallbackRoutine(FinishUpdate);
            IncrementFirmware = new CallbackRoutine(AdvanceFirmwareProgress);
            IncrementConfiguration = new CallbackRoutine(AdvanceConfigProgress);
        }

        #endregion

        #region Form Items

        private void CloseButton_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal form; with ControlBox off, this and a
            // successful update are the only ways out.
            DialogResult = DialogResult.Cancel;
        }

        private void ApplicationRadio_CheckedChanged(object sender, EventArgs e)
        {
            ConfigurationSelect.Enabled = false;
            ConfigurationText.Enabled = false;
            ApplicationSelect.Enabled = true;
            ApplicationText.Enabled = true;
            // UpdateButton_Click decides what to send from ConfigurationText.Enabled, not from
            // CfgFileName, so disabling the text box is what drops the configuration.
            CfgFileName = null;
        }

        private void ConfigurationRadio_CheckedChanged(object sender, EventArgs e)
        {
            ApplicationSelect.Enabled = false;
            ApplicationText.Enabled = false;
            ConfigurationSelect.Enabled = true;
            ConfigurationText.Enabled = true;
            AppFileName = null;
        }
        /// <summary>
        /// Unlike the single-file radios, this clears neither stored file name.
        /// </summary>
        private void BothRadio_CheckedChanged(object sender, EventArgs e)
        {
            ApplicationSelect.Enabled = true;
            ApplicationText.Enabled = true;
            ConfigurationSelect.Enabled = true;
            ConfigurationText.Enabled = true;
        }

        private void ApplicationSelect_Click(object sender, EventArgs e)
        {
            //Handle Application File Choice
            OpenFileDialog Dlg = new OpenFileDialog();
            Dlg.Filter = "BIN files (*.bin)|*.bin";
            Dlg.Multiselect = false;

            // The last folder used is remembered under "BIN_FILE" and defaults to the current
            // directory; it is only saved when the user confirms a file.
            using (DataSaver LastDir = new DataSaver("FolderSaver"))
            {
                String LastBINFolder = LastDir.GetString("BIN_FILE", Directory.GetCurrentDirectory());

                Dlg.InitialDirectory = LastBINFolder;

                if (DialogResult.OK == Dlg.ShowDialog(MasterMDI.GetMasterMDI))
                {
                    ApplicationText.Text = Dlg.FileName;
                    AppFileName = Dlg.FileName;

                    LastDir.SetString("BIN_FILE", Path.GetDirectoryName(Dlg.FileName));
                }
            }
        }

        private void ConfigurationSelect_Click(object sender, EventArgs e)
        {
            //Handle Configuration File Choice
            OpenFileDialog Dlg = new OpenFileDialog();
            Dlg.Filter = "TEX files (*.tex)|*.tex";
            Dlg.Multiselect = false;

            using (DataSaver LastDir = new DataSaver("FolderSaver"))
            {
                Dlg.InitialDirectory = LastDir.GetString("TEX_FILE", Directory.GetCurrentDirectory());

                if (DialogResult.OK == Dlg.ShowDialog(MasterMDI.GetMasterMDI))
                {
                    ConfigurationText.Text = Dlg.FileName;
                    CfgFileName = Dlg.FileName;

                    LastDir.SetString("TEX_FILE", Path.GetDirectoryName(Dlg.FileName));
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread before the update thread starts, and disables the buttons so no
        /// second update can begin. A bar's Maximum is its record count: with 250 records, each
        /// Increment(1) moves the bar 1/250 of the way.
        /// </summary>
        private void StartUpdate()
        {
            UpdateButton.Enabled = false;
            CloseButton.Enabled = false;
            ApplicationSelect.Enabled = false;
            ConfigurationSelect.Enabled = false;

            #region Start or Finish Progress Bars

            //Start or Finish Firmware Status
            if (null != FirmwareRecords)
            {
                FirmwareStatus.Visible = true;
                FirmwareStatus.Minimum = 0;
                FirmwareStatus.Maximum = FirmwareRecords.Count;
                FirmwareStatus.Step = 1;
                FirmwareStatus.Value = 0;
            }

            //Start or Finish Configuration Status
            if (null != ConfigurationRecords)
            {
                ConfigurationStatus.Visible = true;
                ConfigurationStatus.Minimum = 0;
                ConfigurationStatus.Maximum = ConfigurationRecords.Count;
                ConfigurationStatus.Step = 1;
                ConfigurationStatus.Value = 0;
            }

            #endregion

            Start = DateTime.Now;
            Success = true;
        }

        /// <summary>
        /// Called from the update thread, where InvokeRequired is true, so it re-posts itself to
        /// the UI thread. On failure the form stays open with its controls re-enabled.
        /// </summary>
        private void FinishUpdate()
        {
            if (true == InvokeRequired)
            {
                BeginInvoke(UpdateCompleted);
            }
            else
            {
                UpdateButton.Enabled = true;
                CloseButton.Enabled = true;
                ApplicationSelect.Enabled = true;
                ConfigurationSelect.Enabled = true;
                if (true == ConfigurationRadio.Checked)
                {
                    ApplicationSelect.Enabled = false;
                }
                if (true == ApplicationRadio.Checked)
                {
                    ConfigurationSelect.Enabled = false;
                }

                if (!Success)
                {
                    MessageBox.Show("The scanner did not accept the update.", "Firmware Update Failed.");
                    return;
                }

                Finish = DateTime.Now;

                // t.Minutes excludes whole hours: an update of 1 h 3 m 5 s shows "Min : 3 Sec: 5".
                TimeSpan t = Finish.Subtract(Start);
                TitleString = "Firmware Completed in: " + String.Format("Min : {0} Sec: {1}", t.Minutes, t.Seconds);
                MessageString = "Please Validate New Version Number.";
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        #endregion

        #region Start Update

        private void UpdateButton_Click(object sender, EventArgs e)
        {
            // The configuration is checked and built before the application, so a bad
            // configuration file returns before EnterBootloaderMode is ever called.
            if (true == ConfigurationText.Enabled)
            {
                if (false == File.Exists(ConfigurationText.Text))
                {
                    MessageBox.Show("Configuration File Does Not Exist.", "Configuration File Does Not Exist.");
                    return;
                }
                Log.Log("Opening Configuration File: " + ConfigurationText.Text);
                if (!BuildConfigRecords())
                {
                    MessageBox.Show("Failed to build config properly.", "Configuration File Contains Errors.");
                    return;
                }
            }

            if (true == ApplicationText.Enabled)
            {
                if (false == File.Exists(ApplicationText.Text))
                {
                    MessageBox.Show("Application File Does Not Exist.", "Application File Does Not Exist.");
                    return;
                }
                Log.Log("Opening Application Binary File: " + ApplicationText.Text);
                if (!BuildApplicationRecords())
                {
                    MessageBox.Show("Failed to build firmware properly.", "Firmware File Contains Errors.");
                    // BuildApplicationRecords has already disconnected the scanner, so the main
                    // window's reference is cleared and the dialog aborted.
                    MasterMDI.GetMasterMDI.Scanner = null;
                    DialogResult = DialogResult.Abort;
                    return;
                }
            }

            // The UI is prepared and the details shown before the background thread starts, so the
            // thread never races these control updates.
            StartUpdate();

            UpdateDetails();

            //Start Update Thread
            Thread T = new Thread(new ThreadStart(UpdateThread));
            T.Start();
        }

        /// <summary>
        /// Creates or opens the named semaphore with an initial count of 0 and a maximum equal to
        /// the record count. A wait result of 0 (WAIT_OBJECT_0) means one count was taken, and each
        /// one advances the bar one step. The 10 ms timeout lets the loop see FirmwareFinished even
        /// when no further count arrives.
        /// </summary>
        private void UpdateFirmwareBar()
        {
            IntPtr hSemaphore = System_Calls.CreateSemaphore(IntPtr.Zero, 0, FirmwareRecords.Count, @"Global\SyncRecordsCount");

            do
            {
                if (0 == System_Calls.WaitForSingleObject(hSemaphore, 10))
                {
                    AdvanceFirmwareProgress();
                }
            }
            while (false == FirmwareFinished);

            System_Calls.CloseHandle(hSemaphore);

            // One last step after the loop; ProgressBar.Increment stops at Maximum, so the bar
            // cannot overrun.
            AdvanceFirmwareProgress();
        }

        private void UpdateConfigurationBar()
        {
            IntPtr hSemaphore = System_Calls.CreateSemaphore(IntPtr.Zero, 0, ConfigurationRecords.Count, @"Global\SyncRecordsCount");

            do
            {
                if (0 == System_Calls.WaitForSingleObject(hSemaphore, 10))
                {
                    AdvanceConfigProgress();
                }
            }
            while (false == ConfigurationFinished);

            System_Calls.CloseHandle(hSemaphore);

            AdvanceConfigProgress();
        }

        /// <summary>
        /// A null result from the loader is treated as a file error; otherwise every record expects
        /// an ACK.
        /// </summary>
        private bool BuildConfigRecords()
        {
            ConfigurationRecords = FileLoader.GetConfigurationFile(ConfigurationText.Text);
            if (null == ConfigurationRecords) return false;

            ConfigurationRecordsResponses = new List<ByteMessage>();
            foreach (var ByteMessage in ConfigurationRecords)
            {
                ConfigurationRecordsResponses.Add(new ACK_Message());
            }

            return true;
        }
        private bool BuildApplicationRecords()
        {

            // Bootloader parameters are needed to parse the firmware file, so the scanner must
            // enter bootloader mode before the file is read.
            IfParams = _Scanner.EnterBootloaderMode(BootloaderRecovery);

            if (null == IfParams)
            {
                _Scanner.DoDisconnect(true);
                return false;
            }

            FirmwareRecords = FileLoader.GetFirmwareFile(IfParams, ApplicationText.Text);
            if (null == FirmwareRecords)
            {
                // The scanner is already in the bootloader: it is reset out of it before the
                // caller drops it.
                _Scanner.DoDisconnect(true);
                return false;
            }

            FirmwareRecordsResponses = new List<ByteMessage>();
            foreach (var ByteMessage in FirmwareRecords)
            {
                FirmwareRecordsResponses.Add(new ACK_Message());
            }

            return true;
        }

        private void UpdateDetails()
        {
            // Stays null when only the configuration is sent, and then nothing is shown.
            if (null == IfParams) return;

            ManufacturersID.Text = IfParams.ManufacturerIdentifier.ToString("X2");
            DeviceID.Text = IfParams.DeviceIdentifier.ToString("X2");
            LogicalBootBlock.Text = IfParams.LogicalBootBlockNumber.ToString("X2");
            NumberOfBlocks.Text = IfParams.NumberOfBlocksInDevice.ToString();
            BootLoaderVersion.Text = IfParams.FirmwareIdentifier.ToString();
            Mode.Text = IfParams.Mode.ToString("X2");
            Version.Text = IfParams.VersionOfInterface.ToString("X2");
            // X2 pads to at least two hex digits: a value of 0x5 shows as "05".
            MaxBlockSize.Text = IfParams.MaxMessageSize.ToString("X2");

            // StartAddresses and BlockType must hold at least NumberOfBlocksInDevice entries.
            // Addresses show as eight hex digits (0x4000 becomes "00004000"), and each block type
            // byte shows as its character.
            for (int i = 0; i < IfParams.NumberOfBlocksInDevice; i++)
            {
                int RowNumber = ScannerDetails.Rows.Add();
                DataGridViewRow Row = ScannerDetails.Rows[RowNumber];
                Row.HeaderCell.Value = string.Format("Block {0}", i);

                string StartAddress = string.Format("{0:X8}", IfParams.StartAddresses[i]);
                Row.Cells[0].Value = StartAddress;

                string BlockType = string.Format("{0}", (char)IfParams.BlockType[i]);
                Row.Cells[1].Value = BlockType;
            }
        }

        private void UpdateFirmware_Load(object sender, EventArgs e)
        {
            //Not Connected to a Scanner Exit
            if (null == _Scanner)
            {
                // Setting DialogResult during Load closes the modal dialog before it is used.
                DialogResult = DialogResult.Abort;
            }
        }

        private void AdvanceFirmwareProgress()
        {
            if (true == InvokeRequired)
            {
                // BeginInvoke does not block, so the polling thread keeps draining the semaphore
                // while the UI catches up.
                BeginInvoke(IncrementFirmware);
            }
            else
            {
                FirmwareStatus.Increment(1);
            }
        }
       
        private void AdvanceConfigProgress()
        {
            if (true == InvokeRequired)
            {
                BeginInvoke(IncrementConfiguration);
            }
            else
            {
                ConfigurationStatus.Increment(1);
            }
        }

        /// <summary>
        /// Runs on its own thread: the optional hooks first, then firmware, then configuration,
        /// then completion. Each progress thread is started before its download, so it is already
        /// polling when the download begins.
        /// </summary>
        private void UpdateThread()
        {

            DoPreProcessWork();

            #region Firmware Record Update

            //Download Firmware Records
            if (null != FirmwareRecords)
            {
                ThreadStart work = new ThreadStart(UpdateFirmwareBar);
                Thread thd = new Thread(work);
                thd.Start();
                
                //Only erase the blocks here when talking to a BasicFRSScanner unit.
                if (typeof(BasicFRSScanner) == _Scanner.GetType())
                {
                    BasicFRSScanner FRSUnit = (BasicFRSScanner)_Scanner;
                    FRSUnit.EraseBlocks(IfParams);
                }

                // The scanner is in bootloader mode, so the reset after the firmware is the
                // bootloader's, which takes it out; the configuration download follows on the test
                // port.
                Success = _Scanner.DownloadSyncCmdResponse(FirmwareRecords, FirmwareRecordsResponses, EnterBootloaderMode, ignore_errors:false);

                // Ends the polling loop in UpdateFirmwareBar; it has stopped before the
                // configuration bar opens the same named semaphore.
                FirmwareFinished = true;
                thd.Join();
            }

            #endregion

            #region Configuration Record Update

            //Download Configuration Records
            if (null != ConfigurationRecords)
            {
                ThreadStart work = new ThreadStart(UpdateConfigurationBar);
                Thread thd = new Thread(work);
                thd.Start();

                // Positionally, the configuration download passes false for the bootloader flag
                // and true for ignore_errors. Its thread is not joined; setting
                // ConfigurationFinished lets its loop end on its own.
                Success &= _Scanner.DownloadSyncCmdResponse(ConfigurationRecords, ConfigurationRecordsResponses, false, true);

                ConfigurationFinished = true;
            }

            #endregion

            DoPostProcessWork();

            // Invoking the event runs FinishUpdate on this thread, which then posts itself to the
            // UI thread.
            UpdateCompleted.Invoke();
        }

        /// <summary>
        /// Empty hook, run after both downloads and before completion is signalled.
        /// </summary>
        private void DoPostProcessWork()
        {
        }

        /// <summary>
        /// Empty hook, run before any records are sent.
        /// </summary>
        private void DoPreProcessWork()
        {
        }

        #endregion
    }
}
