using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Scanalyzer.Application_Forms;
using Xunit;

namespace Scanalyzer.Tests
{
    [Collection("Scanalyzer")]
    public class ConfigManagerTests
    {
        /// <summary>
        /// Answers the TagEditor by typing the value into its first interface's editor and
        /// pressing OK; an editor still open after that is cancelled.
        /// </summary>
        static Func<Form, bool> TypeValue(string value)
        {
            // The flag is shared by every call of the returned handler, so the value is typed only
            // the first time a TagEditor is shown.
            bool typed = false;
            return form =>
            {
                TagEditor editor = form as TagEditor;
                if (editor == null)
                {
                    return false;
                }
                // The editor is still open after OK, so the typed value was refused. Cancelling it
                // here is what makes EditTag return false, and it stops the handler from typing
                // forever.
                if (typed)
                {
                    App.Field<Button>(editor, "TagCancelButton").PerformClick();
                    return true;
                }
                typed = true;
                // The editor's first InterfaceValueEditor takes the value. Single throws unless
                // exactly one control named EditorPanel exists.
                InterfaceValueEditor first = editor.Controls.Find("EditorPanel", true).Single().Controls.OfType<InterfaceValueEditor>().First();
                foreach (string name in new[] { "LoadDefault", "ApplyToAll" })
                {
                    // Mono leaves a five-pixel edge round a button's text, and draws no text
                    // that does not fit within it.
                    Button button = App.Field<Button>(first, name);
                    Size text = TextRenderer.MeasureText(button.Text, button.Font);
                    // For example, text measuring 60 by 13 needs a button at least 70 by 23.
                    Assert.True(button.Width >= text.Width + 10 && button.Height >= text.Height + 10, name + " is cut off.");
                }
                App.Field<TextBox>(first, "TagEditText").Text = value;
                App.Field<Button>(editor, "TagOkButton").PerformClick();
                return true;
            };
        }

        static DataGridViewRow Row(ConfigManager manager, ushort tag)
        {
            // Showing only the one tag leaves its row at index 0 of the grid.
            manager.ShowTags(new List<ushort> { tag });
            return App.Field<DataGridView>(manager, "TagGrid").Rows[0];
        }

        [Fact]
        public void OfflineEditExportAndReadBack()
        {
            string tex = Path.Combine(Setup.Work, "Offline.tex");
            File.Delete(tex);
            Ui.Run(() =>
            {
                MasterMDI mdi = App.Start();
                // Closing the type dialog without a choice leaves the program as it was.
                using (Ui.CloseDialogs(form =>
                {
                    // Cancel is given only to the type dialog, and any other prompt gets Yes. The
                    // type choice alone is refused.
                    form.DialogResult = form is SelectScannerConfig ? DialogResult.Cancel : DialogResult.Yes;
                    form.Close();
                    return true;
                }))
                {
                    mdi.manageConfigurationToolStripMenuItem_Click(null, EventArgs.Empty);
                }
                Assert.Null(mdi.Scanner);
                Assert.Empty(mdi.MdiChildren.OfType<ConfigManager>());
                Assert.EndsWith("  ->  Not Connected.", App.Status(mdi));

                // This time the type dialog gets 8300, the interface dialog gets RS232, and any
                // other prompt is answered Yes.
                using (Ui.CloseDialogs(form =>
                {
                    if (App.SelectType(form, "8300"))
                    {
                        return true;
                    }
                    if (form is ChangeCurrentInterface)
                    {
                        App.Field<ListBox>(form, "InterfaceList").SelectedItem = "RS232";
                        App.Field<Button>(form, "SetInterface").PerformClick();
                        return true;
                    }
                    form.DialogResult = DialogResult.Yes;
                    form.Close();
                    return true;
                }))
                {
                    mdi.manageConfigurationToolStripMenuItem_Click(null, EventArgs.Empty);
                }
                Assert.IsType<ConfigOnlyScanner>(mdi.Scanner);
                ConfigManager manager = mdi.MdiChildren.OfType<ConfigManager>().Single();

                TreeView tree = App.Field<TreeView>(manager, "CategoryTree");
                Assert.Contains("Beeper", tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal(new[] { "Tone", "Volume" }, tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "Beeper").Nodes.Cast<TreeNode>().Select(n => n.Text));

                DataGridViewRow row = Row(manager, 0x0010);
                // Column 2 holds 5, the value the master configuration has in DatabaseTests, and
                // column 4 holds 7, the default. The cell is marked as differing because the two
                // are not equal.
                Assert.Equal("5 {HEX: 05}", row.Cells[2].Value);
                Assert.Equal("7 {HEX: 07}", row.Cells[4].Value);
                Assert.True(((CellContainer)row.Cells[4].Tag).Difference);
                Assert.True(((RowContainer)Row(manager, 0x0080).Tag).ReadOnly);
                // A read-only tag opens no editor, and EditTag reports false.
                Assert.False(manager.EditTag(0x0080));

                using (Ui.CloseDialogs(TypeValue("11")))
                {
                    // The value 11 is refused, so the editor is cancelled and the stored value
                    // stays 5.
                    Assert.False(manager.EditTag(0x0010));
                }
                Assert.Equal(new byte[] { 5 }, manager.Configuration.GetInterfaceTagItem(1, 0x0010).Value);

                using (Ui.CloseDialogs(TypeValue("9")))
                {
                    Assert.True(manager.EditTag(0x0010));
                }
                Assert.Equal(new byte[] { 9 }, manager.Configuration.GetInterfaceTagItem(1, 0x0010).Value);
                row = Row(manager, 0x0010);
                // After an accepted edit, both the cell and its row are marked as edited.
                Assert.True(((CellContainer)row.Cells[2].Tag).Edited);
                Assert.True(((RowContainer)row.Tag).Edited);

                using (Ui.ChooseFile(tex, form =>
                {
                    if (form is MakeConfigFile)
                    {
                        App.Field<Button>(form, "OkButton").PerformClick();
                        return true;
                    }
                    return false;
                }))
                {
                    // ChooseFile gives the save dialog the path tex and presses OK on the
                    // MakeConfigFile form. Any other form is left to the default handling.
                    App.Field<Button>(manager, "MakeFileButton").PerformClick();
                }
                List<string> lines = File.ReadAllLines(tex).ToList();
                // The export must contain a line for the edited tag and a line ending in a
                // checksum from HexStringAddChecksum followed by a space.
                Assert.Contains(lines, l => l.StartsWith("001009"));
                Assert.Contains(lines, l => l.StartsWith(SupportFunctions.HexStringAddChecksum("7FFB4640") + " "));

                // A note in the header is read with the file.
                lines.Insert(lines.IndexOf("&"), "# ~ Store 12");
                File.WriteAllLines(tex, lines);
                using (Ui.ChooseFile(tex))
                {
                    App.Field<Button>(manager, "OpenButton").PerformClick();
                }
                // The note is read back without its "# ~ " prefix.
                Assert.Equal(new List<string> { "Store 12" }, manager.Configuration.Notes);
                row = Row(manager, 0x0010);
                Assert.Equal("9 {HEX: 09}", row.Cells[2].Value);
                // The value taken from the file still differs from the compared column, but it is
                // not counted as an edit.
                Assert.True(((CellContainer)row.Cells[2].Tag).Difference);
                Assert.False(((CellContainer)row.Cells[2].Tag).Edited);

                // Disconnect without a reset disposes the offline scanner, then clears it.
                using (Ui.CloseDialogs(form => { form.DialogResult = DialogResult.No; form.Close(); return true; }))
                {
                    // With a scanner present, this menu item disconnects. The handler answers No
                    // to every prompt.
                    mdi.connectToScannerToolStripMenuItem_Click(null, EventArgs.Empty);
                }
                Assert.Null(mdi.Scanner);
                Assert.Equal("Connect To &Scanner", App.Menu(mdi, "connectToScannerToolStripMenuItem").Text);
                App.Exit(mdi);
            });
        }

        [Fact]
        public void ConnectedShowsAndWritesTheScannersValues()
        {
            using (new StandIn("Manager", 42))
            {
                Ui.Run(() =>
                {
                    MasterMDI mdi = App.Start();
                    StandIn.Connect(mdi);
                    string reply = "";
                    // Sends this message before the manager opens, so the manager shows the
                    // scanner's value and not the master's 5.
                    Assert.True(mdi.Scanner.SendSecureMessage("0010001008", ref reply));

                    mdi.manageConfigurationToolStripMenuItem_Click(null, EventArgs.Empty);
                    ConfigManager manager = mdi.MdiChildren.OfType<ConfigManager>().Single();
                    Assert.Equal("8 {HEX: 08}", Row(manager, 0x0010).Cells[2].Value);

                    using (Ui.CloseDialogs(TypeValue("3")))
                    {
                        Assert.True(manager.EditTag(0x0010));
                    }
                    // The write runs from the button, and Pump lets it finish before the value is
                    // read back.
                    App.Field<Button>(manager, "WriteButton").PerformClick();
                    Ui.Pump();

                    Assert.True(mdi.Scanner.SendSecureMessage("00110010", ref reply));
                    // The reply begins with header 02, size 02 and one payload byte, 03, in the
                    // layout that DatabaseTests.Reply builds. That byte is the value written
                    // above.
                    Assert.Equal("02 02 03", reply.Substring(0, 8));
                    // Disconnects without a reset and clears the field before Exit.
                    mdi.Scanner.DoDisconnect(false);
                    mdi.Scanner = null;
                    App.Exit(mdi);
                });
            }
        }
    }
}
