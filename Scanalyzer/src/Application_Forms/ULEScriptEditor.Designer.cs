namespace Scanalyzer.Application_Forms
{
    partial class ULEScriptEditor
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
            this.ToolPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.OpenButton = new System.Windows.Forms.Button();
            this.SaveButton = new System.Windows.Forms.Button();
            this.VersionBox = new System.Windows.Forms.ComboBox();
            this.SizeLabel = new System.Windows.Forms.Label();
            this.ScriptText = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // ToolPanel
            // 
            this.ToolPanel.Controls.Add(this.OpenButton);
            this.ToolPanel.Controls.Add(this.SaveButton);
            this.ToolPanel.Controls.Add(this.VersionBox);
            this.ToolPanel.Controls.Add(this.SizeLabel);
            this.ToolPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ToolPanel.Name = "ToolPanel";
            this.ToolPanel.Size = new System.Drawing.Size(600, 30);
            // 
            // OpenButton
            // 
            this.OpenButton.Name = "OpenButton";
            this.OpenButton.Text = "Open...";
            this.OpenButton.Click += new System.EventHandler(this.OpenButton_Click);
            // 
            // SaveButton
            // 
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Text = "Save...";
            this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // VersionBox
            // 
            this.VersionBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.VersionBox.Name = "VersionBox";
            this.VersionBox.Size = new System.Drawing.Size(120, 21);
            // 
            // SizeLabel
            // 
            this.SizeLabel.AutoSize = true;
            this.SizeLabel.Name = "SizeLabel";
            this.SizeLabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.SizeLabel.Text = "0 bytes";
            // 
            // ScriptText
            // 
            this.ScriptText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ScriptText.Multiline = true;
            this.ScriptText.Name = "ScriptText";
            this.ScriptText.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.ScriptText.WordWrap = false;
            // 
            // ULEScriptEditor
            // 
            this.ClientSize = new System.Drawing.Size(600, 420);
            this.Controls.Add(this.ScriptText);
            this.Controls.Add(this.ToolPanel);
            this.Name = "ULEScriptEditor";
            this.Text = "ULE Script Editor";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel ToolPanel;
        private System.Windows.Forms.Button OpenButton;
        private System.Windows.Forms.Button SaveButton;
        private System.Windows.Forms.ComboBox VersionBox;
        private System.Windows.Forms.Label SizeLabel;
        private System.Windows.Forms.TextBox ScriptText;
    }
}
