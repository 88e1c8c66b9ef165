namespace Scanalyzer
{
    partial class ChangeCurrentInterface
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangeCurrentInterface));
            this.SetInterface = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.InterfaceName = new System.Windows.Forms.Label();
            this.InterfaceList = new System.Windows.Forms.ListBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // SetInterface
            // 
            this.SetInterface.Enabled = false;
            this.SetInterface.Location = new System.Drawing.Point(12, 389);
            this.SetInterface.Name = "SetInterface";
            this.SetInterface.Size = new System.Drawing.Size(148, 23);
            this.SetInterface.TabIndex = 0;
            this.SetInterface.Text = "Set Scanner Interface";
            this.SetInterface.UseVisualStyleBackColor = true;
            this.SetInterface.Click += new System.EventHandler(this.SetInterface_Click);
            // 
            // Cancel
            // 
            this.Cancel.Location = new System.Drawing.Point(194, 389);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(173, 23);
            this.Cancel.TabIndex = 1;
            this.Cancel.Text = "Cancel";
            this.Cancel.UseVisualStyleBackColor = true;
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 29);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Interface Name:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.InterfaceName);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(356, 65);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Current Interface:";
            // 
            // InterfaceName
            // 
            this.InterfaceName.AutoSize = true;
            this.InterfaceName.Location = new System.Drawing.Point(179, 29);
            this.InterfaceName.Name = "InterfaceName";
            this.InterfaceName.Size = new System.Drawing.Size(0, 13);
            this.InterfaceName.TabIndex = 3;
            // 
            // InterfaceList
            // 
            this.InterfaceList.FormattingEnabled = true;
            this.InterfaceList.Location = new System.Drawing.Point(6, 19);
            this.InterfaceList.Name = "InterfaceList";
            this.InterfaceList.Size = new System.Drawing.Size(343, 277);
            this.InterfaceList.TabIndex = 4;
            this.InterfaceList.SelectedIndexChanged += new System.EventHandler(this.InterfaceList_SelectedIndexChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.InterfaceList);
            this.groupBox2.Location = new System.Drawing.Point(12, 83);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(355, 300);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Select An Interface:";
            // 
            // ChangeCurrentInterface
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(379, 424);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.SetInterface);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangeCurrentInterface";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select Current Scanner Interface";
            this.Load += new System.EventHandler(this.ChangeCurrentInterface_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button SetInterface;
        private System.Windows.Forms.Button Cancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label InterfaceName;
        private System.Windows.Forms.ListBox InterfaceList;
        private System.Windows.Forms.GroupBox groupBox2;
    }
}
