namespace Scanalyzer
{
    partial class ComPortDialog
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
            this.PortBox = new System.Windows.Forms.ComboBox();
            this.BaudBox = new System.Windows.Forms.ComboBox();
            this.DataBitsBox = new System.Windows.Forms.ComboBox();
            this.ParityBox = new System.Windows.Forms.ComboBox();
            this.StopBitsBox = new System.Windows.Forms.ComboBox();
            this.OkButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // PortBox
            // 
            this.PortBox.Location = new System.Drawing.Point(12, 12);
            this.PortBox.Name = "PortBox";
            this.PortBox.Size = new System.Drawing.Size(200, 21);
            // 
            // BaudBox
            // 
            this.BaudBox.Location = new System.Drawing.Point(12, 40);
            this.BaudBox.Name = "BaudBox";
            this.BaudBox.Size = new System.Drawing.Size(95, 21);
            // 
            // DataBitsBox
            // 
            this.DataBitsBox.Items.AddRange(new object[] { "7", "8" });
            this.DataBitsBox.Location = new System.Drawing.Point(117, 40);
            this.DataBitsBox.Name = "DataBitsBox";
            this.DataBitsBox.Size = new System.Drawing.Size(95, 21);
            // 
            // ParityBox
            // 
            this.ParityBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ParityBox.Items.AddRange(new object[] { "No Parity", "Odd Parity", "Even Parity" });
            this.ParityBox.Location = new System.Drawing.Point(12, 68);
            this.ParityBox.Name = "ParityBox";
            this.ParityBox.Size = new System.Drawing.Size(95, 21);
            // 
            // StopBitsBox
            // 
            this.StopBitsBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.StopBitsBox.Items.AddRange(new object[] { "1 Stop Bit", "1.5 Stop Bits", "2 Stop Bits" });
            this.StopBitsBox.Location = new System.Drawing.Point(117, 68);
            this.StopBitsBox.Name = "StopBitsBox";
            this.StopBitsBox.Size = new System.Drawing.Size(95, 21);
            // 
            // OkButton
            // 
            this.OkButton.Location = new System.Drawing.Point(137, 98);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(75, 23);
            this.OkButton.Text = "OK";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // ComPortDialog
            // 
            this.ClientSize = new System.Drawing.Size(224, 132);
            this.Controls.Add(this.PortBox);
            this.Controls.Add(this.BaudBox);
            this.Controls.Add(this.DataBitsBox);
            this.Controls.Add(this.ParityBox);
            this.Controls.Add(this.StopBitsBox);
            this.Controls.Add(this.OkButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ComPortDialog";
            this.Text = "Set Com Port";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ComboBox PortBox;
        private System.Windows.Forms.ComboBox BaudBox;
        private System.Windows.Forms.ComboBox DataBitsBox;
        private System.Windows.Forms.ComboBox ParityBox;
        private System.Windows.Forms.ComboBox StopBitsBox;
        private System.Windows.Forms.Button OkButton;
    }
}
