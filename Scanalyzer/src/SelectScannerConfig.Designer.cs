namespace Scanalyzer
{
    partial class SelectScannerConfig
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
            this.TypeBox = new System.Windows.Forms.ComboBox();
            this.VersionBox = new System.Windows.Forms.ComboBox();
            this.ScaleCheck = new System.Windows.Forms.CheckBox();
            this.OkButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // TypeBox
            // 
            this.TypeBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TypeBox.Location = new System.Drawing.Point(12, 12);
            this.TypeBox.Name = "TypeBox";
            this.TypeBox.Size = new System.Drawing.Size(150, 21);
            this.TypeBox.SelectedIndexChanged += new System.EventHandler(this.TypeBox_SelectedIndexChanged);
            // 
            // VersionBox
            // 
            this.VersionBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.VersionBox.Location = new System.Drawing.Point(170, 12);
            this.VersionBox.Name = "VersionBox";
            this.VersionBox.Size = new System.Drawing.Size(150, 21);
            // 
            // ScaleCheck
            // 
            this.ScaleCheck.Enabled = false;
            this.ScaleCheck.Location = new System.Drawing.Point(12, 45);
            this.ScaleCheck.Name = "ScaleCheck";
            this.ScaleCheck.Size = new System.Drawing.Size(150, 20);
            this.ScaleCheck.Text = "Scanner Has Scale";
            // 
            // OkButton
            // 
            this.OkButton.Enabled = false;
            this.OkButton.Location = new System.Drawing.Point(245, 45);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(75, 23);
            this.OkButton.Text = "OK";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // SelectScannerConfig
            // 
            this.ClientSize = new System.Drawing.Size(332, 80);
            this.Controls.Add(this.TypeBox);
            this.Controls.Add(this.VersionBox);
            this.Controls.Add(this.ScaleCheck);
            this.Controls.Add(this.OkButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "SelectScannerConfig";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Scanner Type and Version";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ComboBox TypeBox;
        private System.Windows.Forms.ComboBox VersionBox;
        private System.Windows.Forms.CheckBox ScaleCheck;
        private System.Windows.Forms.Button OkButton;
    }
}
