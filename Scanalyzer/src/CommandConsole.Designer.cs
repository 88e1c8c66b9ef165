namespace Scanalyzer
{
    partial class CommandConsole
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
            this.CommandText = new System.Windows.Forms.TextBox();
            this.SendButton = new System.Windows.Forms.Button();
            this.StatsButton = new System.Windows.Forms.Button();
            this.EventLogButton = new System.Windows.Forms.Button();
            this.RawEventLogButton = new System.Windows.Forms.Button();
            this.EnhancedEventLogButton = new System.Windows.Forms.Button();
            this.EnhancedStatsLogButton = new System.Windows.Forms.Button();
            this.StatsList = new System.Windows.Forms.ListView();
            this.OutputText = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // ToolPanel
            // 
            this.ToolPanel.Controls.Add(this.CommandText);
            this.ToolPanel.Controls.Add(this.SendButton);
            this.ToolPanel.Controls.Add(this.StatsButton);
            this.ToolPanel.Controls.Add(this.EventLogButton);
            this.ToolPanel.Controls.Add(this.RawEventLogButton);
            this.ToolPanel.Controls.Add(this.EnhancedEventLogButton);
            this.ToolPanel.Controls.Add(this.EnhancedStatsLogButton);
            this.ToolPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ToolPanel.Name = "ToolPanel";
            this.ToolPanel.Size = new System.Drawing.Size(800, 60);
            // 
            // CommandText
            // 
            this.CommandText.Name = "CommandText";
            this.CommandText.Size = new System.Drawing.Size(200, 20);
            this.CommandText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.CommandText_KeyPress);
            // 
            // SendButton
            // 
            this.SendButton.Name = "SendButton";
            this.SendButton.Text = "Send";
            this.SendButton.Click += new System.EventHandler(this.SendButton_Click);
            // 
            // StatsButton
            // 
            this.StatsButton.AutoSize = true;
            this.StatsButton.Name = "StatsButton";
            this.StatsButton.Text = "Read Statistics";
            this.StatsButton.Click += new System.EventHandler(this.StatsButton_Click);
            // 
            // EventLogButton
            // 
            this.EventLogButton.AutoSize = true;
            this.EventLogButton.Name = "EventLogButton";
            this.EventLogButton.Text = "Event Log";
            this.EventLogButton.Click += new System.EventHandler(this.EventLogButton_Click);
            // 
            // RawEventLogButton
            // 
            this.RawEventLogButton.AutoSize = true;
            this.RawEventLogButton.Name = "RawEventLogButton";
            this.RawEventLogButton.Text = "Raw Event Log";
            this.RawEventLogButton.Click += new System.EventHandler(this.RawEventLogButton_Click);
            // 
            // EnhancedEventLogButton
            // 
            this.EnhancedEventLogButton.AutoSize = true;
            this.EnhancedEventLogButton.Name = "EnhancedEventLogButton";
            this.EnhancedEventLogButton.Text = "Enhanced Event Log";
            this.EnhancedEventLogButton.Click += new System.EventHandler(this.EnhancedEventLogButton_Click);
            // 
            // EnhancedStatsLogButton
            // 
            this.EnhancedStatsLogButton.AutoSize = true;
            this.EnhancedStatsLogButton.Name = "EnhancedStatsLogButton";
            this.EnhancedStatsLogButton.Text = "Enhanced Statistics Log";
            this.EnhancedStatsLogButton.Click += new System.EventHandler(this.EnhancedStatsLogButton_Click);
            // 
            // StatsList
            // 
            this.StatsList.Columns.Add("Statistic", 200);
            this.StatsList.Columns.Add("Byte", 50);
            this.StatsList.Columns.Add("Result", 250);
            this.StatsList.Dock = System.Windows.Forms.DockStyle.Left;
            this.StatsList.Name = "StatsList";
            this.StatsList.Size = new System.Drawing.Size(300, 400);
            this.StatsList.View = System.Windows.Forms.View.Details;
            // 
            // OutputText
            // 
            this.OutputText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.OutputText.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 8.25F);
            this.OutputText.Multiline = true;
            this.OutputText.Name = "OutputText";
            this.OutputText.ReadOnly = true;
            this.OutputText.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.OutputText.WordWrap = false;
            // 
            // CommandConsole
            // 
            this.ClientSize = new System.Drawing.Size(800, 460);
            this.Controls.Add(this.OutputText);
            this.Controls.Add(this.StatsList);
            this.Controls.Add(this.ToolPanel);
            this.Name = "CommandConsole";
            this.Text = "Command Console";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel ToolPanel;
        private System.Windows.Forms.TextBox CommandText;
        private System.Windows.Forms.Button SendButton;
        private System.Windows.Forms.Button StatsButton;
        private System.Windows.Forms.Button EventLogButton;
        private System.Windows.Forms.Button RawEventLogButton;
        private System.Windows.Forms.Button EnhancedEventLogButton;
        private System.Windows.Forms.Button EnhancedStatsLogButton;
        private System.Windows.Forms.ListView StatsList;
        private System.Windows.Forms.TextBox OutputText;
    }
}
