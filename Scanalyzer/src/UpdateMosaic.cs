/*
 * Reads an S37 firmware file and turns each line into a MosaicS37Record command paired with an
 * expected ACK, then downloads the list through the connected scanner on a worker thread. A second
 * thread waits on a named system semaphore and advances the progress bar one step per signal,
 * marshalling each step to the UI thread. When the download returns, FinishUpdate re-enables the
 * controls on the UI thread. On success it also fills TitleString and MessageString for the caller
 * and closes with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Scanalyzer.TestPortCommandsNameSpace;

namespace Scanalyzer
{
    /// <summary>
    /// Firmware download for the newer products: each record of an S37 file goes to the scanner
    /// as a MosaicS37Record command, an ACK expected for each.
    /// </summary>
    public partial class UpdateMosaic : Form
    {
        /// <summary>
        /// Used with BeginInvoke to re-run AdvanceProgress and FinishUpdate on the UI thread.
        /// </summary>
        private delegate void CallbackRoutine();

        private ScannerAbstraction _Scanner = null;
        private Logger Log = null;
        /// <summary>
        /// Parallel lists: the response at index i is the one expected for record i. BuildRecords
        /// rebuilds both.
        /// </summary>
        List<ByteMessage> Records = null;
        List<ByteMessage> RecordsResponses = null;
        DateTime Start = DateTime.Now;
        /// <summary>
        /// Written by the update thread and polled by the progress thread to end its loop.
        /// </summary>
        Boolean RecordsFinished = false;
        Boolean Success = false;
        /// <summary>
        /// Set only after a successful download; they stay empty otherwise.
        /// </summary>
        public String TitleString = "";
        public String MessageString = "";

        public UpdateMosaic()
        {
            InitializeComponent();
            Log = new Logger("UpdateMosaic");
            _Scanner = MasterMDI.GetMasterMDI.Scanner;
        }

        private void UpdateMosaic_Load(object sender, EventArgs e)
        {
            //Not Connected to a Scanner Exit
            if (null == _Scanner)
            {
                // Setting DialogResult while loading closes the modal dialog at once with Abort
                // when no scanner is connected.
                DialogResult = DialogResult.Abort;
            }
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void FileSelect_Click(object sender, EventArgs e)
        {
            OpenFileDialog Dlg = new OpenFileDialog();
            Dlg.Filter = "S37 files (*.s37)|*.s37";
            Dlg.Multiselect = false;

            using (DataSaver LastDir = new DataSaver("FolderSaver"))
            {
                Dlg.InitialDirectory = LastDir.GetString("S37_FILE", Directory.GetCurrentDirectory());

                if (DialogResult.OK == Dlg.ShowDialog(MasterMDI.GetMasterMDI))
                {
                    FileText.Text = Dlg.FileName;
                    // Only the folder is remembered, so the next browse opens there.
                    LastDir.SetString("S37_FILE", Path.GetDirectoryName(Dlg.FileName));
                }
            }
        }

        private void UpdateButton_Click(object sender, EventArgs e)
        {
            if (false == File.Exists(FileText.Text))
            {
                MessageBox.Show("S37 File Does Not Exist.", "S37 File Does Not Exist.");
                return;
            }
            Log.Log("Opening S37 File: " + FileText.Text);
            // False for a bad line or a file with no records; nothing has been sent at this point.
            if (!BuildRecords())
            {
                MessageBox.Show("Failed to build firmware properly.", "S37 File Contains Errors.");
                return;
            }

            // Disabled so that no second download or close can start mid-transfer; FinishUpdate
            // re-enables them on both success and failure.
            UpdateButton.Enabled = false;
            CloseButton.Enabled = false;
            FileSelect.Enabled = false;
            RecordStatus.Minimum = 0;
            // One bar step per record.
            RecordStatus.Maximum = Records.Count;
            RecordStatus.Step = 1;
            RecordStatus.Value = 0;
            Start = DateTime.Now;

            Thread T = new Thread(new ThreadStart(UpdateThread));
            T.Start();
        }

        /// <summary>
        /// One command per S-record line, each line's checksum checked first.
        /// </summary>
        private bool BuildRecords()
        {
            Records = new List<ByteMessage>();
            RecordsResponses = new List<ByteMessage>();
            foreach (string line in File.ReadAllLines(FileText.Text))
            {
                string record = line.Trim();
                if (record.Length == 0)
                {
                    continue;
                }
                // The checked part drops the two-character type and the trailing checksum: for
                // "S00600004844521B" it is "060000484452", and the computed checksum must equal
                // "1B". Records shorter than six characters are rejected before Substring can run.
                if (record.Length < 6 || record[0] != 'S' ||
                    FirmwareGenerator.SupportFunctions.GetCheckSumHex(record.Substring(2, record.Length - 4)) != record.Substring(record.Length - 2).ToUpper())
                {
                    Log.Error("Invalid S37 record: {0}", record);
                    return false;
                }
                // The whole trimmed line, type prefix included, is converted.
                Records.Add(new MosaicS37Record(FirmwareGenerator.SupportFunctions.StringToByteArray(record)));
                RecordsResponses.Add(new ACK_Message());
            }
            // A file holding only blank lines counts as a failure.
            return Records.Count > 0;
        }

        private void UpdateThread()
        {
            // Reset before the progress thread starts, so its loop runs for this download.
            RecordsFinished = false;
            Thread thd = new Thread(new ThreadStart(UpdateBar));
            thd.Start();

            Success = _Scanner.DownloadSyncCmdResponse(Records, RecordsResponses, false, false);

            // The flag stops the progress loop, and Join ensures the semaphore handle is closed
            // before the controls come back.
            RecordsFinished = true;
            thd.Join();
            FinishUpdate();
        }

        private void UpdateBar()
        {
            // Starts at count 0 with a maximum of Records.Count, which BuildRecords guarantees is
            // at least 1.
            IntPtr hSemaphore = System_Calls.CreateSemaphore(IntPtr.Zero, 0, Records.Count, @"Global\SyncRecordsCount");

            do
            {
                // A return of 0 means a count was taken. The 10 ms timeout keeps the loop
                // rechecking RecordsFinished when no signal comes.
                if (0 == System_Calls.WaitForSingleObject(hSemaphore, 10))
                {
                    AdvanceProgress();
                }
            }
            while (false == RecordsFinished);

            System_Calls.CloseHandle(hSemaphore);
        }

        private void AdvanceProgress()
        {
            if (true == InvokeRequired)
            {
                // BeginInvoke posts the call without waiting, so the progress thread never blocks
                // on the UI thread.
                BeginInvoke(new CallbackRoutine(AdvanceProgress));
            }
            else
            {
                RecordStatus.Increment(1);
            }
        }

        private void FinishUpdate()
        {
            if (true == InvokeRequired)
            {
                BeginInvoke(new CallbackRoutine(FinishUpdate));
            }
            else
            {
                UpdateButton.Enabled = true;
                CloseButton.Enabled = true;
                FileSelect.Enabled = true;
                // On failure the dialog stays open with its controls enabled, so the update can be
                // retried.
                if (!Success)
                {
                    MessageBox.Show("The scanner did not accept the firmware.", "Firmware Update Failed.");
                    return;
                }

                TimeSpan t = DateTime.Now.Subtract(Start);
                // Minutes and Seconds are components, not totals: 95 s gives "Min : 1 Sec: 35",
                // and any whole hours are left out.
                TitleString = "Firmware Completed in: " + String.Format("Min : {0} Sec: {1}", t.Minutes, t.Seconds);
                MessageString = "Please Validate New Version Number.";
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
