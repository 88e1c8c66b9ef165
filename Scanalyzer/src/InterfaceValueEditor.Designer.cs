namespace Scanalyzer
{
    partial class InterfaceValueEditor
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

        private void InitializeComponent()
        {
            this.LoadDefault = new System.Windows.Forms.Button();
            this.TagEditText = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.EnumRangeBox = new System.Windows.Forms.ComboBox();
            this.ApplyToAll = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // LoadDefault
            // 
            this.LoadDefault.AutoSize = true;
            this.LoadDefault.Location = new System.Drawing.Point(312, 3);
            this.LoadDefault.Name = "LoadDefault";
            this.LoadDefault.Size = new System.Drawing.Size(88, 21);
            this.LoadDefault.TabIndex = 2;
            this.LoadDefault.Text = "Default";
            this.LoadDefault.UseVisualStyleBackColor = true;
            this.LoadDefault.Click += new System.EventHandler(this.LoadDefault_Click);
            // 
            // TagEditText
            // 
            this.TagEditText.Location = new System.Drawing.Point(6, 19);
            this.TagEditText.Name = "TagEditText";
            this.TagEditText.Size = new System.Drawing.Size(287, 22);
            this.TagEditText.TabIndex = 0;
            this.TagEditText.TextChanged += new System.EventHandler(this.TagEditText_TextChanged);
            this.TagEditText.Validating += new System.ComponentModel.CancelEventHandler(this.TagEditText_Validating);
            this.TagEditText.Validated += new System.EventHandler(this.TagEditText_Validated);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.EnumRangeBox);
            this.groupBox1.Controls.Add(this.TagEditText);
            this.groupBox1.Location = new System.Drawing.Point(3, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(303, 50);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            // 
            // EnumRangeBox
            // 
            this.EnumRangeBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.EnumRangeBox.FormattingEnabled = true;
            this.EnumRangeBox.Location = new System.Drawing.Point(6, 18);
            this.EnumRangeBox.Name = "EnumRangeBox";
            this.EnumRangeBox.Size = new System.Drawing.Size(287, 24);
            this.EnumRangeBox.TabIndex = 1;
            this.EnumRangeBox.SelectedIndexChanged += new System.EventHandler(this.EnumRangeBox_SelectedIndexChanged);
            // 
            // ApplyToAll
            // 
            this.ApplyToAll.AutoSize = true;
            this.ApplyToAll.Location = new System.Drawing.Point(312, 30);
            this.ApplyToAll.Name = "ApplyToAll";
            this.ApplyToAll.Size = new System.Drawing.Size(88, 20);
            this.ApplyToAll.TabIndex = 6;
            this.ApplyToAll.Text = "Apply To All";
            this.ApplyToAll.UseVisualStyleBackColor = true;
            this.ApplyToAll.Click += new System.EventHandler(this.ApplyToAll_Click);
            // 
            // InterfaceValueEditor
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.Controls.Add(this.ApplyToAll);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.LoadDefault);
            this.DoubleBuffered = true;
            this.Name = "InterfaceValueEditor";
            this.Size = new System.Drawing.Size(405, 53);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button LoadDefault;
        private System.Windows.Forms.TextBox TagEditText;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button ApplyToAll;
        private System.Windows.Forms.ComboBox EnumRangeBox;
    }
}
