/*
 * Fills the port list from the serial ports present and the baud list from a fixed table, then
 * sets every box from values stored in the "ComPort" DataSaver section. Each property reads or
 * writes that section through a fresh DataSaver that is disposed at once, and falls back to a
 * default when a value is missing. OkButton_Click writes all five settings back after checking
 * that the baud and data-bit texts are numbers.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Forms;

namespace Scanalyzer
{
    /// <summary>
    /// Chooses the COM port and, unless the dialog is limited to the port, its serial settings;
    /// all are kept through DataSaver under "ComPort".
    /// </summary>
    public partial class ComPortDialog : Form
    {
        private static readonly int[] BaudRates = { 9600, 19200, 38400, 57600, 115200 };

        public ComPortDialog()
        {
            InitializeComponent();
            foreach (string port in ValidComPorts)
            {
                PortBox.Items.Add(port);
            }
            foreach (int baud in BaudRates)
            {
                BaudBox.Items.Add(baud.ToString());
            }
            PortBox.Text = ComNumber;
            BaudBox.Text = BaudRate.ToString();
            DataBitsBox.Text = DataBits.ToString();
            // The stored number is used directly as an index, so it must be 0 to 2, matching the
            // item order No, Odd, Even Parity.
            ParityBox.SelectedIndex = Parity;
            StopBitsBox.SelectedIndex = StopBits;
        }

        public static List<string> ValidComPorts
        {
            get
            {
                List<string> ports = new List<string>(SerialPort.GetPortNames());
                // Default string sorting orders by text, so COM10 comes before COM2.
                ports.Sort();
                return ports;
            }
        }

        public string ComNumber
        {
            get { using (DataSaver ds = GetSetting()) { return ds.GetString("ComNumber", "COM1"); } }
            set { using (DataSaver ds = GetSetting()) { ds.SetString("ComNumber", value); } }
        }

        public int BaudRate
        {
            get { using (DataSaver ds = GetSetting()) { return ds.GetInt("BaudRate", 9600); } }
        }

        public byte DataBits
        {
            // Stored ints are cast to byte, so only values from 0 to 255 keep their value.
            get { using (DataSaver ds = GetSetting()) { return (byte)ds.GetInt("DataBits", 8); } }
        }

        /// <summary>
        /// As the DCB holds it: 0 none, 1 odd, 2 even.
        /// </summary>
        public byte Parity
        {
            get { using (DataSaver ds = GetSetting()) { return (byte)ds.GetInt("Parity", 0); } }
        }

        /// <summary>
        /// As the DCB holds it: 0 one, 1 one and a half, 2 two.
        /// </summary>
        public byte StopBits
        {
            get { using (DataSaver ds = GetSetting()) { return (byte)ds.GetInt("StopBits", 0); } }
        }

        private static DataSaver GetSetting()
        {
            return new DataSaver("ComPort");
        }

        /// <summary>
        /// True: only the port can be chosen.
        /// </summary>
        public void SetComPortOnly(bool portOnly)
        {
            // Disabled boxes are still saved on OK, with the values they were loaded with.
            BaudBox.Enabled = !portOnly;
            DataBitsBox.Enabled = !portOnly;
            ParityBox.Enabled = !portOnly;
            StopBitsBox.Enabled = !portOnly;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            int baud, bits;
            // Only the format is checked, so any integer baud rate or data-bit count is stored.
            if (!int.TryParse(BaudBox.Text, out baud) || !int.TryParse(DataBitsBox.Text, out bits))
            {
                MessageBox.Show("The baud rate and data bits must be numbers.", "Invalid Setting", MessageBoxButtons.OK);
                return;
            }
            using (DataSaver ds = GetSetting())
            {
                // The port text is stored as typed, even if it is not in the list.
                ds.SetString("ComNumber", PortBox.Text);
                ds.SetInt("BaudRate", baud);
                ds.SetInt("DataBits", bits);
                ds.SetInt("Parity", ParityBox.SelectedIndex);
                ds.SetInt("StopBits", StopBitsBox.SelectedIndex);
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
