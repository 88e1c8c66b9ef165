/*
 * Loads a scanner configuration from a .tex text file into FileConfig, starting from the scanner's
 * master configuration. Lines before one starting with "&" are header, from which "# ~" lines
 * become notes; after it, each line's first token is a hex record whose first four characters pick
 * an action and whose middle characters are the payload. DoAction applies each record: some codes
 * select the interface, one code is reassembled across several lines into a ULE block using the
 * ULE fields, and other codes become tags on the current interface.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Globalization;

namespace Scanalyzer
{
    class ConfigurationFileReader
    {
        /// <summary>
        /// Holds the result; replaced each time LoadAfile gets a file picked.
        /// </summary>
        public ConfigurationContainer FileConfig;
        /// <summary>
        /// Supplies ConfigManager, which names the container and provides the master configuration
        /// it starts from.
        /// </summary>
        ScannerAbstraction SA;

        // Read ULE
        List<byte> ULE = null;
        /// <summary>
        /// ULE_Length is the total announced by the first 7FF8 record and ULE_Count the running
        /// total compared with it; both, with ULE, carry over between DoAction calls until the
        /// block is complete.
        /// </summary>
        ushort ULE_Length = 0;
        ushort ULE_Count = 0;


        public ConfigurationFileReader(ScannerAbstraction sa)
        {
            SA = sa;
        }

        public bool LoadAfile()
        {
            OpenFileDialog dia = new OpenFileDialog();

            using (DataSaver ds = new DataSaver("FolderSaver"))
            {
                // The last folder used is remembered under CONFIG_READER, falling back to the
                // working directory.
                dia.InitialDirectory = ds.GetString("CONFIG_READER", Directory.GetCurrentDirectory());
                dia.Filter = "Config Files *.tex |*.tex";

                if (dia.ShowDialog() == DialogResult.OK)
                {
                    ds.SetString("CONFIG_READER", Path.GetDirectoryName(dia.FileName));
                    string displayName = Path.GetFileName(dia.FileName);
                    // A new container is built for each picked file and seeded with the master
                    // configuration, so the file's records are applied on top of it.
                    FileConfig = new ConfigurationContainer(SA.ConfigManager, displayName);

                    FileConfig.MergeOverwriteConfig(SA.ConfigManager.GetMasterConfiguration());
                    return ReadFile(dia.FileName);
                }

            }
            // Cancelling the dialog leaves FileConfig as it was and returns false.
            return false;
        }

        private bool ReadFile(string file)
        {
            if (file.Contains("\\"))
            {
                // The name starts after the last separator.
                FileConfig.ConfigurationName = file.Substring(file.LastIndexOf("\\") + 1);
            }
            else
            {
                FileConfig.ConfigurationName = file;
            }

            bool ret = false;
            string[] allLines = File.ReadAllLines(file);

            bool StartActions = false;
            // '#' is a separator too, so a trailing remark on a record line splits off and only
            // the first token is used.
            char[] expected = { ' ', '\t', '#' };
            foreach (string sorig in allLines)
            {
                string line = sorig;
                // Comment lines are skipped among the commands; in the header the "# ~" notes are
                // read below.
                if (line.StartsWith("#") && StartActions)
                {
                    continue;
                }
                if (StartActions)
                {
                    string[] parts = line.Split(expected, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length == 0)
                        continue;
                    string item = parts[0];
                    // Four action characters, at least two payload characters and two trailing
                    // characters are needed, so a token shorter than 8 is skipped.
                    if (item.Length < 8)
                        continue;

                    byte[] temp = null;

                    // The whole token must parse as hex; any other text throws out of ReadFile and
                    // LoadAfile, as nothing here catches it.
                    if (SupportFunctions.TryHexStringToByteArray(item, out temp))
                    {
                        string Action = item.Substring(0, 4);
                        // The payload drops the four action characters and the last two: for
                        // "AAAABBBBCC", Action is "AAAA" and bytes is "BBBB".
                        string bytes = item.Substring(4, item.Length - 6);

                        DoAction(Action, bytes);
                    }
                    else
                    {
                        throw new Exception("UNEXPECTED...");
                    }
                }
                else
                {
                    if (line.StartsWith("&"))
                    {
                        // Once "&" is seen the rest of the file is read as records; a file without
                        // it yields no records.
                        StartActions = true;
                    }
                    else if (line.StartsWith("# ~"))
                    {
                        // Remove(0, 4) drops "# ~" and the character after it, so "# ~ text" gives
                        // "text".
                        FileConfig.Notes.Add(line.Remove(0, 4));
                    }
                }
            }


            // Success is judged only by FullTagCount: zero tags counts as an invalid file and
            // brings up the message box.
            if (FileConfig.FullTagCount == 0)
            {
                ret = false;
            }
            else
            {
                ret = true;
            }

            if (!ret)
            {
                MessageBox.Show("Invalid Config File.", "Invalid Config File.", MessageBoxButtons.OK);
            }
            return ret;
        }

        private void DoAction(string Action, string bytes)
        {
            // action is the numeric code used for plain tags, while the switch compares the text,
            // so the cases match these exact spellings.
            ushort action = SupportFunctions.HexStringToShort(Action);
            byte[] data = SupportFunctions.HexStringToByteArray(bytes);
            ushort nextInterface = 0;

            switch (Action)
            {
                case "7FFD":
                case "7FFC":
                case "7FFF":
                    // These codes carry nothing to store and are ignored.
                    break;
                case "0001":
                case "7FFE":
                case "7FFB":
                    nextInterface = SupportFunctions.HexStringToShort(bytes);
                    // The interface changes only when the master configuration translates it to
                    // nonzero; otherwise the record goes to the interface already current.
                    if (FileConfig.ConfigMaster.TranslateInterface(nextInterface) != 0)
                    {
                        FileConfig.CurrentInterface = nextInterface;
                    }

                    byte[] tempBlock = new byte[2];
                    // A one-byte payload is widened to two with a leading zero, so {0x05} becomes
                    // {0x00, 0x05}; longer payloads keep only their first two bytes.
                    if (data.Length == 1)
                    {
                        tempBlock[0] = 0x00;
                        tempBlock[1] = data[0];
                    }
                    else
                    {
                        tempBlock[0] = data[0];
                        tempBlock[1] = data[1];
                    }
                    FileConfig[FileConfig.CurrentInterface] = new TagContainer(0x0001, tempBlock);
                    // 7FFE marks the file as Factory, and the other interface codes reaching this
                    // point mark it as User.
                    if (Action.CompareTo("7FFF") == 0)
                    {
                        FileConfig.Factory = true;
                        FileConfig.User = true;
                    }
                    else if (Action.CompareTo("7FFE") == 0)
                    {
                        FileConfig.Factory = true;
                    }
                    else // User
                    {
                        FileConfig.User = true;
                    }

                    break;

                case "7FF8":
                    // The first eight hex characters of the payload are skipped; the rest is this
                    // record's share of the block.
                    string dataBytes = bytes.Substring(8);
                    byte[] lastData = SupportFunctions.HexStringToByteArray(dataBytes);
                    if (ULE == null)
                    {
                        ULE = new List<byte>();
                        // On the first record, four hex characters at offset 8 of that share give
                        // the total length, and the count starts at 2 for that length field.
                        ULE_Length = ushort.Parse(dataBytes.Substring(8, 4), NumberStyles.HexNumber);
                        ULE_Count = 2; //For the lenth  in the header
                    }
                    else
                    {
                        // Later records add their byte count: with a total of 0x000A, a second
                        // record of 8 bytes brings the count from 2 to 10 and completes the block.
                        ULE_Count += (ushort)lastData.Length;
                    }
                    ULE.AddRange(lastData);

                    if (ULE_Length == ULE_Count)
                    {
                        // The gathered bytes are parsed as one block, then the state is reset so a
                        // later 7FF8 sequence starts fresh.
                        FileConfig.ULE = ConfigurationULE.ParseData(ULE.ToArray());
                        ULE = null;
                        ULE_Count = 0;
                        ULE_Length = 0;
                    }
                    break;

                default:
                    // Plain tags are kept only while an interface is current, that is nonzero.
                    if (FileConfig.CurrentInterface != 0)
                    {
                        FileConfig.SetInterfaceTagItem(FileConfig.CurrentInterface, new TagContainer(action, data));
                    }

                    break;
            }
        }

    }
}
