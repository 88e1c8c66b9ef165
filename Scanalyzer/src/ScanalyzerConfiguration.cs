/*
 * Builds the settings dialog at run time from two name lists: each timeout becomes a label and a
 * text box in the two-column table, and each flag a check box across both columns, all filled from
 * DataSaver with defaults where nothing is stored. Save parses every timeout before writing any,
 * so one bad entry stores nothing and keeps the dialog open. After saving, MasterMDI reloads its
 * timeouts and the dialog closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Scanalyzer
{
    /// <summary>
    /// The tool's settings kept through DataSaver: the timeouts MasterMDI.LoadTimeouts reads and
    /// the AdvancedUser, DebugMode, UpdateDatabase and UpgradeVersion flags.
    /// </summary>
    public partial class ScanalyzerConfiguration : Form
    {
        /// <summary>
        /// Each name is at once the control name, the label or box text and the DataSaver key; the
        /// array order is the order the rows appear in.
        /// </summary>
        private static readonly string[] Timeouts = { "LockTimeout", "InterMessageDelay", "SendRecieveTimeout", "ResetScannerTimeout", "EnterBootloaderDelay", "ConnectResponseTimeout" };
        private static readonly string[] Flags = { "AdvancedUser", "DebugMode", "UpdateDatabase", "UpgradeVersion" };

        private Logger Log = null;
        private Dictionary<string, TextBox> TimeoutBoxes = new Dictionary<string, TextBox>();
        private Dictionary<string, CheckBox> FlagBoxes = new Dictionary<string, CheckBox>();

        public ScanalyzerConfiguration()
        {
            InitializeComponent();
            Log = new Logger(this);
            using (DataSaver ds = new DataSaver())
            {
                foreach (string name in Timeouts)
                {
                    TextBox box = new TextBox();
                    box.Name = name;
                    // A stored value wins; otherwise DefaultTimeout supplies the matching
                    // MasterMDI value.
                    box.Text = ds.GetInt(name, DefaultTimeout(name)).ToString();
                    SettingsTable.Controls.Add(new Label() { Text = name, AutoSize = true });
                    SettingsTable.Controls.Add(box);
                    TimeoutBoxes.Add(name, box);
                }
                foreach (string name in Flags)
                {
                    CheckBox box = new CheckBox();
                    box.Name = name;
                    box.Text = name;
                    box.AutoSize = true;
                    // With nothing stored, UpdateDatabase and UpgradeVersion start checked and
                    // AdvancedUser and DebugMode unchecked.
                    box.Checked = ds.GetBool(name, name.StartsWith("Update") || name.StartsWith("Upgrade"));
                    SettingsTable.Controls.Add(box);
                    // Spanning both columns keeps each check box on a row of its own instead of
                    // pairing it with the next control.
                    SettingsTable.SetColumnSpan(box, 2);
                    FlagBoxes.Add(name, box);
                }
            }
        }

        /// <summary>
        /// The value MasterMDI uses while none is stored.
        /// </summary>
        private static int DefaultTimeout(string name)
        {
            switch (name)
            {
                case "LockTimeout": return MasterMDI.LockTimeout;
                case "InterMessageDelay": return MasterMDI.InterMessageDelay;
                case "SendRecieveTimeout": return MasterMDI.SendRecieveTimeout;
                case "ResetScannerTimeout": return MasterMDI.ResetScannerTimeout;
                case "EnterBootloaderDelay": return MasterMDI.EnterBootloaderDelay;
                // ConnectResponseTimeout and any name without its own case land here.
                default: return MasterMDI.ConnectResponseTimeout;
            }
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            Dictionary<string, int> values = new Dictionary<string, int>();
            foreach (KeyValuePair<string, TextBox> kvp in TimeoutBoxes)
            {
                int value;
                // Example: an empty box or "1.5" fails TryParse, shows the message and returns
                // before DataSaver is opened, so no setting is written.
                if (!int.TryParse(kvp.Value.Text, out value))
                {
                    MessageBox.Show(kvp.Key + " must be a number.", "Invalid Setting", MessageBoxButtons.OK);
                    return;
                }
                values.Add(kvp.Key, value);
            }
            using (DataSaver ds = new DataSaver())
            {
                foreach (KeyValuePair<string, int> kvp in values)
                {
                    ds.SetInt(kvp.Key, kvp.Value);
                }
                foreach (KeyValuePair<string, CheckBox> kvp in FlagBoxes)
                {
                    ds.SetBool(kvp.Key, kvp.Value.Checked);
                }
            }
            Log.Log("Settings saved.");
            // Runs only after the using block has ended; setting DialogResult next closes the
            // modal dialog.
            MasterMDI.GetMasterMDI.LoadTimeouts();
            DialogResult = DialogResult.OK;
        }

        private void CancelSettingsButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
