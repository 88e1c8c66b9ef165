/*
 * Wraps a byte array as one message, which can be compared, tested for single-byte control
 * responses, read and written as big-endian fields, and shown as hex. Every member works on the
 * one shared field DataBytes. The byte[] and copy constructors keep the caller's array rather than
 * copying it, so changes made through one instance show in the other. Clone is the path that makes
 * an independent copy. The field accessors are virtual and protected, for derived types to use or
 * override at fixed offsets.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Scanalyzer
{
    public class ByteMessage : IDisposable
    {
        /// <summary>
        /// May be null: the default constructor and Dispose leave it so, but IsBEL, IsNAK, IsACK,
        /// Clone and ToSpacedString read its Length and so require it to be non-null.
        /// </summary>
        public byte[] DataBytes = null;

        public ByteMessage()
        {
            DataBytes = null;
        }

        public ByteMessage(int length)
        {
            DataBytes = new byte[length];
        }

        public ByteMessage(byte[] data_bytes)
        {
            DataBytes = data_bytes;
        }
        
        /// <summary>
        /// Shares im's array instead of copying it, so both instances read and write the same
        /// bytes.
        /// </summary>
        public ByteMessage(ByteMessage im)
        {
            DataBytes = im.DataBytes;
        }

        /// <summary>
        /// Returns -1 when either side is null or the lengths differ, 1 at the first differing
        /// byte, and 0 only on a full match; e.g. {1,2} vs {1,3} gives 1, while {1,2} vs {1,2,3}
        /// gives -1.
        /// </summary>
        public int CompareTo(byte[] data)
        {
            if ((data == null) || (DataBytes == null) || (DataBytes.Length != data.Length))
            {
                return -1;
            }
            else
            {
                for (int i = 0; i < DataBytes.Length; i++)
                {
                    if (DataBytes[i] != data[i])
                        return 1; // mismatch byte
                }
                
                return 0;
            }
        }

        /// <summary>
        /// Compare this ByteMessage instance to another ByteMessage instance
        /// </summary>
        /// <param name="bm">Target ByteMessage object reference</param>
        /// <returns>int; -1 if not comparable, 0 if match, 1 if mismatch</returns>
        public int CompareTo(ByteMessage bm)
        {
            // A bm whose DataBytes is null also yields -1, through the byte[] overload.
            if (bm == null)
                return -1;
            else
                return CompareTo(bm.DataBytes);
        }

        /// <summary>
        /// Property to determine if the message consists of a single byte BEL response character, 0x07
        /// </summary>
        /// <returns>bool</returns>
        public bool IsBEL
        {
            get
            {
                // Matches only a message of exactly one byte, so a longer message starting with
                // 0x07 returns false.
                if (DataBytes.Length == 1)
                {
                    if (DataBytes[0] == 0x07)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Property to determine if the message consists of a single byte NAK response character, 0x15
        /// </summary>
        /// <returns>bool</returns>
        public bool IsNAK
        {
            get
            {
                if (DataBytes.Length == 1)
                {
                    if (DataBytes[0] == 0x15)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Property to determine if the message consists of a single byte ACK response character, 0x06 or
        /// contains a "one time ACK" with STATUS_BLOCK "good read"
        /// 0x82 0x00 0x00 0x00 0x02 0x06 0x76
        /// </summary>
        /// <returns>bool</returns>
        public bool IsACK
        {
            get
            {
                // Unlike IsBEL and IsNAK, any length is accepted when the first byte is 0x06, so
                // {0x06, 0x41} counts as an ACK. The seven-byte form is checked only when the
                // first byte is not 0x06.
                if (DataBytes.Length > 0)
                {
                    // try for simple ACK first
                    if (DataBytes[0] == 0x06)
                    {
                        return true;
                    }

                    // try for full ACK next
                    if (DataBytes.Length == 7)
                    {
                        if (DataBytes[0] == 0x82 && DataBytes[1] == 0x00 && DataBytes[2] == 0x00 && DataBytes[3] == 0x00 && DataBytes[4] == 0x02
                                && DataBytes[5] == 0x06 && DataBytes[6] == 0x76)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Clone this instance of ByteMessage
        /// </summary>
        /// <returns>ByteMessage</returns>
        public ByteMessage Clone()
        {
            byte[] b = new byte[DataBytes.Length];
            DataBytes.CopyTo(b, 0);

            return new ByteMessage(b);
        }

        /*
         * Abstracted retrieval virtual functions.  Allows for polymorphic implementations
         */
        virtual protected byte GetByte(int offset) { return DataBytes[offset]; }
        virtual protected void SetByte(int offset, byte value) { DataBytes[offset] = value; }
        /// <summary>
        /// Big-endian: the byte at offset is the high byte, so 0x12 then 0x34 reads as 0x1234.
        /// offset+1 must lie inside DataBytes.
        /// </summary>
        virtual protected UInt16 GetUInt16(int offset) { 
            UInt16 temp = 0;
            temp |= (UInt16)(DataBytes[offset] << 8);
            temp |= (UInt16)DataBytes[offset + 1];
            return temp;
        }
        virtual protected void SetUInt16(int offset, UInt16 value) 
        { 
            DataBytes[offset] = (byte)(value >> 8);
            DataBytes[offset + 1] = (byte)value;
        }
        /// <summary>
        /// Reads four bytes big-endian as an unsigned value, so 0x00 0x00 0x01 0x02 gives 258.
        /// </summary>
        virtual protected UInt32 GetInt(int offset)
        {
            UInt32 temp = 0;
            temp |= (UInt32)(DataBytes[offset] << 24);
            temp |= (UInt32)(DataBytes[offset + 1] << 16);
            temp |= (UInt32)(DataBytes[offset + 2] << 8);
            temp |= (UInt32)DataBytes[offset + 3];
            return temp;
        }
        virtual protected void SetInt(int offset, UInt32 value)
        {
            DataBytes[offset] = (byte)(value >> 24);
            DataBytes[offset + 1] = (byte)(value >> 16);
            DataBytes[offset + 2] = (byte)(value >> 8);
            DataBytes[offset + 3] = (byte)value;
        }
        
        /// <summary>
        /// Each byte is widened to UInt64 before shifting, because C# masks an int shift count to
        /// five bits, so an int shifted by 56 would move by only 24.
        /// </summary>
        virtual protected UInt64 GetUInt64(int offset)
        {
            UInt64 temp = 0;
            temp |= (UInt64)DataBytes[offset] << 56;
            temp |= (UInt64)DataBytes[offset + 1] << 48;
            temp |= (UInt64)DataBytes[offset + 2] << 40;
            temp |= (UInt64)DataBytes[offset + 3] << 32;
            temp |= (UInt64)DataBytes[offset + 4] << 24;
            temp |= (UInt64)DataBytes[offset + 5] << 16;
            temp |= (UInt64)DataBytes[offset + 6] << 8;
            temp |= (UInt64)DataBytes[offset + 7];
            return temp;
        }
        /// <summary>
        /// Inverse of GetUInt64: it writes the most significant byte at offset and the least at
        /// offset+7.
        /// </summary>
        virtual protected void SetUInt64(int offset, UInt64 value)
        {
            DataBytes[offset] = (byte)(value >> 56);
            DataBytes[offset + 1] = (byte)(value >> 48);
            DataBytes[offset + 2] = (byte)(value >> 40);
            DataBytes[offset + 3] = (byte)(value >> 32);
            
            DataBytes[offset + 4] = (byte)(value >> 24);
            DataBytes[offset + 5] = (byte)(value >> 16);
            DataBytes[offset + 6] = (byte)(value >> 8);
            DataBytes[offset + 7] = (byte)value;
        }

        /// <summary>
        /// Returns a new array, so later changes to DataBytes do not affect it. offset+length must
        /// not exceed DataBytes.Length.
        /// </summary>
        virtual protected byte[] GetBytes(int offset, int length)
        {
            byte[] temp = new byte[length];

            for (int i = 0; i < length; i++)
                temp[i] = DataBytes[offset + i];

            return temp;
        }

        /// <summary>
        /// value must hold at least length bytes; only the first length are copied.
        /// </summary>
        virtual protected void SetBytes(int offset, byte[] value, int length)
        {
            for (int i = 0; i < length; i++)
                DataBytes[offset + i] = value[i];
        }

        /// <summary>
        /// Each char is truncated to its low 8 bits, and no padding is written, so value must have
        /// at least length characters.
        /// </summary>
        virtual protected void SetString(int offset, string value, int length)
        {
            for (int i = 0; i < length; i++)
            {
                DataBytes[offset + i] = (byte)value[i];
            }
        }

        /// <summary>
        /// Maps each byte to the char with the same code.
        /// </summary>
        virtual protected string GetString(int offset, int length)
        {
            StringBuilder s = new StringBuilder(length);

            for (int i = 0; i < length; i++)
            {
                s.Append((char)DataBytes[offset + i]);
            }

            // NUL padding becomes spaces and is not trimmed, so a field of "AB" followed by two
            // NULs reads as "AB  ".
            s.Replace((char)0x00, ' '); // replace "null" character with space

            return s.ToString();
        }

        /// <summary>
        /// Overrides the ToString method
        /// </summary>
        /// <returns>An HEX data of the subclassed packet</returns>
        public override string ToString()
        {
            // Unlike ToSpacedString, a null array yields the text "<NULL>" instead of an
            // exception.
            string hexString = "";
            // convert packet's data into hex
            
            if (DataBytes != null)
            {
                hexString = SupportFunctions.ByteArraytoHexString(DataBytes);
            }
            else
            {
                hexString = "<NULL>";
            }

            return hexString;
        }
        
        public virtual string ToSpacedString()
        {
            string hexString = "";
            // convert packet's data into hex
            hexString = SupportFunctions.ByteArraytoHexString(DataBytes);

            StringBuilder sb = new StringBuilder();
            // Walks the hex text two characters at a time. The test at 273 is always true inside
            // the loop, so every pair, including the last, is followed by a space: "0A1B" becomes
            // "0A 1B ".
            for (int i = 0; i < (hexString.Length - 1); i += 2)
            {
                sb.Append(hexString.Substring(i, 2));
                if (i + 1 < hexString.Length)
                {
                    sb.Append(" ");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Clears only this instance's reference; another ByteMessage built from the same array
        /// still holds and can use it.
        /// </summary>
        public void Dispose()
        {
            DataBytes = null;
        }
    }
}
