/*
 * Covers startup and the basic settings UI. These are the splash screen, creating and leaving the
 * main window, choosing the COM port through Ctrl+P and the port dialog, and saving the
 * configuration form with validation. Every test runs on the UI thread via Ui.Run. A ComNumber set
 * on one ComPortDialog is read back from a fresh instance, so the choice is stored outside the
 * instance. SavesToolSettings writes its changes back afterwards so later tests see Setup's
 * defaults.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Scanalyzer.Tests
{
    [Collection("Scanalyzer")]
    public class StartTests
    {
        [Fact]
        public void StartsToTheMainWindowAndExits()
        {
            Ui.Run(() =>
            {
                // The port is set first so the main window's status line can show it.
                new ComPortDialog().ComNumber = "COM7";
                DateTime start = DateTime.Now;
                // Program.ShowSplashScreen is reached by name on the application assembly and must
                // return within 10 seconds.
                App.Call(typeof(MasterMDI).Assembly.GetType("Scanalyzer.Program"), "ShowSplashScreen");
                Assert.True(DateTime.Now - start < TimeSpan.FromSeconds(10));

                MasterMDI mdi = App.Start();
                // GetMasterMDI must hand back the window App.Start created.
                Assert.Same(mdi, MasterMDI.GetMasterMDI);
                Assert.Contains(mdi.MdiChildren, f => f is QuickManager);
                Assert.Equal("Using Com Port: COM7  ->  Not Connected.", App.Status(mdi));
                Assert.Equal("Connect To &Scanner", App.Menu(mdi, "connectToScannerToolStripMenuItem").Text);

                mdi.ExitToolsStripMenuItem_Click(null, EventArgs.Empty);
                // Pumping lets queued messages run before Visible is checked.
                Ui.Pump(100);
                Assert.False(mdi.Visible);
                mdi.Dispose();
            });
        }

        [Fact]
        public void ChoosesTheComPort()
        {
            // The socat link sits at /dev/ttyUSB7, so the dialog lists it as a valid port.
            using (Socat socat = new Socat("", "SYSTEM:cat", "/dev/ttyUSB7"))
            {
                Assert.Contains("/dev/ttyUSB7", ComPortDialog.ValidComPorts);
                Ui.Run(() =>
                {
                    MasterMDI mdi = App.Start();
                    new ComPortDialog().ComNumber = "COM99";
                    Message msg = new Message();
                    // Ctrl+P is handled, and the stored port changes from COM99 to the first valid
                    // one.
                    Assert.True((bool)App.Call(mdi, "ProcessCmdKey", msg, Keys.Control | Keys.P));
                    string first = ComPortDialog.ValidComPorts[0];
                    Assert.Equal(first, new ComPortDialog().ComNumber);
                    Assert.Equal("Using Com Port: " + first + "  ->  Not Connected.", App.Status(mdi));

                    using (ComPortDialog dialog = new ComPortDialog())
                    {
                        // SetComPortOnly disables the baud box, and after OK the baud reads back
                        // as 9600.
                        dialog.SetComPortOnly(true);
                        dialog.Show();
                        App.Field<ComboBox>(dialog, "PortBox").Text = "/dev/ttyUSB7";
                        Assert.False(App.Field<ComboBox>(dialog, "BaudBox").Enabled);
                        App.Field<Button>(dialog, "OkButton").PerformClick();
                    }
                    Assert.Equal("/dev/ttyUSB7", new ComPortDialog().ComNumber);
                    Assert.Equal(9600, new ComPortDialog().BaudRate);
                    App.Exit(mdi);
                });
            }
        }

        [Fact]
        public void SavesToolSettings()
        {
            Ui.Run(() =>
            {
                MasterMDI mdi = App.Start();
                using (ScanalyzerConfiguration config = new ScanalyzerConfiguration())
                {
                    config.Show();
                    foreach (string flag in new[] { "UpdateDatabase", "UpgradeVersion" })
                    {
                        // Single requires exactly one control with that name anywhere in the form.
                        Control check = config.Controls.Find(flag, true).Single();
                        // The text stands beside a 13-pixel box and its gap.
                        Assert.True(check.Width >= TextRenderer.MeasureText(check.Text, check.Font).Width + 16, flag + " is cut off.");
                    }
                    Control box = config.Controls.Find("ResetScannerTimeout", true).Single();
                    Button save = App.Field<Button>(config, "SaveButton");

                    // A non-numeric timeout is refused with a dialog, and the timeout keeps
                    // Setup's 1000.
                    box.Text = "soon";
                    using (Ui dialogs = Ui.CloseDialogs())
                    {
                        save.PerformClick();
                        Assert.Contains("Invalid Setting", dialogs.Closed);
                    }
                    Assert.Equal(1000, MasterMDI.ResetScannerTimeout);

                    // A valid value plus AdvancedUser lets Save close the form with OK and update
                    // MasterMDI's statics.
                    box.Text = "1500";
                    ((CheckBox)config.Controls.Find("AdvancedUser", true).Single()).Checked = true;
                    save.PerformClick();
                    Assert.Equal(DialogResult.OK, config.DialogResult);
                }
                Assert.Equal(1500, MasterMDI.ResetScannerTimeout);
                Assert.True(MasterMDI.AdvancedUser);
                // The static, the registry value and the loaded timeouts are put back to Setup's
                // values so later tests start alike.
                MasterMDI.AdvancedUser = false;
                using (DataSaver ds = new DataSaver())
                {
                    ds.SetInt("ResetScannerTimeout", 1000);
                }
                mdi.LoadTimeouts();
                App.Exit(mdi);
            });
        }
    }
}
