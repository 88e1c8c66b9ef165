/*
 * Reads a chosen text file and hands its text, together with the ULEVersion selected in
 * VersionBox, to ConfigurationULE.LoadFromFile, then shows the returned text and byte size. Saving
 * writes the text box as it stands, without ConfigurationULE. The constructor fills VersionBox
 * from the ULEVersion enum and selects its first entry, which LoadScript depends on to cast
 * SelectedItem.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Scanalyzer.Application_Forms
{
    /// <summary>
    /// Opens a ULE script text file, shows it as ConfigurationULE keeps it with its byte size and
    /// the chosen ULE version, and saves the edited text back to a text file.
    /// </summary>
    public partial class ULEScriptEditor : Form
    {
        private Logger Log = null;

        public ULEScriptEditor()
        {
            InitializeComponent();
            Log = new Logger(this);
            foreach (ULEVersion version in Enum.GetValues(typeof(ULEVersion)))
            {
                VersionBox.Items.Add(version);
            }
            // This needs at least one ULEVersion value, so that the cast in LoadScript has a
            // selected item to convert.
            VersionBox.SelectedIndex = 0;
        }

        public bool LoadScript(string fileName)
        {
            try
            {
                ConfigurationULE ule = ConfigurationULE.LoadFromFile(File.ReadAllText(fileName), (ULEVersion)VersionBox.SelectedItem);
                ScriptText.Text = ule.ULEText;
                // The size comes from ConfigurationULE at load time and is not updated as the text
                // is edited.
                SizeLabel.Text = ule.ByteSize.ToString() + " bytes";
                Text = "ULE Script Editor: " + Path.GetFileName(fileName);
                return true;
            }
            catch (Exception ex)
            {
                // Any failure while reading or converting lands here, and the text box keeps its
                // previous contents.
                Log.Error(ex);
                MessageBox.Show("Unable to read " + fileName + ": " + ex.Message, "ULE Script Editor", MessageBoxButtons.OK);
                return false;
            }
        }

        public void SaveScript(string fileName)
        {
            File.WriteAllText(fileName, ScriptText.Text);
            Log.Log("Saved ULE script {0}", fileName);
        }

        private void OpenButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "ULE Script (*.txt)|*.txt|All Files (*.*)|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The result is not needed here because LoadScript already reports a failure
                    // itself.
                    LoadScript(dialog.FileName);
                }
            }
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "ULE Script (*.txt)|*.txt|All Files (*.*)|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    SaveScript(dialog.FileName);
                }
            }
        }
    }
}
