/*
 * Converts firmware data between S-record lines, ASCII-hex text and bytes. ParseHeader walks a hex
 * header through RemoveLengthReturnInt, which takes characters off the front of the string, and
 * makes one NSR per block. BlocktoAsciiHexArray packs a Block in the same field order. The Make
 * methods build S0 and S3 lines checksummed by GetCheckSumHex, and StripSRecord and GetAddress
 * take those lines apart again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Windows.Forms;

namespace FirmwareGenerator
{
    public class SupportFunctions
    {
        public const Int32 HEADER_SIZE = 16;
        /// <summary>
        /// Hex digits per block entry in ParseHeader: four 8-digit words and two 24-digit strings,
        /// 32 + 48 = 80.
        /// </summary>
        public const Int32 BLOCK_HEADER_SIZE = 80;

        /// <summary>
        /// Cuts the first length characters off s through ref and parses them as hex, so repeated
        /// calls read consecutive fields; "0000000A" with length 8 gives 10.
        /// </summary>
        public static int RemoveLengthReturnInt(ref string s, int length)
        {
            string p = s.Substring(0, length);
            s = s.Remove(0, length);
            return Int32.Parse(p, System.Globalization.NumberStyles.HexNumber);
        }

        /// <summary>
        /// Takes the srec file and fills the list of blocks. Each blocks will also have a header with it.
        /// </summary>
        /// <param name="_nsrs"></param>
        /// <param name="Header"></param>
        public static void ParseHeader(ref List<NSR> _nsrs, string Header)
        {
            if (_nsrs == null)
                throw new SystemException("NULL NSR LIST PASSED INTO FUNCTION PARSE HEADER");

            // The first 8 hex digits must match the start marker; otherwise a message box is shown
            // and an exception is thrown.
            int HeaderStart = RemoveLengthReturnInt(ref Header, 8);

            if (HeaderStart != 0x01010102)
            {
                MessageBox.Show("INVALID FILE FORMAT");
                throw new SystemException("INVALID FILE FORMAT.");
            }

            // Entries are appended to _nsrs without clearing it, and each block entry uses 80 hex
            // digits.
            int BlockCount = RemoveLengthReturnInt(ref Header, 8);
            for (int i = 0; i < BlockCount; i++)
            {
                NSR nsr = new NSR();
                int BlockSoftwareID = RemoveLengthReturnInt(ref Header, 8);

                // The first word packs four fields: bits 31-24 block type, 23-8 software ID, 7-2
                // hardware ID and 1-0 data format; 0x0212340D gives 2, 0x1234, 3 and 1.
                nsr.Header.BlockType = (int)((BlockSoftwareID & 0xFF000000) >> 24);
                nsr.Header.SoftwareID = (BlockSoftwareID & 0x00FFFF00) >> 8;
                nsr.Header.HardwareID = (BlockSoftwareID & 0x000000FC) >> 2;
                nsr.Header.DataFormat = BlockSoftwareID & 0x00000003;
                nsr.Header.CompressedDataLength = RemoveLengthReturnInt(ref Header, 8);
                nsr.Header.UnCompressedDataLength = RemoveLengthReturnInt(ref Header, 8);
                nsr.Header.BlockByteLength = RemoveLengthReturnInt(ref Header, 8);
                nsr.Header.SoftwareVersion = AsciiHexToAscii(Header.Substring(0, 24));
                Header = Header.Remove(0, 24);
                nsr.Header.ReservedData = AsciiHexToAscii(Header.Substring(0, 24));
                Header = Header.Remove(0, 24);
                _nsrs.Add(nsr);
            }
        }

        /// <summary>
        /// Takes the 'data' portion of the Srecord and returns it as a string
        /// Everything from the first S0 - S3 until the checksum
        /// Srec addresses are 4 bytes
        /// MUST OF THE CODE ASSUMES THAT THE SREC BEING USES IS INCLUDING 4BYTE ADDRESSES.
        /// SREC CODE IS THE SAME THROUGHOUT THE FW TOOLS.
        /// </summary>
        /// <param name="s">SRecord Line</param>
        /// <returns>data portion</returns>
        public static string StripSRecord(string s)
        {
            /* Take Everything From the front, counts blank spaces aswell as the front */
            /* 4 bytes (8 hex) for the address */
            string data = "";
            // S0 data starts after "S0", the length and a 2-byte address (8 characters). Comment
            // records from MakeCommentRecord have no checksum, so all the rest is kept, while
            // other S0 lines drop their 2 checksum digits.
            if (s.StartsWith("S0"))
            {
                if (s.Contains("0000FF "))
                {
                    data = s.Substring(8, s.Length - 8);

                }
                else
                {
                    data = s.Substring(8, s.Length - 8 - 2);
                }
            }
            else if (s.StartsWith("S3"))
            {
                // S3 and S7 have 4-byte addresses, so the data starts at 2 + 2 + 8 = 12.
                data = s.Substring(12, s.Length - 12 - 2);
            }
            else if (s.StartsWith("S7"))
            {
                data = s.Substring(12, s.Length - 12 - 2);
            }
            else
                throw new SystemException("ERROR: INVALID SRecord FORMAT.");
            return data;
        }

        /// <summary>
        /// Reads the address that follows the type and length: 4 hex digits for S0, 8 for S3 and
        /// S7, and -1 for any other type; 8-digit values from 0x80000000 up parse as negative.
        /// </summary>
        public static int GetAddress(string Srecord)
        {
            if (Srecord.StartsWith("S0"))
                return Int32.Parse(Srecord.Substring(4, 4), System.Globalization.NumberStyles.HexNumber);
            else if (Srecord.StartsWith("S3"))
                return Int32.Parse(Srecord.Substring(4, 8), System.Globalization.NumberStyles.HexNumber);
            else if (Srecord.StartsWith("S7"))
                return Int32.Parse(Srecord.Substring(4, 8), System.Globalization.NumberStyles.HexNumber);
            else
                return -1;
        }


        /// <summary>
        /// Adds the bytes modulo 256 and subtracts the sum from 255, giving the one's complement;
        /// {0x01, 0x02} gives 0xFC.
        /// </summary>
        private static byte GetCheckSum(byte[] b)
        {
            Byte checksum = new byte();

            for (int i = 0; i < b.Length; i++)
            {
                checksum = (byte)(checksum + b[i]);
            }
            checksum = (byte)(255 - checksum);
            return checksum;
        }

        public static byte[] StrToByteArray(string str)
        {
            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();

            List<byte> bs = new List<byte>(encoding.GetBytes(str));
            bs.Add(0x0D);
            bs.Add(0x0A);
            return bs.ToArray() ;
        }

        /// <summary>
        /// Sums little-endian 16-bit words with wraparound, so the byte count must be even. The sum
        /// is then negated so that words plus checksum total zero modulo 65536, and the bytes come
        /// back in platform order.
        /// </summary>
        public static byte[] GetCheckSum16Bit(List<byte> bytes)
        {
            Int16 _16BitChecksum = new Int16();

            for (int i = 0; i < bytes.Count; i += 2)
                _16BitChecksum += (Int16)(((bytes[i + 1] << 8 | bytes[i]) & 0xFFFF));

            _16BitChecksum = (Int16)(-_16BitChecksum & 0xFFFF);

            return BitConverter.GetBytes(_16BitChecksum);
        }

        public static byte[] intToByteArray(int value)
        {
            // Big-endian, so 0x01020304 becomes {1, 2, 3, 4}; ByteArraytoInt reverses this from
            // the first four bytes.
            byte[] bytes = new byte[4];
            bytes[0] = (byte)(value >> 24);
            bytes[1] = (byte)(value >> 16);
            bytes[2] = (byte)(value >> 8);
            bytes[3] = (byte)value;

            return bytes;
        }

        public static int ByteArraytoInt(byte[] value)
        {
            return (value[0] << 24) | (value[1] << 16) |
              (value[2] << 8) | value[3];
        }

        /// <summary>
        /// Uppercasing lets "0x" or "0X" be stripped before parsing, so "0x1a" gives 26.
        /// </summary>
        public static int HexStringToInt(string s)
        {
            return Int32.Parse(s.ToUpper().Replace("0X", ""), System.Globalization.NumberStyles.HexNumber);
        }

        public static string BlocktoAsciiHexArray(Block block)
        {
            // Mirrors ParseHeader's unpacking, with each field masked to its bit width so it
            // cannot spill into its neighbour.
            int blockword1 = ((block.BlockType & 0xFF) << 24) |
                ((block.SoftwareID & 0xFFFF) << 8) |
                ((block.HardwareID & 0x3F) << 2) |
                ((block.DataFormat & 0x3));

            List<byte> bytes = new List<byte>();

            bytes.AddRange(intToByteArray(blockword1));
            bytes.AddRange(intToByteArray(block.CompressedDataLength));
            bytes.AddRange(intToByteArray(block.UnCompressedDataLength));
            bytes.AddRange(intToByteArray(block.BlockByteLength));
            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
            // ParseHeader reads 24 hex digits for each of these strings, so a round trip needs
            // each to encode to exactly 12 bytes; they are not padded here.
            bytes.AddRange(encoding.GetBytes(block.SoftwareVersion));
            bytes.AddRange(encoding.GetBytes(block.ReservedData));

            string AsciiHexString = "";
            for (int i = 0; i < bytes.Count; i++)
                AsciiHexString += bytes[i].ToString("X2");
            return AsciiHexString;
        }

        /// <summary>
        /// Builds an S0 line whose payload is the raw text after an "FF " marker, padded to even
        /// length, with no checksum; StripSRecord recognises it by "0000FF ". For "AB" the data
        /// becomes "FF AB " and the line "S0050000FF AB ".
        /// </summary>
        public static string MakeCommentRecord(string data)
        {
            data = "FF " + data;
            if (data.Length % 2 == 1)
                data += " ";

            byte recordlength = (byte)((data.Length / 2) + 2);
            return "S0" + recordlength.ToString("X2") + "0000" + data;
        }
        public static string MakeS0Record(string data)
        {
            // The length byte counts the data bytes plus 2 address bytes and 1 checksum byte, and
            // the data must already be hex.
            byte recordlength = (byte)((data.Length / 2) + 3);
            string record = recordlength.ToString("X2") + "0000" + data;
            return "S0" + record + GetCheckSumHex(record);
        }

        /// <summary>
        /// For {0xAB} at address 0x100 the body is "0600000100AB", whose bytes sum to 0xB2, so the
        /// checksum is 0x4D and the line is "S30600000100AB4D".
        /// </summary>
        public static string MakeSrecord(byte[] HexData, int Address)
        {
            byte length = (byte)(HexData.Length + 4 + 1); /* add 4 bytes for address, add 1 for checksum */
            string hexdata = "";
            foreach (byte b in HexData)
                hexdata += b.ToString("X2");
            string srec = length.ToString("X2") + Address.ToString("X8") + hexdata;
            srec = "S3" + srec + GetCheckSumHex(srec);
            return srec;
        }

        public static string MakeSrecord(string AsciiHexData, int Address)
        {
            byte length = (byte)((AsciiHexData.Length / 2) + 4 + 1); /* add 4 bytes for address, add 1 for checksum */

            string srec = length.ToString("X2") + Address.ToString("X8") + AsciiHexData;
            srec = "S3" + srec + GetCheckSumHex(srec);
            return srec;
        }

        /// <summary>
        /// Sums the length, address and data hex pairs the same way as GetCheckSum and returns two
        /// uppercase hex digits; an odd length is reported on the console before summing.
        /// </summary>
        public static string GetCheckSumHex(string s)
        {
            byte checksum = new byte();

            if (s.Length % 2 != 0)
                Console.WriteLine("INVALIDE SRECORD, Line Length: {0} Record {1}", s.Length, s);

            for (int i = 0; i < s.Length; i += 2)
            {
                checksum += byte.Parse(s.Substring(i, 2), System.Globalization.NumberStyles.HexNumber);
            }
            checksum = (byte)(255 - checksum);
            return checksum.ToString("X2");
        }

        /// <summary>
        /// Each hex pair becomes one character with that code, and a trailing unpaired digit is
        /// ignored.
        /// </summary>
        public static string AsciiHexToAscii(string s)
        {
            string returnstring = "";
            byte hexv;
            for (int i = 0; i + 1 < s.Length; i += 2)
            {
                hexv = (byte)Int32.Parse(s.Substring(i, 2), System.Globalization.NumberStyles.HexNumber);
                returnstring += (char)hexv;
            }
            return returnstring;
        }

        public static string AsciiToAsciiHex(string s)
        {
            string returnstring = "";

            foreach (Char c in s)
                returnstring += ((byte)c).ToString("X2");
            return returnstring;
        }
        /// <summary>
        /// Keeps only the low byte of each character, unlike StrToByteArray, which uses UTF-8 and
        /// adds a line ending.
        /// </summary>
        public static byte[] StringToByteArray(string s)
        {
            List<byte> bytes = new List<byte>();

            foreach (Char c in s)
                bytes.Add((byte)c);

            return bytes.ToArray();
        }
        /// <summary>
        /// Parses consecutive hex pairs into bytes, so "0AFF" gives {0x0A, 0xFF}; s must have even
        /// length.
        /// </summary>
        public static List<byte> HexString_to_bytes(string s)
        {
            List<byte> bytes = new List<byte>();
            for (int i = 0; i < s.Length; i += 2)
            {
                string tmp = s.Substring(i, 2);
                bytes.Add(byte.Parse(tmp, System.Globalization.NumberStyles.HexNumber));
            }
            return bytes;
        }
    }
}
