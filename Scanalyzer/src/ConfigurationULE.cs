using System;
using System.Collections.Generic;
using System.Text;

namespace Scanalyzer
{
    /// <summary>
    /// ULE Configuration Container.
    /// </summary>
    public class ConfigurationULE
    {
        public ULEVersion Version;
        public string ULEText = "";

        /// <summary>
        /// Only allow construction through a factory.
        /// </summary>
        ConfigurationULE()
        {
        }

        public ConfigurationULE Clone()
        {
            ConfigurationULE uleconfig = new ConfigurationULE();
            uleconfig.ULEText = this.ULEText;
            uleconfig.Version = this.Version;

            return uleconfig;
        }

        public IEnumerable< string > GetRecords()
        {
            /// generate header
            yield return GenerateHeader();
            
            /// Break into 32 byte chunks
            ushort chunksize = 32;
            // Device addresses for text start at 8 because the 8-byte header (ULE marker, length,
            // LF LF) occupies addresses 0-7; text offset is always address minus 8.
            ushort start = 8;
            int remaining = ULEText.Length;

            // Emits one 32-char record per chunk, the last possibly short; e.g. 70 chars gives
            // records at addresses 8, 40 and 72 with lengths 32, 32 and 6. Empty text yields only
            // the header.
            while ( remaining > 0 )
            {
                yield return GenerateRecord(start, chunksize);
                remaining -= chunksize;
                start += chunksize;
            }
        }

        /// <summary>
        /// Header record covers device bytes 0-7: interface 7FF8, address 0, length 8, then the
        /// four marker bytes, a two-byte buffer length and two LF bytes.
        /// </summary>
        string GenerateHeader()
        {
            StringBuilder sb = new StringBuilder();


            /// Set the interface.
            sb.Append("7FF8");

            /// Set the start address.
            sb.Append("0000");

            /// Set the length.
            sb.Append("0008");

            /// Add the Configuration Header marker.
            switch (Version)
            {
                case ULEVersion.ULEVersion1:
                    sb.Append("554C452A");
                    break;
                case ULEVersion.ULEVersion2:
                    sb.Append("554C4532");
                    break;
                // Any version other than the two known ones makes the whole record sequence fail
                // when enumerated.
                default:
                    throw new Exception("Invalid ULE Version.");
            }

            /// Specify the length of the ULE buffer. 
            sb.Append( (ULEText.Length +2).ToString("X4") );

            /// Add the final LF LF.
            sb.Append("0A0A");

            /// Add checksum.
            return (SupportFunctions.HexStringAddChecksum(sb.ToString()));
        }
        
        /// <summary>
        /// The address argument is a device address, not a text index; the text index is address
        /// minus 8.
        /// </summary>
        string GenerateRecord(ushort address, ushort length)
        {
            StringBuilder sb = new StringBuilder();


            /// Set the interface.
            sb.Append("7FF8");

            /// Set the start address.
            sb.Append(address.ToString("X4"));

            /// Clamp the length in case it is over.
            if ( address - 8 + length > ULEText.Length )
            {
                // Shortens the final chunk so Substring stays inside ULEText; e.g. 70 chars at
                // address 72 gives 70 - 64 = 6.
                length = (ushort) (ULEText.Length - (address - 8));
            }

            /// Set the length.
            sb.Append(length.ToString("X4"));

            /// Get the ULE substring. 
            string uledata = ULEText.Substring(address - 8, length);

            /// Set the data.
            sb.Append(
                SupportFunctions.StringToHEXAscii(
                uledata ) );

            return ( SupportFunctions.HexStringAddChecksum(sb.ToString()) );
        }

        /// <summary>
        /// Returns null only when the input text is null; otherwise the cleaned text is stored with
        /// the given version.
        /// </summary>
        public static ConfigurationULE LoadFromFile(string text, ULEVersion version)
        {
            /// Reduce the string to only valid ASCII + CRLF + LF.
            string loaded = ParseULEString(text);

            /// Check if legal.
            if (loaded == null)
                return null;

            ConfigurationULE ule = new ConfigurationULE();

            ule.ULEText = loaded;
            ule.Version = version;

            return ule;
        }
 
        public static string ParseULEString(string text)
        {
            if (text == null)
                return null;

            StringBuilder sb = new StringBuilder();
            
            /// Strip non-ascii bytes.
            foreach (char c in text)
            {
                // Keeps printable ASCII from space to tilde, plus CR, LF and tab; every other
                // character is dropped.
                if (c > '~' || c < ' ')
                {
                    if(!(c == '\r' || c == '\n' || c == '\t'))
                    continue;
                }

                sb.Append(c);
            }

            /// Sanity check. Okay to pad with \n because it is quite common
            /// after saving and alt-tabbing from a decent text editor to have \r\r, or even \n\n in the file
            int length = (4 - sb.Length % 4) % 4;
            // Appends LF characters up to the next multiple of 4; e.g. 10 chars gets 2 more to
            // make 12, and 11 chars gets 1 more.
            for (int i = 0; i < length; i++)
            {
                sb.Append('\n');
            }

            return sb.ToString();
        }

        public static ConfigurationULE ParseData(byte[] bytes)
        {
            try
            {
                // Eight bytes are the minimum for the marker, length and LF LF fields read below.
                if (bytes == null || bytes.Length < 8)
                    return null;

                ConfigurationULE ule = new ConfigurationULE();

                /// check ULE magic
                if (bytes[0] != 'U' || bytes[1] != 'L' || bytes[2] != 'E')
                    return null;

                /// Extract Version
                if (bytes[3] == '*')
                {
                    ule.Version = ULEVersion.ULEVersion1;
                }
                else if (bytes[3] == '2')
                {
                    ule.Version = ULEVersion.ULEVersion2;
                }
                else
                {
                    /// unknown version
                    return null;
                }

                /// Length, inclusive of the final CR LF
                ushort length = bytes[4];
                // Length is big-endian: bytes[4] is the high byte, bytes[5] the low byte.
                length = (ushort)((length << 8) | bytes[5]);

                /// Check Final field
                if (bytes[6] != '\n' || bytes[7] != '\n')
                    return null;

                /// Sanity check, 6 bytes header. 
                if (bytes.Length - 6 - length < 0)
                    return null;

                /// Strip the final CRLF and return text.
                ule.ULEText = Encoding.Default.GetString(bytes, 8, length - 2);

                return ule;
            }
            catch (Exception ex)
            {
                // Any exception while decoding, such as a length too short for the final strip, is
                // logged and reported as null like other bad input.
                Logger log = new Logger("ConfigurationULE");
                log.Error(ex);

                return null;
            }
        }

        public ushort ByteSize
        {
            // Cast to ushort, so text longer than 65535 chars wraps around.
            get { return (ushort)ULEText.Length; }
        }
    }
}
