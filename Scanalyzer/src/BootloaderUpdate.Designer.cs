namespace Scanalyzer
{
    partial class BootloaderUpdate
    {
        private System.ComponentModel.IContainer components = null;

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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.UpdateButton = new System.Windows.Forms.Button();
            this.CloseButton = new System.Windows.Forms.Button();
            this.ApplicationSelect = new System.Windows.Forms.Button();
            this.ConfigurationSelect = new System.Windows.Forms.Button();
            this.ApplicationText = new System.Windows.Forms.TextBox();
            this.ConfigurationText = new System.Windows.Forms.TextBox();
            this.SelectGroupBox = new System.Windows.Forms.GroupBox();
            this.BothButton = new System.Windows.Forms.RadioButton();
            this.ConfigurationRadio = new System.Windows.Forms.RadioButton();
            this.ApplicationRadio = new System.Windows.Forms.RadioButton();
            this.ScannerDetails = new System.Windows.Forms.DataGridView();
            this.StartAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BlockType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.ManufacturersID = new System.Windows.Forms.Label();
            this.DeviceID = new System.Windows.Forms.Label();
            this.LogicalBootBlock = new System.Windows.Forms.Label();
            this.NumberOfBlocks = new System.Windows.Forms.Label();
            this.BootLoaderVersion = new System.Windows.Forms.Label();
            this.Mode = new System.Windows.Forms.Label();
            this.Version = new System.Windows.Forms.Label();
            this.MaxBlockSize = new System.Windows.Forms.Label();
            this.FirmwareStatus = new System.Windows.Forms.ProgressBar();
            this.Back_Rev = new System.Windows.Forms.CheckBox();
            this.ConfigurationStatus = new System.Windows.Forms.ProgressBar();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.SelectGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ScannerDetails)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 108);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(112, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Application File Name:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 166);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(122, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Configuration File Name:";
            // 
            // UpdateButton
            // 
            this.UpdateButton.Location = new System.Drawing.Point(220, 30);
            this.UpdateButton.Name = "UpdateButton";
            this.UpdateButton.Size = new System.Drawing.Size(75, 23);
            this.UpdateButton.TabIndex = 2;
            this.UpdateButton.Text = "Update";
            this.UpdateButton.UseVisualStyleBackColor = true;
            this.UpdateButton.Click += new System.EventHandler(this.UpdateButton_Click);
            // 
            // CloseButton
            // 
            this.CloseButton.Location = new System.Drawing.Point(320, 30);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(75, 23);
            this.CloseButton.TabIndex = 4;
            this.CloseButton.Text = "Close";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // ApplicationSelect
            // 
            this.ApplicationSelect.Location = new System.Drawing.Point(320, 103);
            this.ApplicationSelect.Name = "ApplicationSelect";
            this.ApplicationSelect.Size = new System.Drawing.Size(75, 23);
            this.ApplicationSelect.TabIndex = 5;
            this.ApplicationSelect.Text = "Browse";
            this.ApplicationSelect.UseVisualStyleBackColor = true;
            this.ApplicationSelect.Click += new System.EventHandler(this.ApplicationSelect_Click);
            // 
            // ConfigurationSelect
            // 
            this.ConfigurationSelect.Location = new System.Drawing.Point(320, 156);
            this.ConfigurationSelect.Name = "ConfigurationSelect";
            this.ConfigurationSelect.Size = new System.Drawing.Size(75, 23);
            this.ConfigurationSelect.TabIndex = 6;
            this.ConfigurationSelect.Text = "Browse";
            this.ConfigurationSelect.UseVisualStyleBackColor = true;
            this.ConfigurationSelect.Click += new System.EventHandler(this.ConfigurationSelect_Click);
            // 
            // ApplicationText
            // 
            this.ApplicationText.Location = new System.Drawing.Point(12, 133);
            this.ApplicationText.Name = "ApplicationText";
            this.ApplicationText.Size = new System.Drawing.Size(383, 20);
            this.ApplicationText.TabIndex = 7;
            // 
            // ConfigurationText
            // 
            this.ConfigurationText.Location = new System.Drawing.Point(12, 182);
            this.ConfigurationText.Name = "ConfigurationText";
            this.ConfigurationText.Size = new System.Drawing.Size(383, 20);
            this.ConfigurationText.TabIndex = 8;
            // 
            // SelectGroupBox
            // 
            this.SelectGroupBox.Controls.Add(this.BothButton);
            this.SelectGroupBox.Controls.Add(this.ConfigurationRadio);
            this.SelectGroupBox.Controls.Add(this.ApplicationRadio);
            this.SelectGroupBox.Location = new System.Drawing.Point(12, 11);
            this.SelectGroupBox.Name = "SelectGroupBox";
            this.SelectGroupBox.Size = new System.Drawing.Size(196, 94);
            this.SelectGroupBox.TabIndex = 9;
            this.SelectGroupBox.TabStop = false;
            this.SelectGroupBox.Text = "Select";
            // 
            // BothButton
            // 
            this.BothButton.AutoSize = true;
            this.BothButton.Checked = true;
            this.BothButton.Location = new System.Drawing.Point(6, 70);
            this.BothButton.Name = "BothButton";
            this.BothButton.Size = new System.Drawing.Size(47, 17);
            this.BothButton.TabIndex = 2;
            this.BothButton.TabStop = true;
            this.BothButton.Text = "Both";
            this.BothButton.UseVisualStyleBackColor = true;
            this.BothButton.CheckedChanged += new System.EventHandler(this.BothRadio_CheckedChanged);
            // 
            // ConfigurationRadio
            // 
            this.ConfigurationRadio.AutoSize = true;
            this.ConfigurationRadio.Location = new System.Drawing.Point(6, 46);
            this.ConfigurationRadio.Name = "ConfigurationRadio";
            this.ConfigurationRadio.Size = new System.Drawing.Size(115, 17);
            this.ConfigurationRadio.TabIndex = 1;
            this.ConfigurationRadio.Text = "Flash Configuration";
            this.ConfigurationRadio.UseVisualStyleBackColor = true;
            this.ConfigurationRadio.CheckedChanged += new System.EventHandler(this.ConfigurationRadio_CheckedChanged);
            // 
            // ApplicationRadio
            // 
            this.ApplicationRadio.AutoSize = true;
            this.ApplicationRadio.Location = new System.Drawing.Point(6, 19);
            this.ApplicationRadio.Name = "ApplicationRadio";
            this.ApplicationRadio.Size = new System.Drawing.Size(105, 17);
            this.ApplicationRadio.TabIndex = 0;
            this.ApplicationRadio.Text = "Flash Application";
            this.ApplicationRadio.UseVisualStyleBackColor = true;
            this.ApplicationRadio.CheckedChanged += new System.EventHandler(this.ApplicationRadio_CheckedChanged);
            // 
            // ScannerDetails
            // 
            this.ScannerDetails.AllowUserToAddRows = false;
            this.ScannerDetails.AllowUserToDeleteRows = false;
            this.ScannerDetails.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.ScannerDetails.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.ScannerDetails.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.StartAddress,
            this.BlockType});
            this.ScannerDetails.Enabled = false;
            this.ScannerDetails.Location = new System.Drawing.Point(13, 443);
            this.ScannerDetails.Name = "ScannerDetails";
            this.ScannerDetails.ReadOnly = true;
            this.ScannerDetails.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.ScannerDetails.Size = new System.Drawing.Size(385, 307);
            this.ScannerDetails.TabIndex = 10;
            // 
            // StartAddress
            // 
            this.StartAddress.HeaderText = "Start Address";
            this.StartAddress.Name = "StartAddress";
            this.StartAddress.ReadOnly = true;
            // 
            // BlockType
            // 
            this.BlockType.HeaderText = "Block Type";
            this.BlockType.Name = "BlockType";
            this.BlockType.ReadOnly = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Enabled = false;
            this.label3.Location = new System.Drawing.Point(16, 331);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(91, 13);
            this.label3.TabIndex = 11;
            this.label3.Text = "Manufacturer's ID";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Enabled = false;
            this.label4.Location = new System.Drawing.Point(139, 331);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(55, 13);
            this.label4.TabIndex = 12;
            this.label4.Text = "Device ID";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Enabled = false;
            this.label5.Location = new System.Drawing.Point(200, 331);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(96, 13);
            this.label5.TabIndex = 13;
            this.label5.Text = "Logical Boot Block";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Enabled = false;
            this.label6.Location = new System.Drawing.Point(318, 331);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(61, 13);
            this.label6.TabIndex = 14;
            this.label6.Text = "# of Blocks";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Enabled = false;
            this.label7.Location = new System.Drawing.Point(16, 386);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(103, 13);
            this.label7.TabIndex = 15;
            this.label7.Text = "Boot Loader Version";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Enabled = false;
            this.label8.Location = new System.Drawing.Point(139, 386);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(34, 13);
            this.label8.TabIndex = 16;
            this.label8.Text = "Mode";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Enabled = false;
            this.label9.Location = new System.Drawing.Point(200, 386);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(42, 13);
            this.label9.TabIndex = 17;
            this.label9.Text = "Version";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Enabled = false;
            this.label10.Location = new System.Drawing.Point(316, 386);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(80, 13);
            this.label10.TabIndex = 18;
            this.label10.Text = "Max Block Size";
            // 
            // ManufacturersID
            // 
            this.ManufacturersID.AutoSize = true;
            this.ManufacturersID.Enabled = false;
            this.ManufacturersID.Location = new System.Drawing.Point(44, 354);
            this.ManufacturersID.Name = "ManufacturersID";
            this.ManufacturersID.Size = new System.Drawing.Size(0, 13);
            this.ManufacturersID.TabIndex = 19;
            // 
            // DeviceID
            // 
            this.DeviceID.AutoSize = true;
            this.DeviceID.Enabled = false;
            this.DeviceID.Location = new System.Drawing.Point(139, 354);
            this.DeviceID.Name = "DeviceID";
            this.DeviceID.Size = new System.Drawing.Size(0, 13);
            this.DeviceID.TabIndex = 20;
            // 
            // LogicalBootBlock
            // 
            this.LogicalBootBlock.AutoSize = true;
            this.LogicalBootBlock.Enabled = false;
            this.LogicalBootBlock.Location = new System.Drawing.Point(201, 354);
            this.LogicalBootBlock.Name = "LogicalBootBlock";
            this.LogicalBootBlock.Size = new System.Drawing.Size(0, 13);
            this.LogicalBootBlock.TabIndex = 21;
            // 
            // NumberOfBlocks
            // 
            this.NumberOfBlocks.AutoSize = true;
            this.NumberOfBlocks.Enabled = false;
            this.NumberOfBlocks.Location = new System.Drawing.Point(318, 354);
            this.NumberOfBlocks.Name = "NumberOfBlocks";
            this.NumberOfBlocks.Size = new System.Drawing.Size(0, 13);
            this.NumberOfBlocks.TabIndex = 22;
            // 
            // BootLoaderVersion
            // 
            this.BootLoaderVersion.AutoSize = true;
            this.BootLoaderVersion.Enabled = false;
            this.BootLoaderVersion.Location = new System.Drawing.Point(44, 413);
            this.BootLoaderVersion.Name = "BootLoaderVersion";
            this.BootLoaderVersion.Size = new System.Drawing.Size(0, 13);
            this.BootLoaderVersion.TabIndex = 23;
            // 
            // Mode
            // 
            this.Mode.AutoSize = true;
            this.Mode.Enabled = false;
            this.Mode.Location = new System.Drawing.Point(139, 413);
            this.Mode.Name = "Mode";
            this.Mode.Size = new System.Drawing.Size(0, 13);
            this.Mode.TabIndex = 24;
            // 
            // Version
            // 
            this.Version.AutoSize = true;
            this.Version.Enabled = false;
            this.Version.Location = new System.Drawing.Point(201, 413);
            this.Version.Name = "Version";
            this.Version.Size = new System.Drawing.Size(0, 13);
            this.Version.TabIndex = 25;
            // 
            // MaxBlockSize
            // 
            this.MaxBlockSize.AutoSize = true;
            this.MaxBlockSize.Enabled = false;
            this.MaxBlockSize.Location = new System.Drawing.Point(318, 413);
            this.MaxBlockSize.Name = "MaxBlockSize";
            this.MaxBlockSize.Size = new System.Drawing.Size(0, 13);
            this.MaxBlockSize.TabIndex = 26;
            // 
            // FirmwareStatus
            // 
            this.FirmwareStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FirmwareStatus.Location = new System.Drawing.Point(3, 16);
            this.FirmwareStatus.Name = "FirmwareStatus";
            this.FirmwareStatus.Size = new System.Drawing.Size(377, 30);
            this.FirmwareStatus.Step = 1;
            this.FirmwareStatus.TabIndex = 27;
            this.FirmwareStatus.Visible = false;
            // 
            // Back_Rev
            // 
            this.Back_Rev.AutoSize = true;
            this.Back_Rev.Enabled = false;
            this.Back_Rev.Location = new System.Drawing.Point(242, 70);
            this.Back_Rev.Name = "Back_Rev";
            this.Back_Rev.Size = new System.Drawing.Size(119, 17);
            this.Back_Rev.TabIndex = 28;
            this.Back_Rev.Text = "Back Rev 4.7 ->4.6";
            this.Back_Rev.UseVisualStyleBackColor = true;
            this.Back_Rev.Visible = false;
            // 
            // ConfigurationStatus
            // 
            this.ConfigurationStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ConfigurationStatus.Location = new System.Drawing.Point(3, 16);
            this.ConfigurationStatus.Name = "ConfigurationStatus";
            this.ConfigurationStatus.Size = new System.Drawing.Size(377, 34);
            this.ConfigurationStatus.Step = 1;
            this.ConfigurationStatus.TabIndex = 29;
            this.ConfigurationStatus.Visible = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.FirmwareStatus);
            this.groupBox1.Location = new System.Drawing.Point(12, 208);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(383, 49);
            this.groupBox1.TabIndex = 30;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Firmware Update Progress";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.ConfigurationStatus);
            this.groupBox2.Location = new System.Drawing.Point(12, 263);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(383, 53);
            this.groupBox2.TabIndex = 31;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Configuration Update Progress";
            // 
            // BootloaderUpdate
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(413, 764);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.Back_Rev);
            this.Controls.Add(this.MaxBlockSize);
            this.Controls.Add(this.Version);
            this.Controls.Add(this.Mode);
            this.Controls.Add(this.BootLoaderVersion);
            this.Controls.Add(this.NumberOfBlocks);
            this.Controls.Add(this.LogicalBootBlock);
            this.Controls.Add(this.DeviceID);
            this.Controls.Add(this.ManufacturersID);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.ScannerDetails);
            this.Controls.Add(this.SelectGroupBox);
            this.Controls.Add(this.ConfigurationText);
            this.Controls.Add(this.ApplicationText);
            this.Controls.Add(this.ConfigurationSelect);
            this.Controls.Add(this.ApplicationSelect);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.UpdateButton);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BootloaderUpdate";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Update Firmware";
            this.Load += new System.EventHandler(this.UpdateFirmware_Load);
            this.SelectGroupBox.ResumeLayout(false);
            this.SelectGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ScannerDetails)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button UpdateButton;
        private System.Windows.Forms.Button CloseButton;
        private System.Windows.Forms.Button ApplicationSelect;
        private System.Windows.Forms.Button ConfigurationSelect;
        private System.Windows.Forms.TextBox ApplicationText;
        private System.Windows.Forms.TextBox ConfigurationText;
        private System.Windows.Forms.GroupBox SelectGroupBox;
        private System.Windows.Forms.RadioButton ConfigurationRadio;
        private System.Windows.Forms.RadioButton ApplicationRadio;
        private System.Windows.Forms.DataGridView ScannerDetails;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label ManufacturersID;
        private System.Windows.Forms.Label DeviceID;
        private System.Windows.Forms.Label LogicalBootBlock;
        private System.Windows.Forms.Label NumberOfBlocks;
        private System.Windows.Forms.Label BootLoaderVersion;
        private System.Windows.Forms.Label Mode;
        private System.Windows.Forms.Label Version;
        private System.Windows.Forms.Label MaxBlockSize;
        private System.Windows.Forms.DataGridViewTextBoxColumn StartAddress;
        private System.Windows.Forms.DataGridViewTextBoxColumn BlockType;
        private System.Windows.Forms.ProgressBar FirmwareStatus;
        private System.Windows.Forms.CheckBox Back_Rev;
        private System.Windows.Forms.ProgressBar ConfigurationStatus;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton BothButton;
    }
}
