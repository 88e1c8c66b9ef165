namespace Scanalyzer
{
    partial class ConfigManager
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
            this.CategoryTree = new System.Windows.Forms.TreeView();
            this.TagGrid = new System.Windows.Forms.DataGridView();
            this.ToolPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.SearchBox = new System.Windows.Forms.TextBox();
            this.SearchButton = new System.Windows.Forms.Button();
            this.OpenButton = new System.Windows.Forms.Button();
            this.RenameButton = new System.Windows.Forms.Button();
            this.MakeFileButton = new System.Windows.Forms.Button();
            this.WriteButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.TagGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // CategoryTree
            // 
            this.CategoryTree.Dock = System.Windows.Forms.DockStyle.Left;
            this.CategoryTree.Name = "CategoryTree";
            this.CategoryTree.Size = new System.Drawing.Size(200, 400);
            this.CategoryTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.CategoryTree_AfterSelect);
            // 
            // TagGrid
            // 
            this.TagGrid.AllowUserToAddRows = false;
            this.TagGrid.AllowUserToDeleteRows = false;
            this.TagGrid.Columns.Add("Tag", "Tag");
            this.TagGrid.Columns.Add("Name", "Name");
            this.TagGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TagGrid.Name = "TagGrid";
            this.TagGrid.ReadOnly = true;
            this.TagGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.TagGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.TagGrid_CellDoubleClick);
            // 
            // ToolPanel
            // 
            this.ToolPanel.Controls.Add(this.SearchBox);
            this.ToolPanel.Controls.Add(this.SearchButton);
            this.ToolPanel.Controls.Add(this.OpenButton);
            this.ToolPanel.Controls.Add(this.RenameButton);
            this.ToolPanel.Controls.Add(this.MakeFileButton);
            this.ToolPanel.Controls.Add(this.WriteButton);
            this.ToolPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ToolPanel.Name = "ToolPanel";
            this.ToolPanel.Size = new System.Drawing.Size(800, 30);
            // 
            // SearchBox
            // 
            this.SearchBox.Name = "SearchBox";
            this.SearchBox.Size = new System.Drawing.Size(150, 20);
            // 
            // SearchButton
            // 
            this.SearchButton.Name = "SearchButton";
            this.SearchButton.Text = "Search";
            this.SearchButton.Click += new System.EventHandler(this.SearchButton_Click);
            // 
            // OpenButton
            // 
            this.OpenButton.AutoSize = true;
            this.OpenButton.Name = "OpenButton";
            this.OpenButton.Text = "Open .tex";
            this.OpenButton.Click += new System.EventHandler(this.OpenButton_Click);
            // 
            // RenameButton
            // 
            this.RenameButton.Name = "RenameButton";
            this.RenameButton.Text = "Rename";
            this.RenameButton.Click += new System.EventHandler(this.RenameButton_Click);
            // 
            // MakeFileButton
            // 
            this.MakeFileButton.AutoSize = true;
            this.MakeFileButton.Name = "MakeFileButton";
            this.MakeFileButton.Text = "Make .tex";
            this.MakeFileButton.Click += new System.EventHandler(this.MakeFileButton_Click);
            // 
            // WriteButton
            // 
            this.WriteButton.AutoSize = true;
            this.WriteButton.Name = "WriteButton";
            this.WriteButton.Text = "Write To Scanner";
            this.WriteButton.Click += new System.EventHandler(this.WriteButton_Click);
            // 
            // ConfigManager
            // 
            this.ClientSize = new System.Drawing.Size(800, 430);
            this.Controls.Add(this.TagGrid);
            this.Controls.Add(this.CategoryTree);
            this.Controls.Add(this.ToolPanel);
            this.Name = "ConfigManager";
            ((System.ComponentModel.ISupportInitialize)(this.TagGrid)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TreeView CategoryTree;
        private System.Windows.Forms.DataGridView TagGrid;
        private System.Windows.Forms.FlowLayoutPanel ToolPanel;
        private System.Windows.Forms.TextBox SearchBox;
        private System.Windows.Forms.Button SearchButton;
        private System.Windows.Forms.Button OpenButton;
        private System.Windows.Forms.Button RenameButton;
        private System.Windows.Forms.Button MakeFileButton;
        private System.Windows.Forms.Button WriteButton;
    }
}
