namespace Scanalyzer
{
    partial class UpdateMosaic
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
            this.FileText = new System.Windows.Forms.TextBox();
            this.FileSelect = new System.Windows.Forms.Button();
            this.RecordStatus = new System.Windows.Forms.ProgressBar();
            this.UpdateButton = new System.Windows.Forms.Button();
            this.CloseButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // FileText
            // 
            this.FileText.Location = new System.Drawing.Point(12, 14);
            this.FileText.Name = "FileText";
            this.FileText.Size = new System.Drawing.Size(300, 20);
            // 
            // FileSelect
            // 
            this.FileSelect.Location = new System.Drawing.Point(318, 12);
            this.FileSelect.Name = "FileSelect";
            this.FileSelect.Size = new System.Drawing.Size(75, 23);
            this.FileSelect.Text = "Browse...";
            this.FileSelect.Click += new System.EventHandler(this.FileSelect_Click);
            // 
            // RecordStatus
            // 
            this.RecordStatus.Location = new System.Drawing.Point(12, 44);
            this.RecordStatus.Name = "RecordStatus";
            this.RecordStatus.Size = new System.Drawing.Size(381, 20);
            // 
            // UpdateButton
            // 
            this.UpdateButton.Location = new System.Drawing.Point(237, 74);
            this.UpdateButton.Name = "UpdateButton";
            this.UpdateButton.Size = new System.Drawing.Size(75, 23);
            this.UpdateButton.Text = "Update";
            this.UpdateButton.Click += new System.EventHandler(this.UpdateButton_Click);
            // 
            // CloseButton
            // 
            this.CloseButton.Location = new System.Drawing.Point(318, 74);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(75, 23);
            this.CloseButton.Text = "Close";
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // UpdateMosaic
            // 
            this.ClientSize = new System.Drawing.Size(405, 108);
            this.Controls.Add(this.FileText);
            this.Controls.Add(this.FileSelect);
            this.Controls.Add(this.RecordStatus);
            this.Controls.Add(this.UpdateButton);
            this.Controls.Add(this.CloseButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "UpdateMosaic";
            this.Text = "Update Scanner Firmware (S37)";
            this.Load += new System.EventHandler(this.UpdateMosaic_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox FileText;
        private System.Windows.Forms.Button FileSelect;
        private System.Windows.Forms.ProgressBar RecordStatus;
        private System.Windows.Forms.Button UpdateButton;
        private System.Windows.Forms.Button CloseButton;
    }
}
