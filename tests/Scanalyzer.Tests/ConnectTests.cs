/*
 * Runs the stub scanner under mono behind a socat pseudo-terminal, sets that terminal as the
 * program's COM port, and tests connecting through the File menu. StandIn waits for the stub to
 * print Ready., and Connect, Rows and Row read the Quick Manager's information list, whose rows
 * are keys padded to twenty characters and then a colon. The tests check the information shown for
 * two scanner types, change the interface and disconnect. They also build a configuration file
 * from a connected scanner, with and without the static AdvancedUser flag. The last test shows
 * that a port that never answers ends in a message.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Scanalyzer.Tests
{
    /// <summary>
    /// The scanner stand-in on its own pseudo-terminal, chosen as the program's COM port.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        public readonly Socat Socat;

        public StandIn(string name, int type, bool boot = false)
        {
            string exe = Path.Combine(Setup.Root, "stubs", "scanner", "bin", "Debug", "net48", "Scanner.exe");
            // For type 42 without boot, the command is mono, the exe path and 42. With boot, "
            // --boot" follows the type.
            Socat = new Socat(name, string.Format("EXEC:\"mono {0} {1}{2}\"", exe, type, boot ? " --boot" : ""));
            // A command sent while the stand-in still loads is answered late, after the program
            // has sent it again, and each later reply then meets the command before its own.
            for (int i = 0; i < 200 && !Socat.ErrorLines.Contains("Ready."); i++)
            {
                // At most 200 waits of 50 ms, which is ten seconds. If Ready. never appears, the
                // constructor goes on anyway.
                Thread.Sleep(50);
            }
            // The new dialog is made on the UI thread only to set the port that later connects
            // use.
            Ui.Run(() => new ComPortDialog().ComNumber = Socat.Link);
        }

        public void Dispose()
        {
            // Disposing the Socat is the only cleanup, so the stub's life is bound to it.
            Socat.Dispose();
        }

        /// <summary>
        /// Connects from the File menu and returns the Quick Manager's information rows.
        /// </summary>
        public static string[] Connect(MasterMDI mdi)
        {
            mdi.connectToScannerToolStripMenuItem_Click(null, EventArgs.Empty);
            // Pumping lets the Quick Manager fill its list before it is read.
            Ui.Pump();
            return Rows(mdi);
        }

        /// <summary>
        /// The information rows the Quick Manager shows.
        /// </summary>
        public static string[] Rows(MasterMDI mdi)
        {
            QuickManager qm = mdi.MdiChildren.OfType<QuickManager>().Single();
            return App.Field<ListBox>(qm, "ScannerInformation").Items.Cast<string>().ToArray();
        }

        public static string Row(string[] rows, string key)
        {
            // The key is padded to 20 characters, so the colon sits at index 20 and the value
            // starts at 21. Single throws if no row, or more than one, matches.
            return rows.Single(r => r.StartsWith(key.PadRight(20) + ":")).Substring(21);
        }
    }

    [Collection("Scanalyzer")]
    public class ConnectTests
    {
        [Theory]
        [InlineData(42, "8300", "USB_COM")]
        [InlineData(55, "9800i", "IBM_46XX")]
        public void ConnectsReadsInformationAndChangesInterface(int type, string name, string other)
        {
            using (new StandIn("Connect" + type, type))
            {
                Ui.Run(() =>
                {
                    MasterMDI mdi = App.Start();
                    string[] rows = StandIn.Connect(mdi);
                    Assert.True(mdi.Scanner.IsConnected);
                    Assert.Equal(name, StandIn.Row(rows, "Scanner"));
                    Assert.Equal("RS232", StandIn.Row(rows, "Interface"));
                    Assert.Equal("0102", StandIn.Row(rows, "Version"));
                    Assert.Equal("True", StandIn.Row(rows, "Is Connected?"));
                    // Only type 55 shows a Configuration Marker row.
                    Assert.Equal(type == 55, rows.Any(r => r.StartsWith("Configuration Marker")));
                    Assert.Equal("&Disconnect", App.Menu(mdi, "connectToScannerToolStripMenuItem").Text);

                    using (Ui.CloseDialogs(form =>
                    {
                        if (form is ChangeCurrentInterface)
                        {
                            ListBox list = App.Field<ListBox>(form, "InterfaceList");
                            // The list leaves out the interface now in use.
                            Assert.DoesNotContain("RS232", list.Items.Cast<string>());
                            list.SelectedItem = other;
                            App.Field<Button>(form, "SetInterface").PerformClick();
                            return true;
                        }
                        form.DialogResult = DialogResult.Yes;
                        form.Close();
                        return true;
                    }))
                    {
                        mdi.changeInterfaceToolStripMenuItem_Click(null, EventArgs.Empty);
                    }
                    Assert.Equal(other, mdi.Scanner.GetCurrentInterface().InterfaceName);
                    // The Quick Manager updates through the message loop, so the rows are read
                    // only after pumping.
                    Ui.Pump();
                    rows = StandIn.Rows(mdi);
                    Assert.Equal(other, StandIn.Row(rows, "Interface"));

                    // No is given to the prompt that follows the disconnect.
                    using (Ui.CloseDialogs(form => { form.DialogResult = DialogResult.No; form.Close(); return true; }))
                    {
                        mdi.connectToScannerToolStripMenuItem_Click(null, EventArgs.Empty);
                    }
                    Assert.Null(mdi.Scanner);
                    Assert.Equal("Connect To &Scanner", App.Menu(mdi, "connectToScannerToolStripMenuItem").Text);
                    App.Exit(mdi);
                });
            }
        }

        /// <summary>
        /// A default user's file holds the active settings committed to user; an advanced user's
        /// 8300 reads its factory area and commits to factory.
        /// </summary>
        [Theory]
        [InlineData(42, false)]
        [InlineData(55, false)]
        [InlineData(42, true)]
        public void CreatesAConfigFileFromTheScanner(int type, bool advanced)
        {
            string tex = Path.Combine(Setup.Work, "FromScanner" + type + ".tex");
            File.Delete(tex);
            using (new StandIn("Create" + type, type))
            {
                Ui.Run(() =>
                {
                    // AdvancedUser is static, and the finally clears it so that later tests start
                    // as a default user.
                    MasterMDI.AdvancedUser = advanced;
                    try
                    {
                        MasterMDI mdi = App.Start();
                        StandIn.Connect(mdi);
                        string reply = "";
                        // Sets the scanner's state that the lines checked below depend on.
                        Assert.True(mdi.Scanner.SendSecureMessage("0010001008", ref reply));
                        using (Ui dialogs = Ui.ChooseFile(tex))
                        {
                            // The script works on the connected scanner. ChooseFile gives its save
                            // dialog the path tex and records the message boxes it closes.
                            new Scanalyzer.Scripts.CreateScannerDownloadFile().MakeConfigFile();
                            Assert.Contains("Configuration File Created", dialogs.Closed);
                        }
                        mdi.Scanner.DoDisconnect(false);
                        mdi.Scanner = null;
                        App.Exit(mdi);
                    }
                    finally
                    {
                        MasterMDI.AdvancedUser = false;
                    }
                });
            }
            string[] lines = File.ReadAllLines(tex);
            // The third line starts the same way for every case.
            Assert.StartsWith("ID CONFIG,CFromScann,CFromScann,", lines[2]);
            Assert.Contains(lines, l => l.StartsWith("001008"));
            Assert.DoesNotContain(lines, l => l.StartsWith("001005"));
            // The 7FFE01 line appears exactly when the user is advanced.
            Assert.Equal(advanced, lines.Any(l => l.StartsWith("7FFE01")));
        }

        [Fact]
        public void NoScannerEndsInAMessage()
        {
            // cat swallows everything written and never answers, so no scanner is found on this
            // link.
            using (Socat silent = new Socat("Silent", "SYSTEM:\"cat >/dev/null\""))
            {
                Ui.Run(() =>
                {
                    new ComPortDialog().ComNumber = silent.Link;
                    MasterMDI mdi = App.Start();
                    using (Ui dialogs = Ui.CloseDialogs())
                    {
                        mdi.connectToScannerToolStripMenuItem_Click(null, EventArgs.Empty);
                        Assert.Contains("No Scanner Found", dialogs.Closed);
                    }
                    Assert.Null(mdi.Scanner);
                    Assert.EndsWith("  ->  Not Connected.", App.Status(mdi));
                    Assert.Equal("Connect To &Scanner", App.Menu(mdi, "connectToScannerToolStripMenuItem").Text);
                    // What a background load throws reaches the caller.
                    Assert.Throws<System.Reflection.TargetInvocationException>(() => new BackgroundLoading(() => { throw new InvalidOperationException(); }).Start());
                    App.Exit(mdi);
                });
            }
        }
    }
}
