/*
 * Turns files into lists of device command messages. GetConfigurationFile reads text lines. Its
 * result starts with ClearConfigurationArea(2), and each data line between the first line
 * beginning with '&' and a line beginning with '$' becomes a WriteConfig message. A single
 * unparsable data line makes the whole result null. GetFirmwareFile trims leading and trailing
 * 0xFF bytes from a binary image. BreakBinFileIntoCommands then pads it and emits one 256-byte
 * ProgramDevice message per chunk, addressed from the first block typed 'P'.
 */
using System;
using System.Collections.Generic;
using Scanalyzer.TestPortCommandsNameSpace;
using System.Windows.Forms;
using System.IO;
using Scanalyzer.BootCommandsNameSpace;

namespace Scanalyzer
{
    public class FileLoader
    {
        public static List<ByteMessage> GetConfigurationFile(String Filename)
        {
            List<String> lines = new List<string>(File.ReadAllLines(Filename));
            List<ByteMessage> myCmdList = new List<ByteMessage>();

            // Added before any parsing, so a file with no data lines still yields a one-item list.
            myCmdList.Add(new ClearConfigurationArea((byte)2));
            bool GoodCompare = false;
            for (int count = 0; count < lines.Count; count++)
            {
                // Empty lines are skipped in every section.
                if (lines[count].Length > 0)
                {
                    if (GoodCompare == false)
                    {
                        // Lines before the first '&' are ignored, and so is the '&' line itself.
                        if (lines[count][0] == '&') GoodCompare = true;
                    }
                    else
                    {
                        if (lines[count][0] == '#')
                        {
                            //No processing necessary
                        }
                        else if (lines[count][0] == '$')
                        {
                            // Lines after '$' are never read; without a '$' parsing runs to the
                            // end of the file.
                            break;
                        }
                        else
                        {
                            ByteMessage bm = FileLoader.MakeConfigRecord(lines[count]);
                            if (null == bm)
                            {
                                // One bad record discards the whole list, so the caller gets null
                                // rather than a partial configuration.
                                return null;
                            }
                            myCmdList.Add(bm);
                        }
                    }
                }
            }
            return myCmdList;
        }
        private static ByteMessage MakeConfigRecord(String s)
        {
            ByteMessage bm = null;
            char[] split_characters = new char[] { ' ', '\t' };

            try
            {
                // Only the first whitespace-separated field is used.
                String[] w = s.Split(split_characters, StringSplitOptions.RemoveEmptyEntries);
                String BootAddress = w[0];
                // Layout: 4 hex characters of address, then data, then 2 characters of checksum.
                // For example, "0010AABB5C" gives "0010", "AABB" and "5C".
                String SAddress = BootAddress.Substring(0, 4);
                String BytesSection = BootAddress.Substring(4, BootAddress.Length - 6);
                String CksumSection = BootAddress.Substring(BootAddress.Length - 2);

                UInt16 ConfigAddress = SupportFunctions.HexStringToShort(SAddress);
                byte[] ConfigBytes = SupportFunctions.HexStringToByteArray(BytesSection);
                byte CKS = SupportFunctions.HexStringToByte(CksumSection);

                bm = new WriteConfig(ConfigAddress, ConfigBytes);
            }
            catch (SystemException)
            {
                // A field shorter than 6 characters makes Substring throw, for example 5
                // characters gives a length of -1, and that is reported as null.
                bm = null;
            }
            return bm;
        }

        public static List<ByteMessage> GetFirmwareFile(InterfaceParameters IfParams, String filename)
        {
            List<byte> firmware_to_download = new List<byte>(File.ReadAllBytes(filename));

            // Example: FF FF 12 34 FF becomes 12 34 FF after this loop and 12 34 after the next.
            // An image made entirely of 0xFF has no non-0xFF byte, so both loops leave it
            // unchanged.
            for (int idx = 0; idx < firmware_to_download.Count; idx++)
            {
                if (firmware_to_download[idx] != 0xff)
                {
                    firmware_to_download.RemoveRange(0, idx);
                    // Pushes idx past the end so the loop stops after the first trim.
                    idx = firmware_to_download.Count;
                }
            }
            for (int idx = firmware_to_download.Count - 1; idx >= 0; idx--)
            {
                if (firmware_to_download[idx] != 0xff)
                {
                    firmware_to_download.RemoveRange(idx + 1, firmware_to_download.Count - (idx + 1));
                    // Stops the backward loop after the single trailing trim.
                    idx = -1;
                }
            }
            return BreakBinFileIntoCommands(firmware_to_download, IfParams);
        }

        public static List<ByteMessage> BreakBinFileIntoCommands(List<byte> flash_file, InterfaceParameters IfParams)
        {
            List<ByteMessage> myCmds = new List<ByteMessage>();

            UInt16 bytes_to_write_out = 256;
            // Pads with 0xFF to a multiple of 256; for example, 300 bytes become 512. An empty
            // list gets no padding and produces no commands.
            while (flash_file.Count % bytes_to_write_out != 0)
            {
                flash_file.Add((byte)0xff);
            }
            // Stays 0 if no block is typed 'P'.
            UInt32 Start_Address = 0;

            for (int i = 0; i < IfParams.NumberOfBlocksInDevice; i++)
            {
                if (IfParams.BlockType[i] == (byte)'P')
                {
                    Start_Address = (UInt32)IfParams.StartAddresses[i];
                    i = IfParams.NumberOfBlocksInDevice + 1; // Exit out
                    break;
                }
            }

            // Address and index advance together, so a 512-byte image starting at S gives chunks
            // at S and S+256.
            for (int idx = 0; idx < flash_file.Count; idx += bytes_to_write_out, Start_Address += bytes_to_write_out)
            {
                // After padding, the else branch also takes exactly 256 bytes, so every chunk has
                // that size.
                if (idx + bytes_to_write_out < flash_file.Count)
                {
                    myCmds.Add(new ProgramDevice(flash_file.GetRange(idx, bytes_to_write_out).ToArray(), Start_Address));
                }
                else
                {
                    myCmds.Add(new ProgramDevice(flash_file.GetRange(idx, flash_file.Count - idx).ToArray(), Start_Address));
                }
            }
            return myCmds;
        }
    }
}
