namespace Scanalyzer
{
    partial class TagEditor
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
            this.DescriptionLabel = new System.Windows.Forms.Label();
            this.EditorPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.TagCancelButton = new System.Windows.Forms.Button();
            this.TagOkButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // DescriptionLabel
            // 
            this.DescriptionLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.DescriptionLabel.Name = "DescriptionLabel";
            this.DescriptionLabel.Size = new System.Drawing.Size(420, 30);
            // 
            // EditorPanel
            // 
            this.EditorPanel.AutoScroll = true;
            this.EditorPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EditorPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.EditorPanel.Name = "EditorPanel";
            this.EditorPanel.WrapContents = false;
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.Controls.Add(this.TagCancelButton);
            this.ButtonPanel.Controls.Add(this.TagOkButton);
            this.ButtonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(420, 32);
            // 
            // TagCancelButton
            // 
            this.TagCancelButton.CausesValidation = false;
            this.TagCancelButton.Name = "TagCancelButton";
            this.TagCancelButton.Text = "Cancel";
            this.TagCancelButton.Click += new System.EventHandler(this.TagCancelButton_Click);
            // 
            // TagOkButton
            // 
            this.TagOkButton.Name = "TagOkButton";
            this.TagOkButton.Text = "OK";
            this.TagOkButton.Click += new System.EventHandler(this.TagOkButton_Click);
            // 
            // TagEditor
            // 
            this.AcceptButton = this.TagOkButton;
            this.CancelButton = this.TagCancelButton;
            this.ClientSize = new System.Drawing.Size(420, 300);
            this.Controls.Add(this.EditorPanel);
            this.Controls.Add(this.ButtonPanel);
            this.Controls.Add(this.DescriptionLabel);
            this.Name = "TagEditor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label DescriptionLabel;
        private System.Windows.Forms.FlowLayoutPanel EditorPanel;
        private System.Windows.Forms.FlowLayoutPanel ButtonPanel;
        public System.Windows.Forms.Button TagCancelButton;
        private System.Windows.Forms.Button TagOkButton;
    }
}
