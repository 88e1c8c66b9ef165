namespace Scanalyzer
{
    partial class NamePrompt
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
            this._PromptText = new System.Windows.Forms.Label();
            this.ConfigNameText = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // OkButton
            // 
            this.OkButton.Location = new System.Drawing.Point(138, 75);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(75, 23);
            this.OkButton.TabIndex = 0;
            this.OkButton.Text = "OK";
            this.OkButton.UseVisualStyleBackColor = true;
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // _PromptText
            // 
            this._PromptText.AutoSize = true;
            this._PromptText.Location = new System.Drawing.Point(13, 34);
            this._PromptText.Name = "_PromptText";
            this._PromptText.Size = new System.Drawing.Size(0, 13);
            this._PromptText.TabIndex = 1;
            // 
            // ConfigNameText
            // 
            this.ConfigNameText.Location = new System.Drawing.Point(210, 31);
            this.ConfigNameText.Name = "ConfigNameText";
            this.ConfigNameText.Size = new System.Drawing.Size(157, 20);
            this.ConfigNameText.TabIndex = 0;
            this.ConfigNameText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ConfigNameText_KeyPress);
            this.ConfigNameText.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ConfigNameText_KeyUp);
            // 
            // NamePrompt
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(379, 110);
            this.ControlBox = false;
            this.Controls.Add(this.ConfigNameText);
            this.Controls.Add(this._PromptText);
            this.Controls.Add(this.OkButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NamePrompt";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.NamePrompt_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button OkButton;
        private System.Windows.Forms.Label _PromptText;
        private System.Windows.Forms.TextBox ConfigNameText;
    }
}
