namespace Scanalyzer
{
    partial class MasterMDI
    {
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ToolStripMenuItem fileMenu;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem manageConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem debugLoggingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem securityToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem commandConsoleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem connectToScannerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem changeInterfaceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem updateScannerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem configurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setComPortToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem contentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sendErrorReportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem recoverBootloaderScannerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem manageFeatureKeyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem uLEScriptEditorToolStripMenuItem;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MasterMDI));
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.connectToScannerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.recoverBootloaderScannerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.manageConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.manageFeatureKeyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changeInterfaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.commandConsoleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updateScannerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.debugLoggingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.securityToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setComPortToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.configurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendErrorReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.uLEScriptEditorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenu,
            this.securityToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(1016, 24);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "MenuStrip";
            // 
            // fileMenu
            // 
            this.fileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.connectToScannerToolStripMenuItem,
            this.recoverBootloaderScannerToolStripMenuItem,
            this.manageConfigurationToolStripMenuItem,
            this.manageFeatureKeyToolStripMenuItem,
            this.changeInterfaceToolStripMenuItem,
            this.commandConsoleToolStripMenuItem,
            this.updateScannerToolStripMenuItem,
            this.debugLoggingToolStripMenuItem,
            this.uLEScriptEditorToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.fileMenu.ImageTransparentColor = System.Drawing.SystemColors.ActiveBorder;
            this.fileMenu.Name = "fileMenu";
            this.fileMenu.Size = new System.Drawing.Size(37, 20);
            this.fileMenu.Text = "&File";
            // 
            // connectToScannerToolStripMenuItem
            // 
            this.connectToScannerToolStripMenuItem.Name = "connectToScannerToolStripMenuItem";
            this.connectToScannerToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
            this.connectToScannerToolStripMenuItem.Text = "Connect To &Scanner";
            this.connectToScannerToolStripMenuItem.Click += new System.EventHandler(this.connectToScannerToolStripMenuItem_Click);
            // 
            // recoverBootloaderScannerToolStripMenuItem
            // 
            this.recoverBootloaderScannerToolStripMenuItem.Name = "recoverBootloaderScannerToolStripMenuItem";
            this.recoverBootloaderScannerToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
            this.recoverBootloaderScannerToolStripMenuItem.Text = "Connect To &Bootloader Scanner";
            this.recoverBootloaderScannerToolStripMenuItem.Click += new System.EventHandler(this.recoverBootloaderScannerToolStripMenuItem_Click);
            // 
            // manageConfigurationToolStripMenuItem
            // 
            this.manageConfigurationToolStripMenuItem.Name = "manageConfigurationToolStripMenuItem";
            this.manageConfigurationToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
            this.manageConfigurationToolStripMenuItem.Text = "&Manage Configuration";
            this.manageConfigurationToolStripMenuItem.Visible = false;
            this.manageConfigurationToolStripMenuItem.Click += new System.EventHandler(this.manageConfigurationToolStripMenuItem_Click);
            // 
            // manageFeatureKeyToolStripMenuItem
            // 
            this.manageFeatureKeyToolStripMenuItem.Name = "manageFeatureKeyToolStripMenuItem";
            this.manageFeatureKeyToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
            this.manageFeatureKeyToolStripMenuItem.Text = "Manage Feature &Key";
            this.manageFeatureKeyToolStripMenuItem.Visible = false;
            this.manageFeatureKeyToolStripMenuItem.Click += new System.EventHandler(this.manageFeatureKeyToolStripMenuItem_Click);
            // 
            // changeInterfaceToolStripMenuItem
            // 
            this.changeInterfaceToolStripMenuItem.Name = "changeInterfaceToolStripMenuItem";
            this.changeInterfaceToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
            this.changeInterfaceToolStripMenuItem.Text = "Change &Interface";
            this.changeInterfaceToolStripMenuItem.Visible = false;
            this.changeInterfaceToolStripMenuItem.Click += new System.EventHandler(this.changeInterfaceToolStripMenuItem_Click);
            // 
            // commandConsoleToolStripMenuItem
            // 
            this.commandConsoleToolStripMenuItem.Name = "commandConsoleToolStripMenuItem";
            this.commandConsoleToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
            this.commandConsoleToolStripMenuItem.Text = "&Command Console";
            this.commandConsoleToolStripMenuItem.Visible = false;
            this.commandConsoleToolStripMenuItem.Click += new System.EventHandler(this.commandConsoleToolStripMenuItem_Click);
            // 
            // updateScannerToolStripMenuItem
            // 
            this.updateScannerToolStripMenuItem.Name = "updateScannerToolStripMenuItem";
            this.updateScannerToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
            this.updateScannerToolStripMenuItem.Text = "&Update Scanner";
            this.updateScannerToolStripMenuItem.Visible = false;
            this.updateScannerToolStripMenuItem.Click += new System.EventHandler(this.updateScannerToolStripMenuItem_Click);
            // 
            // debugLoggingToolStripMenuItem
            // 
            this.debugLoggingToolStripMenuItem.Name = "debugLoggingToolStripMenuItem";
            this.debugLoggingToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
            this.debugLoggingToolStripMenuItem.Text = "&Debug Logging";
            this.debugLoggingToolStripMenuItem.Click += new System.EventHandler(this.debugLoggingToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.ExitToolsStripMenuItem_Click);
            // 
            // securityToolStripMenuItem
            // 
            this.securityToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.setComPortToolStripMenuItem,
            this.configurationToolStripMenuItem});
            this.securityToolStripMenuItem.Name = "securityToolStripMenuItem";
            this.securityToolStripMenuItem.Size = new System.Drawing.Size(129, 20);
            this.securityToolStripMenuItem.Text = "&Options and Settings";
            // 
            // setComPortToolStripMenuItem
            // 
            this.setComPortToolStripMenuItem.Name = "setComPortToolStripMenuItem";
            this.setComPortToolStripMenuItem.Size = new System.Drawing.Size(233, 22);
            this.setComPortToolStripMenuItem.Text = "&Set Com Port";
            this.setComPortToolStripMenuItem.Click += new System.EventHandler(this.setComPortToolStripMenuItem_Click);
            // 
            // configurationToolStripMenuItem
            // 
            this.configurationToolStripMenuItem.Name = "configurationToolStripMenuItem";
            this.configurationToolStripMenuItem.Size = new System.Drawing.Size(233, 22);
            this.configurationToolStripMenuItem.Text = "Scanalyzer Tool &Configuration";
            this.configurationToolStripMenuItem.Click += new System.EventHandler(this.configurationToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contentsToolStripMenuItem,
            this.sendErrorReportToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // contentsToolStripMenuItem
            // 
            this.contentsToolStripMenuItem.Name = "contentsToolStripMenuItem";
            this.contentsToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.contentsToolStripMenuItem.Text = "&Contents";
            this.contentsToolStripMenuItem.Click += new System.EventHandler(this.contentsToolStripMenuItem_Click);
            // 
            // sendErrorReportToolStripMenuItem
            // 
            this.sendErrorReportToolStripMenuItem.Name = "sendErrorReportToolStripMenuItem";
            this.sendErrorReportToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.sendErrorReportToolStripMenuItem.Text = "&Send Event Report";
            this.sendErrorReportToolStripMenuItem.Click += new System.EventHandler(this.sendErrorReportToolStripMenuItem_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 712);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(1016, 22);
            this.statusStrip.TabIndex = 2;
            this.statusStrip.Text = "StatusStrip";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(39, 17);
            this.toolStripStatusLabel.Text = "Status";
            // 
            // uLEScriptEditorToolStripMenuItem
            // 
            this.uLEScriptEditorToolStripMenuItem.Name = "uLEScriptEditorToolStripMenuItem";
            this.uLEScriptEditorToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
            this.uLEScriptEditorToolStripMenuItem.Text = "U&LE Script Editor";
            this.uLEScriptEditorToolStripMenuItem.Click += new System.EventHandler(this.uLEScriptEditorToolStripMenuItem_Click);
            // 
            // MasterMDI
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1016, 734);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip;
            this.Name = "MasterMDI";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Scanalyzer: ";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MasterMDI_FormClosing);
            this.Load += new System.EventHandler(this.MasterMDI_Load);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
