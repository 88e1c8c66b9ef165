/*
 * Lets the user view a scanner configuration tag by tag, edit it, and write it back to the
 * scanner. The constructor builds the starting configuration by merging the scanner's active
 * configuration over the database defaults. It then adds one grid column per block interface and
 * fills the category tree. Selecting a category or running a search hands a tag list to ShowTags,
 * which rebuilds the grid. Each cell is compared with the master configuration and with the Edited
 * map, which records every tag and interface changed since the configuration was loaded or last
 * written.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Scanalyzer.Application_Forms;

namespace Scanalyzer
{
    /// <summary>
    /// Shows a configuration by category: a grid row per tag and a cell per block interface,
    /// marked where it differs from the master configuration or was edited here. It starts from
    /// the scanner's active configuration; a .tex can be opened in its place.
    /// </summary>
    public partial class ConfigManager : Form
    {
        /// <summary>
        /// Logger named for this form; used for the open and write messages.
        /// </summary>
        private Logger Log = null;
        private ScannerAbstraction Scanner = null;
        /// <summary>
        /// The scanner's configuration definition; it supplies the tags, the interfaces, the
        /// categories and the blank configurations.
        /// </summary>
        private ConfigurationItemManager CIM = null;
        /// <summary>
        /// Each tag's database default on every block interface; cells that differ from it are
        /// marked.
        /// </summary>
        private ConfigurationContainer Master = null;
        /// <summary>
        /// The list the grid currently shows; ShowTags keeps the list itself, so an edit, an open
        /// or a write redraws the same rows.
        /// </summary>
        private List<ushort> ShownTags = new List<ushort>();
        /// <summary>
        /// Tag ID to the interfaces edited on it; cleared by SetConfiguration and by a write to the
        /// scanner.
        /// </summary>
        private Dictionary<ushort, List<ushort>> Edited = new Dictionary<ushort, List<ushort>>();

        public ConfigurationContainer Configuration { get; private set; }

        public ConfigManager()
        {
            InitializeComponent();
            Log = new Logger(this);
            Scanner = MasterMDI.GetMasterMDI.Scanner;
            CIM = Scanner.ConfigManager;
            Master = CIM.GetMasterConfiguration();

            // Starting from the defaults and merging the active configuration over them means tags
            // the scanner did not report keep their default values.
            ConfigurationContainer active = Scanner.GetFullConfig().Active;
            ConfigurationContainer config = CIM.GetDefaultConfiguration();
            if (active != null)
            {
                // Merging replaces the default name, factory and user data, which are copied from
                // the active configuration below.
                config.MergeOverwriteConfig(active);
                config.ConfigurationName = active.ConfigurationName;
                config.Factory = active.Factory;
                config.User = active.User;
            }
            // ShownTags is still empty here, so this sets the title and leaves the grid without
            // rows.
            SetConfiguration(config);
            WriteButton.Enabled = Scanner.IsConnected;

            // The interface columns follow the two fixed columns, in BlockInterfaces order;
            // ShowTags fills cells from column 2 in that same order.
            foreach (ushort inf in CIM.BlockInterfaces())
            {
                TagGrid.Columns.Add(inf.ToString(), CIM.InterfaceToNames[inf]);
            }

            // The sorter is given the item manager before it is created and used below.
            NodeSorter.SetCIM(CIM);
            foreach (KeyValuePair<string, List<ushort>> cat in CIM.CategoriesAndValues)
            {
                // Each node's Tag holds the list of tag IDs that ShowTags receives when the node
                // is selected; subcategory nodes hold their own smaller lists.
                TreeNode node = CategoryTree.Nodes.Add(cat.Key);
                node.Tag = cat.Value;
                foreach (KeyValuePair<string, List<ushort>> sub in CIM.CatSubCategories[cat.Key])
                {
                    node.Nodes.Add(sub.Key).Tag = sub.Value;
                }
            }
            CategoryTree.TreeViewNodeSorter = new NodeSorter();
            CategoryTree.Sort();
        }

        private void SetConfiguration(ConfigurationContainer config)
        {
            Configuration = config;
            // Edit marks belong to the previous configuration, so they are dropped.
            Edited.Clear();
            Text = "Configuration Manager: " + config.ConfigurationName;
            ShowTags(ShownTags);
        }

        /// <summary>
        /// Fills the grid with the tags, one cell per block interface.
        /// </summary>
        public void ShowTags(List<ushort> tags)
        {
            ShownTags = tags;
            TagGrid.Rows.Clear();
            foreach (ushort tag in tags)
            {
                // Every ID in the list must be a key of TagItems, or the indexer throws.
                TagItemDetails tid = CIM.TagItems[tag];
                RowContainer row = new RowContainer(tid);
                // Tags that cannot be written on the test port show as read-only, and EditTag
                // refuses them.
                row.ReadOnly = !tid.TestPortWrite;

                int index = TagGrid.Rows.Add();
                DataGridViewRow gridRow = TagGrid.Rows[index];
                gridRow.Tag = row;
                gridRow.Cells[0].Value = tid.TagDetails.number;
                gridRow.Cells[1].Value = tid.TagDetails.name;

                int column = 2;
                foreach (ushort inf in CIM.BlockInterfaces())
                {
                    CellContainer cell = new CellContainer(tid, inf, Configuration.GetInterfaceTagItem(inf, tag));
                    TagContainer master = Master.GetInterfaceTagItem(inf, tag);
                    cell.ReadOnly = row.ReadOnly;
                    // A cell counts as different only when both it and the master have a value for
                    // this interface and they do not compare equal; a value missing on either side
                    // is not marked.
                    cell.Difference = cell.TagValue != null && master != null && cell.TagValue.CompareTo(master) != 0;
                    cell.Edited = Edited.ContainsKey(tag) && Edited[tag].Contains(inf);
                    // The row is marked if any of its cells is, and the row's back colour comes
                    // from these marks.
                    row.Difference |= cell.Difference;
                    row.Edited |= cell.Edited;

                    DataGridViewCell gridCell = gridRow.Cells[column++];
                    gridCell.Tag = cell;
                    gridCell.Value = cell.GetDisplayText;
                    gridCell.Style.ForeColor = cell.ForeColor;
                }
                gridRow.DefaultCellStyle.BackColor = row.BackColor;
            }
        }

        /// <summary>
        /// Opens the TagEditor for a tag that may be written; true when it changed the
        /// configuration.
        /// </summary>
        public bool EditTag(ushort tag)
        {
            // Tags that cannot be written are refused before any dialog opens.
            if (!CIM.TagItems[tag].TestPortWrite)
            {
                return false;
            }
            using (TagEditor editor = new TagEditor(CIM, tag, Configuration))
            {
                // A cancelled dialog, or one that changed no interface, leaves the edit marks and
                // the grid as they were.
                if (editor.ShowDialog(this) != DialogResult.OK || editor.EditedInterfaces.Count == 0)
                {
                    return false;
                }
                if (!Edited.ContainsKey(tag))
                {
                    Edited.Add(tag, new List<ushort>());
                }
                // Interfaces edited again are appended again; the Contains check in ShowTags is
                // not affected.
                Edited[tag].AddRange(editor.EditedInterfaces);
            }
            ShowTags(ShownTags);
            return true;
        }

        private void CategoryTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            ShowTags((List<ushort>)e.Node.Tag);
        }

        private void TagGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A row index of -1 is the column header, which has no RowContainer.
            if (e.RowIndex >= 0)
            {
                EditTag(((RowContainer)TagGrid.Rows[e.RowIndex].Tag).TagID);
            }
        }

        private void SearchButton_Click(object sender, EventArgs e)
        {
            // The text is upper-cased before the test. An empty search matches every tag, because
            // every string contains the empty string.
            string search = SearchBox.Text.ToUpper();
            List<ushort> found = new List<ushort>();
            foreach (TagItemDetails tid in CIM.TagItems.Values)
            {
                if (tid.SearchString.Contains(search))
                {
                    found.Add(tid.TagID);
                }
            }
            ShowTags(found);
        }

        private void OpenButton_Click(object sender, EventArgs e)
        {
            ConfigurationFileReader reader = new ConfigurationFileReader(Scanner);
            // The configuration changes only when a file was actually loaded; otherwise the
            // current one and its edit marks stay.
            if (reader.LoadAfile())
            {
                Log.Log("Opened configuration {0}", reader.FileConfig.ConfigurationName);
                SetConfiguration(reader.FileConfig);
            }
        }

        private void RenameButton_Click(object sender, EventArgs e)
        {
            using (NamePrompt prompt = new NamePrompt("Rename Configuration", "Configuration Name:", Configuration.ConfigurationName))
            {
                if (prompt.ShowDialog(this) == DialogResult.OK)
                {
                    // Only the name and the title change; edit marks and differences stay as they
                    // are.
                    Configuration.ConfigurationName = prompt.TextEntry;
                    Text = "Configuration Manager: " + Configuration.ConfigurationName;
                }
            }
        }

        private void MakeFileButton_Click(object sender, EventArgs e)
        {
            using (MakeConfigFile make = new MakeConfigFile(Configuration))
            {
                make.ShowDialog(this);
            }
        }

        private void WriteButton_Click(object sender, EventArgs e)
        {
            Log.Log("Writing configuration {0} to the scanner.", Configuration.ConfigurationName);
            // Once written, the edits are the scanner's configuration, so their marks are cleared;
            // differences from the master are still shown.
            Scanner.SetFullConfig(Configuration);
            Edited.Clear();
            ShowTags(ShownTags);
        }
    }
}
