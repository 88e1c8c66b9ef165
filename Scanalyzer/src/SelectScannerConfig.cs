/*
 * Lists the scanner types, and on each type choice refills the versions from that type's .xml file
 * names and sets what the scale box and OK allow. OK copies the choices into the three properties
 * for the caller to read once ShowDialog returns OK.
 */
using System;
using System.Windows.Forms;

namespace Scanalyzer
{
    /// <summary>
    /// Picks a scanner type, a database version for it and the scale option where the type can
    /// have one.
    /// </summary>
    public partial class SelectScannerConfig : Form
    {
        private Logger Log = null;

        public SelectScannerConfig()
        {
            InitializeComponent();
            Log = new Logger(this);
            foreach (string type in ScannerInformation.SCANNER_TYPES)
            {
                TypeBox.Items.Add(type);
            }
        }

        public string Type_String { get; set; }

        public string Version_String { get; set; }

        public bool DoesScannerHaveScale { get; set; }

        private void TypeBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            string type = TypeBox.SelectedItem as string;
            VersionBox.Items.Clear();
            try
            {
                // A failure is logged and leaves the version list empty, which keeps OK disabled.
                foreach (string version in MasterMDI.GetMasterMDI.FileManager.GetFileNamesByType(type, ".xml"))
                {
                    VersionBox.Items.Add(version);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            if (VersionBox.Items.Count > 0)
            {
                VersionBox.SelectedIndex = 0;
            }
            ScaleCheck.Enabled = ScannerInformation.CanHaveScale(type);
            // Clears the scale check when the new type can't have a scale; otherwise keeps the
            // user's choice.
            ScaleCheck.Checked = ScaleCheck.Checked && ScaleCheck.Enabled;
            OkButton.Enabled = VersionBox.Items.Count > 0;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            Type_String = TypeBox.SelectedItem as string;
            Version_String = VersionBox.SelectedItem as string;
            DoesScannerHaveScale = ScaleCheck.Checked;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
