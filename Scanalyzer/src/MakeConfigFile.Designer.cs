namespace Scanalyzer
{
    partial class MakeConfigFile
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.OkButton = new System.Windows.Forms.Button();
            this.CancelButtonButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.CustomerName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.ConfigName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.MasterConfigTextLabel = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ScannerType = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.AddComments = new System.Windows.Forms.CheckBox();
            this.CommitBox = new System.Windows.Forms.GroupBox();
            this.CommitToUser = new System.Windows.Forms.RadioButton();
            this.CommitToUserAndFactory = new System.Windows.Forms.RadioButton();
            this.CommitToFactory = new System.Windows.Forms.RadioButton();
            this.label4 = new System.Windows.Forms.Label();
            this.ActiveInterface = new System.Windows.Forms.ComboBox();
            this.ExportAllTags = new System.Windows.Forms.CheckBox();
            this.ActiveInterfaceOnly = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.CommitBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // OkButton
            // 
            this.OkButton.Enabled = false;
            this.OkButton.Location = new System.Drawing.Point(77, 412);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(75, 23);
            this.OkButton.TabIndex = 0;
            this.OkButton.Text = "OK";
            this.OkButton.UseVisualStyleBackColor = true;
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // CancelButtonButton
            // 
            this.CancelButtonButton.Location = new System.Drawing.Point(237, 412);
            this.CancelButtonButton.Name = "CancelButtonButton";
            this.CancelButtonButton.Size = new System.Drawing.Size(75, 23);
            this.CancelButtonButton.TabIndex = 1;
            this.CancelButtonButton.Text = "Cancel";
            this.CancelButtonButton.UseVisualStyleBackColor = true;
            this.CancelButtonButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(85, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Customer Name:";
            // 
            // CustomerName
            // 
            this.CustomerName.Location = new System.Drawing.Point(116, 22);
            this.CustomerName.MaxLength = 100;
            this.CustomerName.Name = "CustomerName";
            this.CustomerName.Size = new System.Drawing.Size(184, 20);
            this.CustomerName.TabIndex = 6;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 52);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(71, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Config Name:";
            // 
            // ConfigName
            // 
            this.ConfigName.Location = new System.Drawing.Point(116, 49);
            this.ConfigName.MaxLength = 10;
            this.ConfigName.Name = "ConfigName";
            this.ConfigName.Size = new System.Drawing.Size(184, 20);
            this.ConfigName.TabIndex = 8;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 83);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(106, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "Master Config Name:";
            // 
            // MasterConfigTextLabel
            // 
            this.MasterConfigTextLabel.AutoSize = true;
            this.MasterConfigTextLabel.Location = new System.Drawing.Point(119, 83);
            this.MasterConfigTextLabel.Name = "MasterConfigTextLabel";
            this.MasterConfigTextLabel.Size = new System.Drawing.Size(0, 13);
            this.MasterConfigTextLabel.TabIndex = 10;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ScannerType);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.MasterConfigTextLabel);
            this.groupBox1.Location = new System.Drawing.Point(15, 13);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(396, 113);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Scanner Details:";
            // 
            // ScannerType
            // 
            this.ScannerType.AutoSize = true;
            this.ScannerType.Location = new System.Drawing.Point(116, 19);
            this.ScannerType.Name = "ScannerType";
            this.ScannerType.Size = new System.Drawing.Size(0, 13);
            this.ScannerType.TabIndex = 12;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(9, 20);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(50, 13);
            this.label5.TabIndex = 11;
            this.label5.Text = "Scanner:";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.AddComments);
            this.groupBox2.Controls.Add(this.CommitBox);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.ActiveInterface);
            this.groupBox2.Controls.Add(this.ExportAllTags);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.CustomerName);
            this.groupBox2.Controls.Add(this.ConfigName);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Location = new System.Drawing.Point(15, 132);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(396, 274);
            this.groupBox2.TabIndex = 12;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Configuration Details:";
            // 
            // AddComments
            // 
            this.AddComments.AutoSize = true;
            this.AddComments.Location = new System.Drawing.Point(6, 153);
            this.AddComments.Name = "AddComments";
            this.AddComments.Size = new System.Drawing.Size(97, 17);
            this.AddComments.TabIndex = 19;
            this.AddComments.Text = "Add Comments";
            this.AddComments.UseVisualStyleBackColor = true;
            // 
            // CommitBox
            // 
            this.CommitBox.Controls.Add(this.CommitToUser);
            this.CommitBox.Controls.Add(this.CommitToUserAndFactory);
            this.CommitBox.Controls.Add(this.CommitToFactory);
            this.CommitBox.Location = new System.Drawing.Point(6, 176);
            this.CommitBox.Name = "CommitBox";
            this.CommitBox.Size = new System.Drawing.Size(384, 92);
            this.CommitBox.TabIndex = 17;
            this.CommitBox.TabStop = false;
            this.CommitBox.Text = "Commit Options";
            this.CommitBox.Visible = false;
            // 
            // CommitToUser
            // 
            this.CommitToUser.AutoSize = true;
            this.CommitToUser.Checked = true;
            this.CommitToUser.Location = new System.Drawing.Point(6, 19);
            this.CommitToUser.Name = "CommitToUser";
            this.CommitToUser.Size = new System.Drawing.Size(96, 17);
            this.CommitToUser.TabIndex = 14;
            this.CommitToUser.TabStop = true;
            this.CommitToUser.Text = "Commit to User";
            this.CommitToUser.UseVisualStyleBackColor = true;
            this.CommitToUser.Visible = false;
            this.CommitToUser.CheckedChanged += new System.EventHandler(this.CommitToUser_CheckedChanged);
            // 
            // CommitToUserAndFactory
            // 
            this.CommitToUserAndFactory.AutoSize = true;
            this.CommitToUserAndFactory.Location = new System.Drawing.Point(6, 67);
            this.CommitToUserAndFactory.Name = "CommitToUserAndFactory";
            this.CommitToUserAndFactory.Size = new System.Drawing.Size(155, 17);
            this.CommitToUserAndFactory.TabIndex = 16;
            this.CommitToUserAndFactory.Text = "Commit to User and Factory";
            this.CommitToUserAndFactory.UseVisualStyleBackColor = true;
            this.CommitToUserAndFactory.Visible = false;
            this.CommitToUserAndFactory.CheckedChanged += new System.EventHandler(this.CommitToUserAndFactory_CheckedChanged);
            // 
            // CommitToFactory
            // 
            this.CommitToFactory.AutoSize = true;
            this.CommitToFactory.Location = new System.Drawing.Point(6, 43);
            this.CommitToFactory.Name = "CommitToFactory";
            this.CommitToFactory.Size = new System.Drawing.Size(109, 17);
            this.CommitToFactory.TabIndex = 15;
            this.CommitToFactory.Text = "Commit to Factory";
            this.CommitToFactory.UseVisualStyleBackColor = true;
            this.CommitToFactory.Visible = false;
            this.CommitToFactory.CheckedChanged += new System.EventHandler(this.CommitToFactory_CheckedChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 79);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(85, 13);
            this.label4.TabIndex = 13;
            this.label4.Text = "Active Interface:";
            // 
            // ActiveInterface
            // 
            this.ActiveInterface.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ActiveInterface.FormattingEnabled = true;
            this.ActiveInterface.Location = new System.Drawing.Point(116, 76);
            this.ActiveInterface.Name = "ActiveInterface";
            this.ActiveInterface.Size = new System.Drawing.Size(184, 21);
            this.ActiveInterface.TabIndex = 12;
            // 
            // ExportAllTags
            // 
            this.ExportAllTags.AutoSize = true;
            this.ExportAllTags.Location = new System.Drawing.Point(6, 130);
            this.ExportAllTags.Name = "ExportAllTags";
            this.ExportAllTags.Size = new System.Drawing.Size(204, 17);
            this.ExportAllTags.TabIndex = 9;
            this.ExportAllTags.Text = "Export All Tags? (Not Recommended)";
            this.ExportAllTags.UseVisualStyleBackColor = true;
            // 
            // ActiveInterfaceOnly
            // 
            this.ActiveInterfaceOnly.AutoSize = true;
            this.ActiveInterfaceOnly.Checked = true;
            this.ActiveInterfaceOnly.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ActiveInterfaceOnly.Enabled = false;
            this.ActiveInterfaceOnly.Location = new System.Drawing.Point(6, 107);
            this.ActiveInterfaceOnly.Name = "ActiveInterfaceOnly";
            this.ActiveInterfaceOnly.Size = new System.Drawing.Size(131, 17);
            this.ActiveInterfaceOnly.TabIndex = 10;
            this.ActiveInterfaceOnly.Text = "Active Interface Only?";
            this.ActiveInterfaceOnly.UseVisualStyleBackColor = true;
            this.ActiveInterfaceOnly.Visible = false;
            // 
            // MakeConfigFile
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(423, 444);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.CancelButtonButton);
            this.Controls.Add(this.OkButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MakeConfigFile";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Make A Config File ...";
            this.Load += new System.EventHandler(this.MakeConfigFile_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.CommitBox.ResumeLayout(false);
            this.CommitBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button OkButton;
        private System.Windows.Forms.Button CancelButtonButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox CustomerName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox ConfigName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label MasterConfigTextLabel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label ScannerType;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox ActiveInterface;
        private System.Windows.Forms.CheckBox ActiveInterfaceOnly;
        private System.Windows.Forms.CheckBox ExportAllTags;
        private System.Windows.Forms.GroupBox CommitBox;
        private System.Windows.Forms.RadioButton CommitToUser;
        private System.Windows.Forms.RadioButton CommitToUserAndFactory;
        private System.Windows.Forms.RadioButton CommitToFactory;
        private System.Windows.Forms.CheckBox AddComments;
    }
}
