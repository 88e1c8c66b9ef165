/*
 * Takes the scanner from MasterMDI. When it is a BasicFRSScanner whose event file has a
 * "Statistics" section, builds one StatsCommands per entry, sorts them and lists them. Typed
 * commands are stripped of spaces and sent through SendSecureMessage, and each exchange is logged
 * and appended to the output box. Reading statistics fills each entry's result and redraws the
 * list, and the log buttons append the lines returned by the scanner's log methods.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Scanalyzer.Application_Forms;

namespace Scanalyzer
{
    /// <summary>
    /// Sends typed hex test-port commands to the connected scanner, reads its statistics and
    /// shows its event logs. The statistics' names and bytes come from the "Statistics" section of
    /// the scanner's event file.
    /// </summary>
    public partial class CommandConsole : Form
    {
        private Logger Log = null;
        private ScannerAbstraction Scanner = null;

        public readonly List<StatsCommands> Stats = new List<StatsCommands>();

        public CommandConsole()
        {
            InitializeComponent();
            Log = new Logger(this);
            Scanner = MasterMDI.GetMasterMDI.Scanner;

            // Any other scanner, or a missing section, leaves Stats empty.
            BasicFRSScanner frs = Scanner as BasicFRSScanner;
            if (frs != null && frs.EventFile != null && frs.EventFile.ContainsKey("Statistics"))
            {
                foreach (KeyValuePair<string, string> kvp in frs.EventFile["Statistics"])
                {
                    StatsCommands stat = new StatsCommands();
                    stat.Name = kvp.Value;
                    // Keys are hex byte numbers, e.g. "1A" gives 26; a key that is not one hex
                    // byte throws out of the constructor.
                    stat.value = byte.Parse(kvp.Key, NumberStyles.HexNumber);
                    Stats.Add(stat);
                }
            }
            // The sort relies on StatsCommands' own ordering.
            Stats.Sort();
            ShowStats();
        }

        /// <summary>
        /// Sends the hex command and returns the reply or the refusal text.
        /// </summary>
        public string SendCommand(string command)
        {
            string response = "";
            // Spaces are removed first, e.g. "01 02 0A" is sent as "01020A", and the reply comes
            // back through response.
            Scanner.SendSecureMessage(command.Replace(" ", ""), ref response);
            Log.Log("{0} -> {1}", command, response);
            OutputText.AppendText(command + " -> " + response + Environment.NewLine);
            return response;
        }

        public void ReadStats()
        {
            foreach (StatsCommands stat in Stats)
            {
                // This makes one scanner request per statistic, in list order. The results stay on
                // the entries, so ShowStats can redraw them.
                stat.result = Scanner.GetStat(stat.value);
            }
            ShowStats();
        }

        private void ShowStats()
        {
            StatsList.Items.Clear();
            foreach (StatsCommands stat in Stats)
            {
                // The byte is shown as two hex digits, and a statistic not yet read shows an empty
                // result.
                StatsList.Items.Add(new ListViewItem(new string[] { stat.Name, stat.value.ToString("X2"), stat.result ?? "" }));
            }
        }

        public void ShowLines(List<string> lines)
        {
            foreach (string line in lines)
            {
                OutputText.AppendText(line + Environment.NewLine);
            }
        }

        private void SendButton_Click(object sender, EventArgs e)
        {
            SendCommand(CommandText.Text);
        }

        private void CommandText_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                SendCommand(CommandText.Text);
                // Marking Enter as handled keeps the text box from processing it, and the command
                // text is left in place.
                e.Handled = true;
            }
        }

        private void StatsButton_Click(object sender, EventArgs e)
        {
            ReadStats();
        }

        private void EventLogButton_Click(object sender, EventArgs e)
        {
            ShowLines(Scanner.GetEventLog(false));
        }

        private void RawEventLogButton_Click(object sender, EventArgs e)
        {
            ShowLines(Scanner.GetEventLog(true));
        }

        private void EnhancedEventLogButton_Click(object sender, EventArgs e)
        {
            ShowLines(Scanner.GetEnhancedEventLog());
        }

        private void EnhancedStatsLogButton_Click(object sender, EventArgs e)
        {
            ShowLines(Scanner.GetEnhancedStatsLog());
        }
    }
}
