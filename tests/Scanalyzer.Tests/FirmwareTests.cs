using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Scanalyzer.Tests
{
    [Collection("Scanalyzer")]
    public class FirmwareTests
    {
        /// <summary>
        /// The 600-byte image counts 0..599, truncated to bytes so the values wrap through 0..255.
        /// </summary>
        static string MakeBin()
        {
            string bin = Path.Combine(Setup.Work, "firmware.bin");
            File.WriteAllBytes(bin, Enumerable.Range(0, 600).Select(i => (byte)i).ToArray());
            return bin;
        }

        /// <summary>
        /// Fills the update dialog once and starts it; the dialog then closes itself when done.
        /// </summary>
        static Func<Form, bool> Update(string bin, string tex, string s37)
        {
            // The flag is captured by the closure, so the fill-and-click runs only once while the
            // handler keeps being called for the same form.
            bool started = false;
            return form =>
            {
                // BootloaderUpdate takes an application file and an optional configuration file.
                // UpdateMosaic takes a single S37 file.
                if (form is BootloaderUpdate || form is UpdateMosaic)
                {
                    if (!started)
                    {
                        started = true;
                        if (form is UpdateMosaic)
                        {
                            App.Field<TextBox>(form, "FileText").Text = s37;
                        }
                        else if (tex == null)
                        {
                            // Without a configuration file, only the application is selected for
                            // update.
                            App.Field<RadioButton>(form, "ApplicationRadio").Checked = true;
                            App.Field<TextBox>(form, "ApplicationText").Text = bin;
                        }
                        else
                        {
                            // With both files given, both text boxes are filled.
                            App.Field<TextBox>(form, "ApplicationText").Text = bin;
                            App.Field<TextBox>(form, "ConfigurationText").Text = tex;
                        }
                        // PerformClick starts the update; later calls for this form skip to
                        // returning true.
                        App.Field<Button>(form, "UpdateButton").PerformClick();
                    }
                    return true;
                }
                // Any other form is passed to App.SelectType with "8300", and its result is
                // returned.
                return App.SelectType(form, "8300");
            };
        }

        [Fact]
        public void UpdatesFirmwareAndConfigurationThroughTheBootloader()
        {
            // The configuration download file puts three lines, each given a checksum by
            // HexStringAddChecksum, between an "&" line and a "$" line.
            string tex = Path.Combine(Setup.Work, "download.tex");
            File.WriteAllLines(tex, new[] { "CF0X 0070", "&", SupportFunctions.HexStringAddChecksum("7FFB01"), SupportFunctions.HexStringAddChecksum("001009"), SupportFunctions.HexStringAddChecksum("7FFD01"), "$" });
            using (StandIn standIn = new StandIn("Boot", 42))
            {
                Ui.Run(() =>
                {
                    MasterMDI mdi = App.Start();
                    StandIn.Connect(mdi);
                    using (Ui dialogs = Ui.CloseDialogs(Update(MakeBin(), tex, null)))
                    {
                        // The menu handler is called directly with a null sender.
                        mdi.updateScannerToolStripMenuItem_Click(null, EventArgs.Empty);
                        Assert.Contains("Firmware Update Complete!", dialogs.Closed);
                    }
                    string reply = "";
                    // After the update, the scanner still answers a secure message, and the reply
                    // is checked only by its prefix.
                    Assert.True(mdi.Scanner.SendSecureMessage("00110010", ref reply));
                    Assert.StartsWith("02 02 09", reply);
                    mdi.Scanner.DoDisconnect(false);
                    mdi.Scanner = null;
                    App.Exit(mdi);
                });
                Assert.Contains("Reset: 1 blocks erased, 3 pages programmed", standIn.Socat.ErrorLines);
            }
        }

        [Fact]
        public void UpdatesNewerProductsWithS37Records()
        {
            string s37 = Path.Combine(Setup.Work, "firmware.s37");
            // The file starts with one S0 record.
            List<string> records = new List<string> { FirmwareGenerator.SupportFunctions.MakeS0Record("4845414445520A") };
            for (int i = 0; i < 4; i++)
            {
                // This adds four S3 records of 16 bytes at 0x8000, 0x8010, 0x8020 and 0x8030, each
                // filled with its own index.
                records.Add(FirmwareGenerator.SupportFunctions.MakeSrecord(Enumerable.Repeat((byte)i, 16).ToArray(), 0x8000 + 16 * i));
            }
            File.WriteAllLines(s37, records);
            using (StandIn standIn = new StandIn("Mosaic", 55))
            {
                Ui.Run(() =>
                {
                    MasterMDI mdi = App.Start();
                    StandIn.Connect(mdi);
                    using (Ui dialogs = Ui.CloseDialogs(Update(null, null, s37)))
                    {
                        mdi.updateScannerToolStripMenuItem_Click(null, EventArgs.Empty);
                        Assert.Contains("Firmware Update Complete!", dialogs.Closed);
                    }
                    mdi.Scanner = null;
                    App.Exit(mdi);
                });
                // Five records were written (one S0 and four S3), so the far end must log a fifth
                // record and no sixth.
                Assert.Contains("S37 record 5", standIn.Socat.ErrorLines);
                Assert.DoesNotContain("S37 record 6", standIn.Socat.ErrorLines);
            }
        }

        [Fact]
        public void RecoversAScannerInItsBootloader()
        {
            using (StandIn standIn = new StandIn("Recover", 42, true))
            {
                Ui.Run(() =>
                {
                    // Setting AdvancedUser is required here; the finally block sets it back to
                    // false.
                    MasterMDI.AdvancedUser = true;
                    try
                    {
                        MasterMDI mdi = App.Start();
                        // Passing a null configuration file selects the application-only path.
                        using (Ui dialogs = Ui.CloseDialogs(Update(MakeBin(), null, null)))
                        {
                            // The recovery handler is not public, so App.Call invokes it by name.
                            App.Call(mdi, "recoverBootloaderScannerToolStripMenuItem_Click", null, EventArgs.Empty);
                            Assert.Contains("Firmware Update Complete!", dialogs.Closed);
                        }
                        // Recovery leaves no scanner attached, and the menu offers to connect
                        // again.
                        Assert.Null(mdi.Scanner);
                        Assert.Equal("Connect To &Scanner", App.Menu(mdi, "connectToScannerToolStripMenuItem").Text);
                        App.Exit(mdi);
                    }
                    finally
                    {
                        MasterMDI.AdvancedUser = false;
                    }
                });
                Assert.Contains("Reset: 1 blocks erased, 3 pages programmed", standIn.Socat.ErrorLines);
            }
        }
    }
}
