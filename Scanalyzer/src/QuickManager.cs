/*
 * Shows a control panel window that mirrors the current scanner connection held by the main
 * window. On load it prepares a scaled placeholder picture, then UpdateConnectionStatus sets
 * button states, the picture and an information list from the scanner object (or clears them when
 * there is none). Every button hands its action to a matching handler on the main window, except
 * config-file creation, which is done here, and then brings the main window forward.
 * UpdateConnectionStatus is public and can be called from any thread, because it re-runs itself on
 * the form's thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Scanalyzer.Scripts;

namespace Scanalyzer
{
    public class QuickManager : Form
    {
        #region Variable Declarations
        private Button ConnectToScanner;
        private GroupBox groupBox1;
        private Button UpdateScanner;
        private Button Configure;
        private Button SetCurrentInterface;
        private GroupBox groupBox2;
        private PictureBox ScannerImage;
        private Button CommandConsoleButton;
        private ListBox ScannerInformation;
        private Button ExitButton;
        private Button ExtractScannerConfig;
        private SplitContainer splitContainer1;
        private SplitContainer splitContainer2;
        private FlowLayoutPanel flowLayoutPanel1;
        /// <summary>
        /// Created in the constructor after the controls exist, so the Load handler can log from
        /// its first line.
        /// </summary>
        private Logger Log=null;
        /// <summary>
        /// Stays null if the placeholder file is missing, in which case the disconnected state
        /// shows an empty picture box.
        /// </summary>
        private Image defaultImage = null;
        private IContainer components = null;
        public QuickManager()
        {
            // Controls must exist before Logger gets the form.
            InitializeComponent();
            Log = new Logger(this);
        }
        #endregion

        private void QuickManager_Load(object sender, EventArgs e)
        {
            Log.Log("Loading Quick Manager");
            Stream fs = MasterMDI.GetMasterMDI.FileManager.GetFile("unknown.jpg");
            if (fs != null)
            {
                Log.Log("Loaded default image.");
                // Scaled once to the picture box size at load time; the stream and the full-size
                // bitmap are released after that.
                using (fs)
                using (Bitmap b1 = new Bitmap(fs))
                {
                    defaultImage = new Bitmap(b1, this.ScannerImage.Size);
                }
            }
            UpdateConnectionStatus();
        }

        public void UpdateConnectionStatus()
        {
            // Called from another thread, the method re-enters itself through Invoke, which waits
            // until the form's thread has finished the update.
            if (this.InvokeRequired)
            {
                this.Invoke(new StateChanged(this.UpdateConnectionStatus));
                return;
            }

            // Layout is held off while many controls change at once and resumed once at the end.
            this.SuspendLayout();
            ScannerAbstraction sa = Master.Scanner;

            Log.Log("Connection status updated.");

            if (sa == null)
            {
                Log.Log("Scanner is null.. no connection.");
                this.ConnectToScanner.Text = "Connect to Scanner...";
                this.SetCurrentInterface.Enabled = false;
                this.ExtractScannerConfig.Enabled = false;
                this.UpdateScanner.Enabled = false;
                this.CommandConsoleButton.Enabled = false;
                this.ScannerImage.Image = defaultImage;
                this.ScannerInformation.Items.Clear();
                this.ScannerInformation.Invalidate();
            }
            else
            {
                // Read once, so the three buttons below all get the same answer even if the
                // connection changes during the update.
                bool isConnected = sa.IsConnected;
                // A scanner object that exists but reports not connected still offers Disconnect
                // and interface change, while update, console and config extraction stay off.
                Log.Log("Scanner is not null, we assume its live.");
                this.ConnectToScanner.Text = "Disconnect.";
                this.SetCurrentInterface.Enabled = true;
                if (isConnected)
                {
                    this.UpdateScanner.Enabled = true;
                    this.CommandConsoleButton.Enabled = true;
                    this.ExtractScannerConfig.Enabled = true;
                }
                else
                {
                    this.UpdateScanner.Enabled = false;
                    this.CommandConsoleButton.Enabled = false;
                    this.ExtractScannerConfig.Enabled = false;
                }
                Image img = sa.GetImage();
                // Each refresh rescales the scanner picture to the box's current size and releases
                // the previous one (the default picture is kept).
                if (this.ScannerImage.Image != defaultImage)
                    this.ScannerImage.Image?.Dispose();
                this.ScannerImage.Image = new Bitmap(img, this.ScannerImage.Size);

                this.ScannerInformation.Items.Clear();
                // Fixes the display order; keys missing from the scanner's dictionary are skipped,
                // and dictionary keys not in this list are never shown.
                List<String> keyOrder = new List<string>();
                keyOrder.Add("Scanner");
                keyOrder.Add("Scale");
                keyOrder.Add("Interface");
                keyOrder.Add("Version");
                keyOrder.Add("Configuration");
                keyOrder.Add("ROM");
                keyOrder.Add("MCF");
                keyOrder.Add("Is Connected?");
                keyOrder.Add("Comet");
                keyOrder.Add("Configuration Marker");
                Dictionary<String, String> info = sa.GetScannerInformation();
                foreach (String key in keyOrder)
                {
                    if (info.ContainsKey(key)) 
                    { 
                        // Pads the key to 20 characters, left-aligned, so "ROM" gets 17 trailing
                        // spaces before the colon; with the fixed-width font all colons line up in
                        // one column.
                        String str = String.Format("{0,-20}:{1}", key, info[key]);
                        this.ScannerInformation.Items.Add(str);
                    }
                }
            }
            this.ResumeLayout();
            this.Invalidate();
            MasterMDI.BringFront();
        }

        /// <summary>
        /// Returns the main window's shared instance each time it is read.
        /// </summary>
        private MasterMDI Master
        {
            get
            {
                return (MasterMDI.GetMasterMDI);
            }
        }

        /// <summary>
        /// All button handlers share this pattern: run the main window's menu handler, then bring
        /// it to the front.
        /// </summary>
        private void ConnectToScanner_Click(object sender, EventArgs e)
        {
            Master.connectToScannerToolStripMenuItem_Click(sender, e);
            MasterMDI.BringFront();
        }

        private void SetCurrentInterface_Click(object sender, EventArgs e)
        {
            Master.changeInterfaceToolStripMenuItem_Click(sender, e);
            MasterMDI.BringFront();
        }

        private void Configure_Click(object sender, EventArgs e)
        {
            Master.manageConfigurationToolStripMenuItem_Click(sender, e);
            MasterMDI.BringFront();
        }

        private void Update_Click(object sender, EventArgs e)
        {
            Master.updateScannerToolStripMenuItem_Click(sender, e);
            MasterMDI.BringFront();
        }

        private void CommandConsoleButton_Click(object sender, EventArgs e)
        {
            Master.commandConsoleToolStripMenuItem_Click(sender, e);
            MasterMDI.BringFront();
        }

        private void ExitButton_Click(object sender, EventArgs e)
        {
            Master.ExitToolsStripMenuItem_Click(sender, e);
            MasterMDI.BringFront();
        }

        private void ExtractScannerConfig_Click(object sender, EventArgs e)
        {
            // Unlike the other buttons, the config file is built here directly rather than through
            // a main window handler.
            CreateScannerDownloadFile xl = new CreateScannerDownloadFile();
            xl.MakeConfigFile();
            MasterMDI.BringFront();
        }

        private void ULEScript_Click(object sender, EventArgs e)
        {
            Master.uLEScriptEditorToolStripMenuItem_Click(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a top/bottom split of 312 pixels for the upper part, which is split again into a
        /// 202-pixel button column and the picture, with the information list filling the lower
        /// part. The window has no control box, no taskbar entry and a fixed border.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(QuickManager));
            this.ConnectToScanner = new Button();
            this.groupBox1 = new GroupBox();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.Configure = new Button();
            this.SetCurrentInterface = new Button();
            this.UpdateScanner = new Button();
            this.CommandConsoleButton = new Button();
            this.ExtractScannerConfig = new Button();
            this.ExitButton = new Button();
            this.groupBox2 = new GroupBox();
            this.ScannerInformation = new ListBox();
            this.ScannerImage = new PictureBox();
            this.splitContainer1 = new SplitContainer();
            this.splitContainer2 = new SplitContainer();
            this.groupBox1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((ISupportInitialize)(this.ScannerImage)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // ConnectToScanner
            // 
            this.ConnectToScanner.Location = new Point(3, 3);
            this.ConnectToScanner.Name = "ConnectToScanner";
            this.ConnectToScanner.Size = new Size(180, 30);
            this.ConnectToScanner.TabIndex = 0;
            this.ConnectToScanner.Text = "Connect to Scanner...";
            this.ConnectToScanner.UseVisualStyleBackColor = true;
            this.ConnectToScanner.Click += new EventHandler(this.ConnectToScanner_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.flowLayoutPanel1);
            this.groupBox1.Dock = DockStyle.Fill;
            this.groupBox1.Location = new Point(0, 0);
            this.groupBox1.Margin = new Padding(5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(202, 312);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "What would you like to do?";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.ConnectToScanner);
            this.flowLayoutPanel1.Controls.Add(this.Configure);
            this.flowLayoutPanel1.Controls.Add(this.SetCurrentInterface);
            this.flowLayoutPanel1.Controls.Add(this.UpdateScanner);
            this.flowLayoutPanel1.Controls.Add(this.CommandConsoleButton);
            this.flowLayoutPanel1.Controls.Add(this.ExtractScannerConfig);
            this.flowLayoutPanel1.Controls.Add(this.ExitButton);
            this.flowLayoutPanel1.Dock = DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new Point(3, 16);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(196, 293);
            this.flowLayoutPanel1.TabIndex = 5;
            // 
            // Configure
            // 
            this.Configure.Location = new Point(3, 39);
            this.Configure.Name = "Configure";
            this.Configure.Size = new Size(180, 30);
            this.Configure.TabIndex = 2;
            this.Configure.Text = "Configuration Manager";
            this.Configure.UseVisualStyleBackColor = true;
            this.Configure.Click += new EventHandler(this.Configure_Click);
            // 
            // SetCurrentInterface
            // 
            this.SetCurrentInterface.Location = new Point(3, 75);
            this.SetCurrentInterface.Name = "SetCurrentInterface";
            this.SetCurrentInterface.Size = new Size(180, 30);
            this.SetCurrentInterface.TabIndex = 2;
            this.SetCurrentInterface.Text = "Set Current Interface";
            this.SetCurrentInterface.UseVisualStyleBackColor = true;
            this.SetCurrentInterface.Click += new EventHandler(this.SetCurrentInterface_Click);
            // 
            // UpdateScanner
            // 
            this.UpdateScanner.Location = new Point(3, 111);
            this.UpdateScanner.Name = "UpdateScanner";
            this.UpdateScanner.Size = new Size(180, 30);
            this.UpdateScanner.TabIndex = 2;
            this.UpdateScanner.Text = "Update Scanner";
            this.UpdateScanner.UseVisualStyleBackColor = true;
            this.UpdateScanner.Click += new EventHandler(this.Update_Click);
            // 
            // CommandConsoleButton
            // 
            this.CommandConsoleButton.Location = new Point(3, 147);
            this.CommandConsoleButton.Name = "CommandConsoleButton";
            this.CommandConsoleButton.Size = new Size(180, 30);
            this.CommandConsoleButton.TabIndex = 0;
            this.CommandConsoleButton.Text = "Launch Command Console";
            this.CommandConsoleButton.UseVisualStyleBackColor = true;
            this.CommandConsoleButton.Click += new EventHandler(this.CommandConsoleButton_Click);
            // 
            // ExtractScannerConfig
            // 
            this.ExtractScannerConfig.Location = new Point(3, 183);
            this.ExtractScannerConfig.Name = "ExtractScannerConfig";
            this.ExtractScannerConfig.Size = new Size(180, 30);
            this.ExtractScannerConfig.TabIndex = 4;
            this.ExtractScannerConfig.Text = "Create Config File";
            this.ExtractScannerConfig.UseVisualStyleBackColor = true;
            this.ExtractScannerConfig.Click += new EventHandler(this.ExtractScannerConfig_Click);
            // 
            // ExitButton
            // 
            this.ExitButton.Location = new Point(3, 219);
            this.ExitButton.Name = "ExitButton";
            this.ExitButton.Size = new Size(180, 30);
            this.ExitButton.TabIndex = 3;
            this.ExitButton.Text = "Exit Program";
            this.ExitButton.UseVisualStyleBackColor = true;
            this.ExitButton.Click += new EventHandler(this.ExitButton_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.ScannerInformation);
            this.groupBox2.Dock = DockStyle.Fill;
            this.groupBox2.Location = new Point(0, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(471, 245);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Scanner Information:";
            // 
            // ScannerInformation
            // 
            this.ScannerInformation.Dock = DockStyle.Fill;
            this.ScannerInformation.Font = new Font("Courier New", 8.25F);
            this.ScannerInformation.FormattingEnabled = true;
            this.ScannerInformation.ItemHeight = 14;
            this.ScannerInformation.Location = new Point(3, 16);
            this.ScannerInformation.Name = "ScannerInformation";
            this.ScannerInformation.Size = new Size(465, 226);
            this.ScannerInformation.TabIndex = 0;
            // 
            // ScannerImage
            // 
            this.ScannerImage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.ScannerImage.Image = Scanalyzer.Properties.Resources.ScanalyzerSplashTunnel;
            this.ScannerImage.Location = new Point(0, 0);
            this.ScannerImage.Name = "ScannerImage";
            this.ScannerImage.Size = new Size(264, 312);
            this.ScannerImage.TabIndex = 0;
            this.ScannerImage.TabStop = false;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.splitContainer1.FixedPanel = FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Margin = new Padding(5);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
            this.splitContainer1.Panel2.Controls.Add(this.ScannerImage);
            this.splitContainer1.Size = new Size(475, 312);
            this.splitContainer1.SplitterDistance = 202;
            this.splitContainer1.TabIndex = 4;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = DockStyle.Fill;
            this.splitContainer2.FixedPanel = FixedPanel.Panel1;
            this.splitContainer2.Location = new Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = Orientation.Horizontal;
            this.splitContainer2.Panel1.Controls.Add(this.splitContainer1);
            this.splitContainer2.Panel2.Controls.Add(this.groupBox2);
            this.splitContainer2.Size = new Size(471, 561);
            this.splitContainer2.SplitterDistance = 312;
            this.splitContainer2.TabIndex = 5;
            // 
            // QuickManager
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(471, 561);
            this.ControlBox = false;
            this.Controls.Add(this.splitContainer2);
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QuickManager";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "QuickManager";
            this.Load += new EventHandler(this.QuickManager_Load);
            this.groupBox1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            ((ISupportInitialize)(this.ScannerImage)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
