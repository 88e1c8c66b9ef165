using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Scanalyzer.Application_Forms;
using Xunit;

namespace Scanalyzer.Tests
{
    [Collection("Scanalyzer")]
    public class ToolTests
    {
        [Fact]
        public void CommandConsoleSendsCommandsAndReadsLogs()
        {
            using (new StandIn("Console", 42))
            {
                Ui.Run(() =>
                {
                    MasterMDI mdi = App.Start();
                    StandIn.Connect(mdi);
                    mdi.commandConsoleToolStripMenuItem_Click(null, EventArgs.Empty);
                    CommandConsole console = mdi.MdiChildren.OfType<CommandConsole>().Single();

                    // SendCommand returns the reply as spaced hex text, checked by prefix.
                    Assert.StartsWith("02 34 00 2A", console.SendCommand("01 1B"));
                    // Errors come back as text instead of exceptions: a security-level refusal
                    // here, and a non-hex command on the next line.
                    Assert.Equal("BasicFRSScanner: INVALID SECURITY LEVEL FOR COMMAND.", console.SendCommand("0010007001"));
                    Assert.Equal("BasicFRSScanner: Not A Valid Command Message", console.SendCommand("XYZ"));

                    // The console lists exactly these three statistics, in this order.
                    Assert.Equal(new[] { "Good_Reads", "Motor_Hours", "Power_Ups" }, console.Stats.Select(s => s.Name));
                    console.ReadStats();
                    // ReadStats fills in each statistic's result from the scanner.
                    Assert.StartsWith("02 05 00 00 05 DC", console.Stats[0].result);

                    string formatted = string.Join("\n", mdi.Scanner.GetEventLog(false));
                    string raw = string.Join("\n", mdi.Scanner.GetEventLog(true));
                    Assert.Contains("Laser", formatted);
                    Assert.Contains("Motor_Stall", formatted);
                    // Only the formatted log carries names such as "Laser"; the raw log has none.
                    Assert.DoesNotContain("Laser", raw);
                    Assert.Contains("E00 module 01", string.Join("\n", mdi.Scanner.GetEnhancedEventLog()));
                    Assert.Contains("Statistic 1 = 1500", string.Join("\n", mdi.Scanner.GetEnhancedStatsLog()));

                    mdi.Scanner.DoDisconnect(false);
                    mdi.Scanner = null;
                    App.Exit(mdi);
                });
            }
        }

        [Fact]
        public void ManagesTheFeatureKey()
        {
            // Deleting the subtree with throwOnMissingSubKey false clears feature-key definitions
            // from earlier runs without failing when none exist.
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\VELRARA\Scanalyzer\Scanners", false);
            using (new StandIn("Feature", 55))
            {
                Ui.Run(() =>
                {
                    MasterMDI mdi = App.Start();
                    StandIn.Connect(mdi);
                    // Without definitions for the scanner type, the feature-key menu stays
                    // unavailable.
                    Assert.False(App.Menu(mdi, "manageFeatureKeyToolStripMenuItem").Available);
                    // The scanner is dropped, definitions are written, then it reconnects so it
                    // picks them up.
                    mdi.Scanner = null;

                    using (DataSaver scanners = new DataSaver("Scanners"))
                    using (DataSaver type = scanners.GetSub("9800i"))
                    using (DataSaver keys = type.GetSub("FeatureKey"))
                    {
                        // Two features are defined for the scanner type, so the dialog lists two
                        // entries.
                        keys.SetString("Scale Support", "0002,A1");
                        keys.SetString("Long Range", "0004,B2");
                    }
                    StandIn.Connect(mdi);
                    Assert.True(((BasicFRSScanner)mdi.Scanner).HasFeatureKeys());
                    Assert.True(App.Menu(mdi, "manageFeatureKeyToolStripMenuItem").Available);

                    using (Ui.CloseDialogs(form =>
                    {
                        // Forms other than the feature-key dialog are declined by returning false.
                        Scanalyzer.DialogBoxes.FeatureKey key = form as Scanalyzer.DialogBoxes.FeatureKey;
                        if (key == null)
                        {
                            return false;
                        }
                        CheckedListBox list = App.Field<CheckedListBox>(key, "FeatureList");
                        Assert.Equal(2, list.Items.Count);
                        Assert.Empty(list.CheckedItems);
                        // One feature is checked and applied, and the resulting key is read back
                        // from the scanner below.
                        list.SetItemChecked(list.Items.IndexOf("Scale Support"), true);
                        App.Field<Button>(key, "ApplyButton").PerformClick();
                        return true;
                    }))
                    {
                        App.Call(mdi, "manageFeatureKeyToolStripMenuItem_Click", null, EventArgs.Empty);
                    }
                    Assert.Equal(0x0003, ((BasicFRSScanner)mdi.Scanner).GetFeatureKey());
                    mdi.Scanner.DoDisconnect(false);
                    mdi.Scanner = null;
                    App.Exit(mdi);
                });
            }
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\VELRARA\Scanalyzer\Scanners", false);
        }

        [Fact]
        public void LoggingWindowAndEventReport()
        {
            Ui.Run(() =>
            {
                MasterMDI mdi = App.Start();
                App.Call(mdi, "debugLoggingToolStripMenuItem_Click", null, EventArgs.Empty);
                LoggingConsole console = mdi.MdiChildren.OfType<LoggingConsole>().Single();
                // A new source is logged, and the pump lets the window list it.
                new Logger("Tool Test Source").Log("written for the logging window");
                Ui.Pump();
                ListBox sources = App.Field<ListBox>(console, "SourceList");
                Assert.Contains("Tool Test Source", sources.Items.Cast<string>());
                // FullLog stays last after the named sources.
                Assert.Equal("FullLog", sources.Items.Cast<string>().Last());
                sources.SelectedItem = "Tool Test Source";
                Assert.Contains("written for the logging window", App.Field<TextBox>(console, "LogText").Text);
                App.Field<Button>(console, "ClearButton").PerformClick();
                // Clearing removes the source from the list.
                Assert.DoesNotContain("Tool Test Source", sources.Items.Cast<string>());

                // While the log file is closed, messages are kept in memory.
                LoggingSingletonRegister.Unload();
                try
                {
                    new Logger("Tool Test Source").Log("written while unloaded");
                }
                finally
                {
                    // Load runs in finally so the log file is reopened even if logging throws.
                    LoggingSingletonRegister.Load();
                }

                // The report is expected in the same folder Setup gives as the log file's
                // location.
                string zip = Path.Combine("/TMP/SCANALYZER_TESTS", "Scanalyzer Event Report.zip");
                using (Ui.CloseDialogs())
                {
                    App.Call(mdi, "sendErrorReportToolStripMenuItem_Click", null, EventArgs.Empty);
                }
                using (ZipFile report = new ZipFile(zip))
                {
                    // The zip must hold a non-empty LOG*.LOG entry.
                    Assert.Contains(report.Cast<ZipEntry>(), e => e.Name.StartsWith("LOG") && e.Name.EndsWith(".LOG") && e.Size > 0);
                }
                App.Exit(mdi);
            });
        }

        [Fact]
        public void UleScriptEditorCleansLoadsAndSaves()
        {
            string script = Path.Combine(Setup.Work, "script.txt");
            string saved = Path.Combine(Setup.Work, "saved.txt");
            // The script mixes letters with a non-ASCII character and a control character.
            File.WriteAllText(script, "ABC\u00e9\u0001DEF");
            File.Delete(saved);
            Ui.Run(() =>
            {
                using (ULEScriptEditor editor = new ULEScriptEditor())
                {
                    editor.Show();
                    // ChooseFile answers the open-file dialog with the script path.
                    using (Ui.ChooseFile(script))
                    {
                        App.Field<Button>(editor, "OpenButton").PerformClick();
                    }
                    TextBox text = App.Field<TextBox>(editor, "ScriptText");
                    // Both odd characters are dropped and two newlines are added: 6 letters plus 2
                    // newlines make the "8 bytes".
                    Assert.Equal("ABCDEF\n\n", text.Text);
                    Assert.Equal("8 bytes", App.Field<Label>(editor, "SizeLabel").Text);

                    text.Text = "EDITED\n";
                    using (Ui.ChooseFile(saved))
                    {
                        App.Field<Button>(editor, "SaveButton").PerformClick();
                    }
                    // Saving writes the text exactly, without adding newlines.
                    Assert.Equal("EDITED\n", File.ReadAllText(saved));

                    using (Ui dialogs = Ui.CloseDialogs())
                    {
                        // A missing file returns false and raises a dialog mentioning the editor,
                        // and the current text is kept.
                        Assert.False(editor.LoadScript(Path.Combine(Setup.Work, "missing.txt")));
                        Assert.Contains("ULE Script Editor", dialogs.Closed);
                    }
                    Assert.Equal("EDITED\n", text.Text);
                }
            });
        }
    }
}
