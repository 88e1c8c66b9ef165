namespace Scanalyzer
{
    partial class LoggingConsole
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
            this.SourceList = new System.Windows.Forms.ListBox();
            this.LogText = new System.Windows.Forms.TextBox();
            this.ClearButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // SourceList
            // 
            this.SourceList.Dock = System.Windows.Forms.DockStyle.Left;
            this.SourceList.Name = "SourceList";
            this.SourceList.Size = new System.Drawing.Size(200, 400);
            this.SourceList.SelectedIndexChanged += new System.EventHandler(this.SourceList_SelectedIndexChanged);
            // 
            // LogText
            // 
            this.LogText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LogText.Multiline = true;
            this.LogText.Name = "LogText";
            this.LogText.ReadOnly = true;
            this.LogText.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.LogText.WordWrap = false;
            // 
            // ClearButton
            // 
            this.ClearButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ClearButton.Name = "ClearButton";
            this.ClearButton.Text = "Clear";
            this.ClearButton.Click += new System.EventHandler(this.ClearButton_Click);
            // 
            // LoggingConsole
            // 
            this.ClientSize = new System.Drawing.Size(700, 420);
            this.Controls.Add(this.LogText);
            this.Controls.Add(this.SourceList);
            this.Controls.Add(this.ClearButton);
            this.Name = "LoggingConsole";
            this.Text = "Debug Logging";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.LoggingConsole_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ListBox SourceList;
        private System.Windows.Forms.TextBox LogText;
        private System.Windows.Forms.Button ClearButton;
    }
}
