/*
 * Collects a config name, customer, active interface and export options, then writes a .tex
 * configuration file from a ConfigurationContainer. The constructor that takes a container fills
 * the scanner labels and the interface dropdown from its ConfigMaster and keeps a copy of its ULE.
 * Comment and commit options are shown only to advanced users. OK asks for a path, remembering the
 * folder through DataSaver. Generate then builds the writer details by merging the configuration
 * over the defaults and, unless all tags are exported, keeping only the tags that differ from the
 * master. ConfigurationFileWriter writes the result. For advanced users, loading starts a one-shot
 * timer that shows a tooltip on the config name field.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Scanalyzer.Base_Generics;


namespace Scanalyzer
{
    public partial class MakeConfigFile : Form
    {
        /// <summary>
        /// Created in the parameterless constructor, which the other constructor chains to, so it
        /// exists before the try block can log.
        /// </summary>
        Logger Log = null;
        /// <summary>
        /// Clone of the container's ULE, kept so Generate can attach its own fresh copy to the
        /// output configuration.
        /// </summary>
        private ConfigurationULE ULE = null;
        // Timer to give filename field a tooltip.
        Timer t = new Timer();

        /// <summary>
        /// Leaves Configuration null and OK disabled, as the designer sets it; Generate needs
        /// Configuration.
        /// </summary>
        public MakeConfigFile()
        {
            InitializeComponent();
            Log = new Logger(this);
        }

        /// <summary>
        /// If filling the form throws, the error is logged and OK is never enabled, because
        /// enabling it is the last step inside the try.
        /// </summary>
        public MakeConfigFile(ConfigurationContainer config)
            : this()
        {
            try
            {
                Configuration = config;
                if (config.ULE != null) { this.ULE = config.ULE.Clone(); }
                MasterConfigTextLabel.Text = Configuration.ConfigMaster.ConfigFileName;
                ScannerType.Text = Configuration.ConfigMaster.Product;
                foreach (String interfaceName in Configuration.ConfigMaster.InterfaceToNames.Values)
                {
                    ActiveInterface.Items.Add(interfaceName);
                }
                // Preselects the display name mapped from the container's current interface ID.
                ActiveInterface.SelectedItem = Configuration.ConfigMaster.InterfaceToNames[Configuration.CurrentInterface];

                // Advanced users get comments on and all three commit choices, with commit-to-user
                // selected. Everyone else gets the box hidden and commit-to-user fixed, which
                // Generate treats as user only.
                if(MasterMDI.AdvancedUser)
                {
                    AddComments.Visible = true;
                    AddComments.Checked = true;

                    CommitBox.Visible = true;
                    CommitBox.Enabled = true;
                    CommitToUser.Checked = true;
                    CommitToUser.Visible = true;
                    CommitToFactory.Checked = false;
                    CommitToFactory.Visible = true;
                    CommitToUserAndFactory.Checked = false;
                    CommitToUserAndFactory.Visible = true;
                }
                else
                {
                    AddComments.Visible = false;
                    AddComments.Checked = false;

                    CommitBox.Visible = false;
                    CommitBox.Enabled = false;
                    CommitToUser.Checked = true;
                    CommitToUser.Visible = true;
                    CommitToFactory.Checked = false;
                    CommitToFactory.Visible = false;
                    CommitToUserAndFactory.Checked = false;
                    CommitToUserAndFactory.Visible = false;
                }

                this.ConfigName.Text = config.ConfigMaster.Product;
                OkButton.Enabled = true;
            }
            catch(Exception err)
            {
                Log.Error(err);
            }
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            string filename = "";
            SaveFileDialog sd = new SaveFileDialog();
            // The chosen folder is saved only when the dialog returns OK; cancelling returns
            // without generating anything. DataSaver is disposed when the block ends.
            using (DataSaver d = new DataSaver("FolderSaver"))
            {
                sd.InitialDirectory = d.GetString("MAKE_CONFIG_FILE_TEX", System.IO.Directory.GetCurrentDirectory());
                sd.Filter = "Config Files (.tex)|*.TEX";
                sd.FileName = ConfigName.Text;
                if(sd.ShowDialog() == DialogResult.OK)
                {
                    filename = sd.FileName;
                    d.SetString("MAKE_CONFIG_FILE_TEX",Path.GetDirectoryName(sd.FileName));
                }
                else
                {
                    return;
                }
            }
            ConfigWriterDetails WD = Generate(filename);
            ConfigurationFileWriter w = new ConfigurationFileWriter(WD);
            // A failed write only shows a message; the dialog still closes with OK.
            if (!w.MakeConfig())
            {
                MessageBox.Show("Failed to create Config file. Please Check Error Log.");
            }
            this.DialogResult = DialogResult.OK;
        }

        public ConfigurationContainer Configuration { get; set; }

        /// <summary>
        /// Turns the form state into ConfigWriterDetails for the file writer. It replaces
        /// Configuration with the reduced configuration as a side effect.
        /// </summary>
        ConfigWriterDetails Generate(string file_name)
        {
            ConfigWriterDetails d = new ConfigWriterDetails();
            // Both flags for user-and-factory, factory only for factory, and user only in every
            // other case.
            if (CommitToUserAndFactory.Checked)
            {
                d.CommitToFactory = true;
                d.CommitToUser = true;
            }
            else if (CommitToFactory.Checked)
            {
                d.CommitToFactory = true;
                d.CommitToUser = false;
            }
            else
            {
                d.CommitToFactory = false;
                d.CommitToUser = true;
            }
            // Security level 1 keeps the text as typed; any other level prefixes "C", so a config
            // name of "ABC" becomes "CABC".
            if(SecurityHandler.SecurityLevel == 1)
            {
                d.ConfigID = this.ConfigName.Text;
                d.Customer = this.CustomerName.Text;
            }
            else
            {
                d.ConfigID = "C" + this.ConfigName.Text;
                d.Customer = "C" + this.CustomerName.Text;
            }
            d.AddComments = this.AddComments.Checked;
            d.DoRestore = true;
            d.MasterRestore = true;
            // The writer is opened here and handed over through d.File; Generate does not close
            // it.
            d.File = new System.IO.StreamWriter(file_name);
            String scannerType = ActiveInterface.SelectedItem.ToString();
            // Maps the selected display name back to its interface ID by the first match; if none
            // matches, FinalInterface keeps the details' default value.
            foreach(UInt16 ID in Configuration.ConfigMaster.Interfaces())
            {
                if(Configuration.ConfigMaster.InterfaceToNames[ID].CompareTo(scannerType) == 0)
                {
                    d.FinalInterface = ID; 
                    break;
                }
            }

            ConfigurationContainer Base = this.Configuration.ConfigMaster.GetMasterConfiguration();
            ConfigurationContainer Default = Configuration.ConfigMaster.GetDefaultConfiguration();
            ConfigurationContainer Delta = null;
            // Default now holds this dialog's configuration laid over the master's defaults. Delta
            // is either a full copy of it or only the tags whose values differ from the master
            // configuration.
            Default.MergeOverwriteConfig(Configuration);
            if(ExportAllTags.Checked)
            {
                Delta = Default.Clone();
            }
            else
            {
                Delta = Default.GetDifferencesFrom(Base);
            }
            // Delta is a new container, so the name is copied across before it replaces
            // Configuration.
            Delta.ConfigurationName = Configuration.ConfigurationName;
            Configuration = Delta;
            d._Config = Configuration;
            d._Config.ConfigurationName = Configuration.ConfigurationName;
            // Add Interface if this is final
            d._Config.CurrentInterface = d.FinalInterface;
            
            if(this.ULE != null) { d._Config.ULE = this.ULE.Clone(); }
            // Remove Tag Item 1.
            Configuration.RemoveTagItem(1);
            // Configuration and d._Config are the same object, so the tag removal above is part of
            // the returned details.
            return d;    
        }

        /// <summary>
        /// Each of the three handlers acts only when its own button becomes checked, clearing the
        /// other two. The resulting unchecked events do nothing, so the changes do not cascade.
        /// </summary>
        private void CommitToUser_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton R = sender as RadioButton;
            if (R != null)
            {
                if (R == CommitToUser)
                {
                    if (CommitToUser.Checked == true)
                    {
                        CommitToFactory.Checked = false;
                        CommitToUserAndFactory.Checked = false;
                    }
                }
            }
        }

        private void CommitToFactory_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton R = sender as RadioButton;
            if (R != null)
            {
                if (R == CommitToFactory)
                {
                    if (CommitToFactory.Checked == true)
                    {
                        CommitToUser.Checked = false;
                        CommitToUserAndFactory.Checked = false;
                    }
                }
            }
        }

        private void CommitToUserAndFactory_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton R = sender as RadioButton;
            if (R != null)
            {
                if (R == CommitToUserAndFactory)
                {
                    if (CommitToUserAndFactory.Checked == true)
                    {
                        CommitToUser.Checked = false;
                        CommitToFactory.Checked = false;
                    }
                }
            }
        }

        private void MakeConfigFile_Load(object sender, EventArgs e)
        {
            if (MasterMDI.AdvancedUser)
            {
                // A 100 ms delay lets the form finish showing before the tooltip appears at the
                // field.
                t.Interval = 100;
                t.Tick += new EventHandler(t_Tick);
                t.Enabled = true;
                t.Start();
            }
        }

        void t_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the tick run once, so one tooltip is created and shown.
            t.Stop();
            t.Enabled = false;
            ToolTip tip = new ToolTip();
            tip.ToolTipTitle = "Configuration Name Will Overwrite Tag Item 0x0060.";
            tip.SetToolTip(ConfigName, "Configuration Name Will Overwrite Tag Item 0x0060.");
            tip.Show("Configuration Name Will Overwrite Tag Item 0x0060.", ConfigName);
        }
    }
}
