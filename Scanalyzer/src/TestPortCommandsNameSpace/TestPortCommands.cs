/*
 * Builds the frames sent to the scanner's test port and decodes the frames it returns. A command
 * frame is a header byte, a size field, a two-byte command, data and a trailing checksum.
 * TestPortCommands subclasses give offsets as in the one-byte-size layout, and the overridden
 * accessors shift them by ExtraBytes, which the static ExtendedPortMode sets to 3 for a four-byte
 * size field. Nearly every field setter refreshes the checksum, so the last field written leaves
 * the frame consistent. TestPortResponce picks its shift per reply from the header byte, and its
 * subclasses read typed values at fixed offsets after the size field.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;

namespace Scanalyzer.TestPortCommandsNameSpace
{
    /// <summary>
    /// Defines a test port command.
    /// This is a helper class, which keeps track of the length of the test port command.
    /// </summary>
    public class TestPortCommands : AlrevikMessage
    {
        /// <summary>
        /// Commands use HeaderWrite or ExtendedHeaderWrite depending on the mode. A reply whose
        /// first byte equals ExtendedHeaderRead is read with the four-byte size layout.
        /// </summary>
        public const byte HeaderWrite = 0x01;
        public const byte ExtendedHeaderWrite = 0x81;
        public const byte HeaderRead = 0x02;
        public const byte ExtendedHeaderRead = 0x82;

        // static settings to allow for extended format packets.
        private static uint _MAX_DATA_BYTES = 250;
        /// <summary>
        /// Holds 250 in short mode and uint.MaxValue - 8 in extended mode. It changes only through
        /// the ExtendedPortMode setter.
        /// </summary>
        public static uint MAX_DATA_BYTES { get { return _MAX_DATA_BYTES; } }
        private static bool _ExtendedPortMode = false;
        /// <summary>
        /// Static, so switching it changes the layout of every TestPortCommands instance at once.
        /// ExtraBytes is read on each accessor call, so a frame built in one mode is read with the
        /// other mode's offsets after a switch. Set it before building the commands that must use
        /// it.
        /// </summary>
        public static bool ExtendedPortMode
        {
            get { return _ExtendedPortMode; }
            set {
                _ExtendedPortMode = value;
                if(value)
                {
                    ExtraBytes = 3;
                    _MAX_DATA_BYTES = uint.MaxValue - 8;
                }
                else
                {
                    ExtraBytes = 0;
                    _MAX_DATA_BYTES = 250;
                }
            }
        }
        /// <summary>
        /// The four-byte size field takes three more bytes than the one-byte field, which pushes
        /// the command, the data and everything after them back by 3.
        /// </summary>
        protected static int ExtraBytes = 0; // 3 in Extended Port Mode.

        /// <summary>
        /// No layout is rebuilt here. The accessors below read the wrapped bytes with whatever
        /// ExtraBytes is current.
        /// </summary>
        public TestPortCommands(AlrevikMessage data_packet) : base(data_packet) { }

        // length is the number of data bytes.
        /// <summary>
        /// Basic Constructor for test port commands which allows for setting the command and length of the command.
        /// The command and length should have been checked agains the commands without this information.
        /// </summary>
        /// <param name="_Command">The ushort representing the command to be sent to the scanner, such as 0x0008. </param>
        /// <param name="length">Total data bytes for the command, such as 2 for the previous command.</param>
        protected TestPortCommands(ushort _Command, int length) : base( 2 /*header & length*/ + length + 3 /*command+checksum+extrabytes*/ + ExtraBytes)
        {
            // The buffer holds header, size, two command bytes, length data bytes and the
            // checksum, plus 3 in extended mode. Size counts only the command, data and checksum.
            // For example, ReadConfig (length 2) gives a 7-byte frame with Size 5, or a 10-byte
            // frame in extended mode.
            if (ExtendedPortMode)
            {
                    Header = ExtendedHeaderWrite;
                    // Stored as an int through the four-byte size field, so no byte cast is needed
                    // here.
                    Size = 2 + length + 1; // $checksum
                    Command = _Command;
            }
            else
            {
                Header = HeaderWrite;
                // Cast to byte because the short size field is one byte; a Size above 255 would
                // wrap.
                Size = (byte)(2 + length + 1); // $checksum
                Command = _Command;
            }
        }

        /// <summary>
        /// Creates a test port command with the content of the contents array, assumes that the raw data being sent is already containted in the contents array.
        /// That data should be 0x02 [len(1 byte)] [Command(2 bytes)] [Command Data...] But, the checksum should also be 0x02 [len(1 byte)] [Command(2 bytes)] [Command Data...] [Checksum(1 byte)],
        /// so that this constructor is able to adequately find a checksum.
        /// </summary>
        /// <param name="contents">The string of bytes that is to be sent to the device.</param>
        public TestPortCommands(byte[] contents) : base(contents.Length + 3 /*header & length & checksum*/ + ExtraBytes) {

            // Here contents are the command bytes followed by their data, without header, size or
            // checksum; the buffer adds those three bytes plus ExtraBytes. For example, { 0x00,
            // 0x09, 0x01 } gives a 6-byte short frame: header, Size 4, the three bytes, then the
            // checksum.
            if (ExtendedPortMode)
            {
                    Header = ExtendedHeaderWrite;
                    Size = contents.Length + 1;
            }
            else
            {
                Header = HeaderWrite;
                Size = (byte)(contents.Length + 1);
            }

            // Writes DataBytes directly from just past the size field, so the bytes keep the order
            // given. This is how the split ushort arguments below end up high byte first.
            for (int ii = 0; ii < contents.Length; ii++)
            {
                DataBytes[ii + 2 + ExtraBytes] = contents[ii];
            }
            // Recomputed after the copy, because the Header and Size setters above ran before the
            // payload was present.
            CalcAndStoreCheckSum();
        }

        #region Old ByteMessage Accessors that go from data bytes.
        /// <summary>
        /// Subclass offsets are counted in the short layout, with 2 for the command and 4 for the
        /// first data byte. Each accessor adds ExtraBytes, so the same offsets land past the wider
        /// size field in extended mode.
        /// </summary>
        protected override byte GetByte(int offset) { return base.GetByte(offset + ExtraBytes); }

        protected override void SetByte(int offset, byte value) { base.SetByte(offset + ExtraBytes, value); }

        protected override byte[] GetBytes(int offset, int length) { return base.GetBytes(offset + ExtraBytes, length); }

        protected override void SetBytes(int offset, byte[] value, int length) { base.SetBytes(offset + ExtraBytes, value, length); }

        protected override ushort GetUInt16(int offset) { return base.GetUInt16(offset + ExtraBytes); }

        protected override void SetUInt16(int offset, ushort value) { base.SetUInt16(offset + ExtraBytes, value); }

        protected override uint GetInt(int offset) { return base.GetInt(offset + ExtraBytes); }

        protected override void SetInt(int offset, uint value) { base.SetInt(offset + ExtraBytes, value); }

        protected override void SetString(int offset, string value, int length) { base.SetString(offset + ExtraBytes, value, length); }

        protected override string GetString(int offset, int length) { return base.GetString(offset + ExtraBytes, length); }

        protected override void SetUInt64(int offset, ulong value) { base.SetUInt64(offset + ExtraBytes, value); }

        protected override ulong GetUInt64(int offset) { return base.GetUInt64(offset + ExtraBytes); }
        #endregion
        
        /// <summary>
        /// Returns only the bytes that pertain to this message, this removes initial information (that is, [SOH] [Size] [Command 1] [Command 2]) and checksum information(typically the last byte).
        /// </summary>
        /// <returns>Returns only the bytes of the payload of the message, with all the trailings and headings removed.</returns>
        public byte[] GetDataBytes()
        {
            // A buffer too short to hold a byte past the size field is returned whole, as a copy.
            if (DataBytes.Length < 3 + ExtraBytes)
                return (byte[])DataBytes.Clone();

            // Takes Size - 1 bytes from just after the size field: the command and its data,
            // without the checksum. For example, ReadConfig with Size 5 yields 4 bytes, the
            // command followed by the config item.
            byte[] Bytes = new byte[Size - 1]; // Remove 1 for the checksum offset.

            for (int ii = ExtraBytes + 2, jj = 0; jj < Bytes.Length; ii++, jj++)
            {
                Bytes[jj] = DataBytes[ii];
            }

            return Bytes;
        }
        /// <summary>
        /// Renders hex pairs separated by single spaces, such as "00 09 01". The trailing space is
        /// removed unconditionally, so at least one byte is needed.
        /// </summary>
        public override string ToSpacedString()
        {
            byte[] bytes = GetDataBytes();
            StringBuilder Message = new StringBuilder();

            foreach (byte B in bytes)
            {
                Message.Append(B.ToString("X2") + " ");
            }
            Message.Remove(Message.Length - 1, 1);
            return Message.ToString();
        }

        #region Byte Messages that rely on the position definitions.
        /// <summary>
        /// Header and Size use the base accessors with unshifted offsets, since they sit in front
        /// of the widened size field. Command goes through the shifted override.
        /// </summary>
        public byte Header
        {
            get { return base.GetByte(0); }
            set
            {
                base.SetByte(0, value);
                CalcAndStoreCheckSum();
            }
        }
        /// <summary>
        /// Reads four bytes at offset 1 when ExtraBytes is nonzero and one byte otherwise. The
        /// choice follows the static mode at the time of the call, not this frame's header byte.
        /// </summary>
        public int Size {
            get {
                if(ExtraBytes > 0)
                    return (int)base.GetInt(1);
                else return base.GetByte(1);
            }
            set
            { 
                if(ExtraBytes > 0)
                    base.SetInt(1, (uint) value); 
                else
                {
                    base.SetByte(1, (byte)value);
                }
                CalcAndStoreCheckSum();
            }
        }
        /// <summary>
        /// Goes through the shifted accessor, so the command sits at buffer offset 2 in short mode
        /// and at 5 in extended mode.
        /// </summary>
        public ushort Command
        {
            get { return GetUInt16(2); }
            set
            {
                SetUInt16(2, value);
                CalcAndStoreCheckSum();
            }
        }
        #endregion
    }


    #region Concrete Commands
    /// <summary>
    /// Built through the byte[] constructor, so this frame uses whatever mode is current when it is
    /// created. ExtendedPortMode itself is not changed here.
    /// </summary>
    public class EnterTestPortExtendedMode : TestPortCommands
    {
        public EnterTestPortExtendedMode() : base(new byte[] { 0x00, 0x09, 0x01 }) { }
    }
    public class ExitTestPortExtendedMode : TestPortCommands
    {
        public ExitTestPortExtendedMode() : base(new byte[] { 0x00, 0x09, 0x02 }) { }
    }


    /// <summary>
    /// After the command comes a two-byte config item at offset 4, then the value from offset 6 up
    /// to the checksum. For example, WriteConfig(1, { 0x00 }) makes an 8-byte short frame with Size
    /// 6.
    /// </summary>
    public class WriteConfig : TestPortCommands
    {
        public WriteConfig( TestPortCommands tpc ) : base( tpc ) { }

        /// <summary>
        /// Writes the configuration tag ConfigItem with the value ConfigValue.  For example, TAG 1 (ConfigItem) which is the scan mode,
        /// is set to on demand with the value 0, because that is what the value '0' correlates to.
        /// </summary>
        /// <param name="config_item">The Item to set, such as Scan Mode (Tag 1).</param>
        /// <param name="config_value">The value to set the Configuration Item to.</param>
        public WriteConfig(ushort config_item, byte[] config_value) : base(0x0010, 2 + config_value.Length)
        {
            // The item is written first, then the value. Each setter refreshes the checksum, so
            // the last one leaves it valid.
            this.ConfigItem = config_item;
            this.ConfigValue = config_value;
        }

        #region New Byte Messages that rely on position definitions
        public ushort ConfigItem
        {
            get { return GetUInt16(4); }
            set { SetUInt16(4, value);
            CalcAndStoreCheckSum();
            }
        }
        public byte[] ConfigValue
        {
            // Indexes DataBytes directly, so the ExtraBytes shift is added by hand. It stops
            // before the last byte, the checksum, and so returns every byte the constructor set
            // aside for the value.
            get{
                List<byte> Values = new List<byte>();
                for(int ii = 6 + TestPortCommands.ExtraBytes; ii < DataBytes.Length - 1; ii++)
                {
                    Values.Add(DataBytes[ii]);
                }
                return Values.ToArray();
            }
            set{
                // Array.CopyTo throws ArgumentException when the value does not fit. A value no
                // longer than the one given to the constructor fits in front of the checksum.
                value.CopyTo(DataBytes, 6 + TestPortCommands.ExtraBytes);
                CalcAndStoreCheckSum();
            }
        }
        // helper methods to get different data packet types.
        public byte ConfigValueByte 
        {
            // These are typed views of the same value slot at offset 6, and only as many bytes as
            // the value was built with belong to it. ConfigValueShort therefore needs a two-byte
            // value, which WriteInterface provides.
            get { return GetByte(6); }
            set { SetByte(6, value); CalcAndStoreCheckSum(); }
        }
        public ushort ConfigValueShort
        {
            get { return GetUInt16(6); }
            set { SetUInt16(6, value); CalcAndStoreCheckSum(); }
        }
        public int ConfigValueInt
        {
            get { return (int) GetInt(6); }
            set { SetInt(6, (uint) value); CalcAndStoreCheckSum(); }
        }
        #endregion
    }
    /// <summary>
    /// The data is only the two-byte config item at offset 4, which gives Size 5.
    /// </summary>
    public class ReadConfig : TestPortCommands {
        public ReadConfig(TestPortCommands tpc) : base(tpc) { }

        /// <summary>
        /// Reads the configuration Item, such as the interface, or the ULE.
        /// </summary>
        /// <param name="config_item">The configuration tag to return, such as the interface (Tag 0 or 1)</param>
        public ReadConfig(ushort config_item) : base(0x0011, 2){
            this.ConfigItem = config_item;
        }
        
        #region Byte Messages that rely on Position Definitions
        public ushort ConfigItem
        {
            get { return GetUInt16(4); }
            set { SetUInt16(4, value); CalcAndStoreCheckSum(); }
        }
        #endregion
    }

    /// <summary>
    /// Commands with no data make a 5-byte short frame: header, Size 3, the two command bytes and
    /// the checksum.
    /// </summary>
    public class CopyCurrentToUser : TestPortCommands 
    {
        public CopyCurrentToUser() : base(0x0012, 0x00) { }
    }   //Copy the current into the user area
    public class CopyCurrentToFactory : TestPortCommands 
    {
        public CopyCurrentToFactory() : base(0x0015, 0x00) { }
    }

    public class ResetScanner : TestPortCommands 
    { 
        public ResetScanner() : base(0x001a, 0x00) { }
    }

    public class GetStatus : TestPortCommands 
    {
        public GetStatus() : base(0x0020, 0x00) { }
    }
    public class EnterBootloaderMode : TestPortCommands 
    {
        public EnterBootloaderMode() : base(0x0047, 0x00) { }
    }

    public class ReadVersionShort : TestPortCommands 
    {
        public ReadVersionShort() : base(0x001b, 0x00) { }
    }

    public class ReadVersion : TestPortCommands 
    {
        public ReadVersion() : base(0x011b, 0x00) { }
    }


    public class ClearConfigurationArea : TestPortCommands
    {
        /// <summary>
        /// One argument byte at offset 4. The parameterless form sends 0x00, and the two subclasses
        /// below send 0x01 and 0x02.
        /// </summary>
        public ClearConfigurationArea() : base(0x0018, 0x01) { ClearConfigArgument = 0x00; }
        public ClearConfigurationArea(byte Argument) : base(0x0018, 0x01) { ClearConfigArgument = Argument; }

        #region Byte Messages that rely on position definitions
        public byte ClearConfigArgument
        {
            get { return GetByte(4); }
            set { SetByte(4, value); CalcAndStoreCheckSum(); }
        }
        #endregion
    }             //Clear the config area
    public class ClearCurrentAndUser : ClearConfigurationArea { public ClearCurrentAndUser() : base(0x01) { } }
    public class ClearFactoryAndCurrent : ClearConfigurationArea { public ClearFactoryAndCurrent() : base(0x02) { } }

    public class ReadMemory : TestPortCommands
    {
        /// <summary>
        /// Read the selected device, possibly in multiple byte chunks.
        /// </summary>
        /// <param name="_Address">The Start address to begin from.</param>
        /// <param name="_Length">The mumber of chunks to read.</param>
        public ReadMemory(uint _Address, byte _Length) : base(0x0132, 6)
        {
            // Six data bytes: the address at offsets 4 to 7, ByteSize at 8 and Length at 9.
            // ByteSize's setter does not refresh the checksum; the constructor sets Length after
            // it, and that setter does. Keep this order when changing the constructor.
            this.Address = _Address;
            this.ByteSize = 0x01;
            this.Length = _Length;
        }

        #region Byte Messages that rely on positioning definitions.
        public uint Address
        {
            get { return GetInt(4); }
            set { SetInt(4, value); CalcAndStoreCheckSum(); }
        }
        public byte ByteSize
        {
            get { return GetByte(8); }
            set { SetByte(8, value); }
        }
        /// <summary>
        /// Length of the chunks in bytes.
        /// </summary>
        public byte Length
        {
            get { return GetByte(9); }
            set { SetByte(9, value); CalcAndStoreCheckSum(); }
        }
        #endregion
    }

    /// <summary>
    /// The address sits at offsets 4 to 7 and the data from offset 8. Each constructor sizes the
    /// frame as 4 plus the data width, so the int form gives 8 data bytes and Size 11. The short
    /// form is stored through a ushort cast, which keeps its bit pattern. The array form copies
    /// with SetBytes and then refreshes the checksum explicitly.
    /// </summary>
    public class WriteMemory : TestPortCommands
    {
        // various helpers. byte data
        public WriteMemory(uint _Address, byte Data) : base(0x0138, 4 + 1) { Address = _Address; DataByte = Data; }
        // short data
        public WriteMemory(uint _Address, short Data) : base(0x0138, 4 + 2) { Address = _Address; DataShort = (ushort)Data; }
        // int data
        public WriteMemory(uint _Address, int Data) : base(0x0138, 4 + 4) { Address = _Address; DataInt = Data; }
        // byte array data
        public WriteMemory(uint _Address, byte[] Data) : base(0x0138, 4 + Data.Length) { Address = _Address; SetBytes(8, Data, Data.Length); CalcAndStoreCheckSum(); }

        #region Byte Messages that rely on position definitions
        public uint Address
        {
            get { return GetInt(4); }
            set { SetInt(4, value); CalcAndStoreCheckSum(); }
        }
        public byte DataByte
        {
            get { return GetByte(8); }
            set { SetByte(8, value); CalcAndStoreCheckSum(); }
        }
        public ushort DataShort
        {
            get { return GetUInt16(8); }
            set { SetUInt16(8, value); CalcAndStoreCheckSum(); }
        }
        public int DataInt
        {
            get { return (int) GetInt(8); }
            set { SetInt(8, (uint) value); CalcAndStoreCheckSum(); }
        }
        public byte[] DataArray
        {
            get
            {
                List<byte> Array = new List<byte>();
                // Reads DataBytes directly with the shift added by hand, from the first data byte
                // up to the checksum.
                for(int ii = 8 + ExtraBytes; ii < this.DataBytes.Length - 1; ii++)
                    Array.Add(this.DataBytes[ii]);
                return Array.ToArray();
            }
            set { SetBytes(8, value, value.Length); CalcAndStoreCheckSum(); }
        }
        #endregion
    }

    public class GetHWID : TestPortCommands 
    {
        /// <summary>
        /// One argument byte at offset 4, preset to 0x08 and changeable through HWID.
        /// </summary>
        public GetHWID() : base(0x0240, 1) { HWID = 0x08;}
        #region Byte Messages that rely on Position Definitions
        public byte HWID
        {
            get { return GetByte(4); }
            set { SetByte(4, value); CalcAndStoreCheckSum(); }
        }
        #endregion
    }

    public class ReadInterfaceAndBlockInformation : TestPortCommands
    {
        public ReadInterfaceAndBlockInformation() : base(0x0346, 0) { }
        
    }
    public class ReadValidIFTypesAndConfigBlocks : TestPortCommands
    {
        public ReadValidIFTypesAndConfigBlocks() : base(0x0242, 0) { }
    }
    public class ReadFirstConfigBlock : TestPortCommands
    {
        public ReadFirstConfigBlock() : base(0x0146, 0) { }
    }
    public class ReadSuccessiveConfigBlock : TestPortCommands
    {
        public ReadSuccessiveConfigBlock() : base(0x0246, 0) { }
    }

    public class WriteConfigurationBlock : TestPortCommands
    {
        /// <summary>
        /// The record's bytes go straight after the command, from offset 4. The checksum is
        /// refreshed once all of them are in place.
        /// </summary>
        public WriteConfigurationBlock(List<byte> record) : base(0x0045, record.Count)
        {
            SetBytes(4, record.ToArray(), record.Count);
            CalcAndStoreCheckSum();
        }
    }
    
    public class ReadInterface : ReadConfig { public ReadInterface() : base(0x0001) { } }
    public class WriteInterface : WriteConfig 
    {
        /// <summary>
        /// A two-byte zero value reserves the slot at offset 6 until Interface writes the real
        /// value into it. The frame has Size 7.
        /// </summary>
        public WriteInterface(ushort _new_interface) : base(0x0001, new byte[2])
        {
            this.Interface = _new_interface;
        }

        public ushort Interface
        {
            get{ return this.ConfigValueShort; }
            set{ this.ConfigValueShort = value; }
        }
    }




    // mosaic specific commands
    public class MosaicS37Record : TestPortCommands
    {
        /// <summary>
        /// The data is a zero byte at offset 4 followed by the record from offset 5, hence the
        /// length of record.Length + 1.
        /// </summary>
        public MosaicS37Record(byte[] record) : base(0x0600, record.Length + 1)
        {
            this.SetByte(4, 0x00); // always 0x00
            this.SetBytes(5, record, record.Length);

            this.CalcAndStoreCheckSum();
        }
    }
    public class MosaicConfigTouch : TestPortCommands
    {
        /// <summary>
        /// Only the two command bytes and no data, so Size is 3.
        /// </summary>
        public MosaicConfigTouch() : base( new byte[] { 0x00, 0x08 } ) { }
    }

    

    // mark3 commands
    public class ReadSerial : TestPortCommands { public ReadSerial() : base(new byte[] { 0x02, 0x40, 0x02}) { } }
    /// <summary>
    /// Like ReadSerial above, the two command bytes and one data byte go in as given, so Size is 4.
    /// </summary>
    public class ReadModel : TestPortCommands { public ReadModel() : base(new byte[] { 0x02, 0x40, 0x04}) { } }
    public class ReadBoardSerial : TestPortCommands { public ReadBoardSerial() : base(new byte[] { 0x02, 0x40, 0x06 }) { } }


    public class GetEventLog : TestPortCommands { public GetEventLog(byte event_n) : base(new byte[] { 0x00, 0x2C, event_n }) { } }
    public class GetEnhancedStatsLog : TestPortCommands { 
        public GetEnhancedStatsLog() : base(new byte[] { 0x01, 0x31, 0x00 }) { }
        /// <summary>
        /// The ushort is split high byte first after the three leading bytes, so 0x0102 becomes
        /// 0x01, 0x02 and Size becomes 6.
        /// </summary>
        public GetEnhancedStatsLog(ushort stat_n) : base(new byte[] { 0x01, 0x31, 0x01, (byte)((stat_n & 0xFF00) >> 8), (byte) (stat_n & 0x00FF) }) { }
    }
    public class GetEnhancedEventLog : TestPortCommands {
        public GetEnhancedEventLog(byte event_n) : base(new byte[] { 0x02, 0x2C, event_n }) { }
    }

    public class GetStatistics : TestPortCommands
    {
        public GetStatistics(byte stat) : base(new byte[] { 0x00, 0x31, stat }) { }
    }



    public class SetSoftwareFeatureSet : TestPortCommands
    {
        /// <summary>
        /// The feature set is split the same way, high byte first, after the three leading bytes.
        /// </summary>
        public SetSoftwareFeatureSet(ushort FeatureSet)
            : base(new byte[] { 0x02, 0x70, 0x00, (byte)((FeatureSet & 0xFF00) >> 8), (byte)(FeatureSet & 0x00FF) }) { }
    }
    public class ReadSoftwareFeatureSet : TestPortCommands
    {
        public ReadSoftwareFeatureSet() : base(new byte[] { 0x02, 0x70, 0x01 }) { }
    }
    public class ClearFeatureSet : TestPortCommands
    {
        /// <summary>
        /// Clears a feature set, to apply, issue a reset after.
        /// </summary>
        /// <param name="mask">For example, 0x5800 clears XPSS, XPT, and System Memory.</param>
        public ClearFeatureSet(ushort mask) : base(new byte[] { 0x02, 0x70, 0x02, (byte)((mask & 0xFF00) >> 8), (byte)(mask & 0x00FF) }) { }
    }

    #endregion


    // various responses, from the scanner.


    /// <summary>
    /// A Beep from the device.
    /// </summary>
    public class BEL_Message : ByteMessage
    {
        /// <summary>
        /// A single byte with no header, size or checksum. A lone 0x07 reply is what ends the loops
        /// of GetEnhancedStatsLogResponse and GetEnhancedEventLogResponse.
        /// </summary>
        public BEL_Message() : base(1) { DataBytes[0] = 0x07; }
    }
    /// <summary>
    /// A NAK from the device.
    /// </summary>
    public class NAK_Message : ByteMessage
    { 
        public NAK_Message() : base(1) { DataBytes[0] = 0x15; }
    }
    /// <summary>
    /// An ACK from the device.
    /// </summary>
    public class ACK_Message : ByteMessage { 
        public ACK_Message() : base(1) { DataBytes[0] = 0x06; }
    }

    /// <summary>
    /// A Respnse from the Scanner.  Starts with SOH, then length, then information.
    /// </summary>
    public class TestPortResponce : ByteMessage
    {
        /// <summary>
        /// A per-instance shift, unlike the static ExtraBytes of commands. It is 3 when the wrapped
        /// reply starts with ExtendedHeaderRead and 0 otherwise, so short and extended replies are
        /// read correctly whatever the global mode is.
        /// </summary>
        int add_offset = 0;

        public TestPortResponce(ByteMessage data_packet) : base(data_packet) {
            // Header is read through base.GetByte, unshifted, before add_offset is set.
            if (Header == TestPortCommands.ExtendedHeaderRead)
                add_offset = 3;
        }

        public byte Header { get { return base.GetByte(0); } }
        /// <summary>
        /// True only when the buffer has more than 3 bytes and the size field exceeds 3. A reply
        /// with Size 3 (two bytes plus the checksum) counts as no data, as does a single-byte ACK,
        /// NAK or BEL.
        /// </summary>
        public bool IsDataMessage { get { 
            if(DataBytes == null) return false;
            if (DataBytes.Length > 3)
            {
                if (Size > 3) return true;
            }
            return false;
        } }

        public int Size { 
            get 
            {
                if(add_offset > 0)
                    return (int) base.GetInt(1);
                else
                    return base.GetByte(1); 
            } 
        }
        /// <summary>
        /// Uses the unshifted base accessor, so it reads the last buffer byte in either layout.
        /// </summary>
        public byte CheckSum { get { return base.GetByte(DataBytes.Length - 1); } } // assumes the checksum is the last byte.

        /// <summary>
        /// Returns only the bytes that pertain to this message, this removes initial information (that is, [SOH] [Size] [Command 1] [Command 2]) and checksum information(typically the last byte).
        /// </summary>
        /// <returns>Returns only the bytes of the payload of the message, with all the trailings and headings removed.</returns>
        public byte[] GetDataBytes()
        {
            // Does the same extraction as TestPortCommands.GetDataBytes but with this reply's own
            // offset: Size - 1 bytes from just after the size field, without the checksum. Buffers
            // shorter than 3 + add_offset are returned whole, as a copy.
            if (DataBytes.Length < 3 + add_offset)
                return (byte[])DataBytes.Clone();

            byte[] Bytes = new byte[Size - 1]; // Remove 1 for the checksum offset.
            
            for (int ii = add_offset+2, jj = 0; jj < Bytes.Length; ii++, jj++)
            {
                Bytes[jj] = DataBytes[ii];
            }

            return Bytes;
        }
        /// <summary>
        /// Like the command version, it needs at least one byte, because the trailing space is
        /// removed unconditionally.
        /// </summary>
        public override string ToSpacedString()
        {
            byte[] bytes = GetDataBytes();
            StringBuilder Message = new StringBuilder();

            foreach (byte B in bytes)
            {
                Message.Append(B.ToString("X2") + " ");
            }
            Message.Remove(Message.Length - 1, 1);
            return Message.ToString();
        }

        #region Old Accessors that Call the Original Objects, which will reference the data bytes we've overridden.
// Add Extra Bytes when we're in extended mode.
        protected override byte GetByte(int offset) { return base.GetByte(offset+add_offset); }

        protected override void SetByte(int offset, byte value) { base.SetByte(offset + add_offset, value); }

        protected override ushort GetUInt16(int offset) { return base.GetUInt16(offset + add_offset); }

        protected override void SetUInt16(int offset, ushort value) { base.SetUInt16(offset + add_offset, value); }

        protected override uint GetInt(int offset) { return base.GetInt(offset + add_offset); }

        protected override void SetInt(int offset, uint value) { base.SetInt(offset + add_offset, value); }

        protected override ulong GetUInt64(int offset) { return base.GetUInt64(offset + add_offset); }

        protected override void SetUInt64(int offset, ulong value) { base.SetUInt64(offset + add_offset, value); }

        protected override byte[] GetBytes(int offset, int length) { return base.GetBytes(offset+add_offset,length); }

        protected override void SetBytes(int offset, byte[] value, int length) { base.SetBytes(offset + add_offset, value, length); }

        protected override void SetString(int offset, string value, int length) { base.SetString(offset + add_offset, value, length); }

        protected override string GetString(int offset, int length) { return base.GetString(offset + add_offset, length); }
        #endregion
    }

    public class ReadMemoryResponse : TestPortResponce
    {
        public ReadMemoryResponse(ByteMessage message) : base(message) { }

        /// <summary>
        /// Everything between the size field and the checksum: Size - 1 bytes from offset 2.
        /// </summary>
        public byte[] MemoryBytes { get { return GetBytes(0x02, Size-1); } }
    }
    public class ReadConfigResponse : TestPortResponce
    {
        public ReadConfigResponse(ByteMessage message) : base(message) { }

        /// <summary>
        /// All of these read the same slot at offset 2. Use the view that matches the width of the
        /// tag that was requested.
        /// </summary>
        public byte[] TagItem_bytes { get { return GetBytes(0x02, Size - 1); } }
        public string TagItem_string { get { return GetString(0x02, Size - 1); } }
        public byte TagItem_Byte { get { return GetByte(0x02); } }
        public ushort TagItem_ushort { get { return GetUInt16(0x02); } }
        public uint TagItem_uint { get { return GetInt(0x02); } }
        public ulong TagItem_uint64 { get { return GetUInt64(0x02); } }
    }
    public class ReadInterfaceResponse : ReadConfigResponse
    {
        public ReadInterfaceResponse(ByteMessage bm) : base(bm) { }
        /// <summary>
        /// The interface tag's value is read as a ushort from offset 2.
        /// </summary>
        public ushort InterfaceItem { get { return this.TagItem_ushort; } }
    }

    public class ReadVersionResponse : TestPortResponce
    {
        public ReadVersionResponse(ByteMessage message) : base(message) { }

        /// <summary>
        /// The fields run back to back from offset 2. First come three ushorts, then two
        /// 10-character strings at 0x08 and 0x12, three ushorts from 0x1C and three uints from
        /// 0x22. The CRC ushort at 0x2E and a 5-character string at 0x30 end the record before
        /// offset 0x35.
        /// </summary>
        public ushort ScannerType
        {
            get { return GetUInt16(0x02); }
            // The only setter on a reply. It writes into the wrapped buffer and makes no checksum
            // call.
            set { SetUInt16(0x02, value); }
        }
        public ushort HostInterfaceHardware
        {
            get { return GetUInt16(0x04); }
        }
        public ushort ScaleInterfaceHardware
        {
            get { return GetUInt16(0x06); }
        }
        public string ApplicationCode
        {
            get { return GetString(0x08,10); }
        }
        public string CometROMNumber
        {
            get { return GetString(0x12, 10); }
        }
        public ushort CPLDRevisionNumber
        {
            get { return GetUInt16(0x1C); }
        }
        public ushort ScannerInterfaceSelected
        {
            get { return GetUInt16(0x1E); }
        }
        public ushort ScaleInterfaceSelected
        {
            get { return GetUInt16(0x20); }
        }
        public uint SoftwareVersionNumber
        {
            get { return GetInt(0x22); }
        }
        public uint AddressOfBootLoader
        {
            get { return GetInt(0x26); }
        }
        public uint CompileTimeStringAddress
        {
            get { return GetInt(0x2A); }
        }
        public ushort CRC
        {
            get { return GetUInt16(0x2E); }
        }
        public string R99VersionForMCF
        {
            get { return GetString(0x30, 5); }
        }
    }
    public class MosaicConfigTouchResponse : TestPortResponce
    {
        public MosaicConfigTouchResponse(ByteMessage bm) : base(bm) { }

        public string ConfigurationStatus
        {
            // The byte at offset 2 is taken as an ASCII letter. Any byte other than the six known
            // ones comes back as hex, so 0x5A gives "Byte Returned: 5A".
            get { char c = (char)GetByte(0x02); 
            switch(c)
            {
                case 'L': return "Label Programming Change";
                case 'H': return "POS Host Change";
                case 'A': return "Autorun File Change";
                case 'S': return "Service Port Change";
                case 'h': return "Host Download Change";
                case 'f': return "Factory Settings (No Change)";
            }
            return "Byte Returned: " + ((byte) c).ToString("X2");
            }
        }
    }

    public class ReadConfigurationBlockResponse : TestPortResponce
    {
        public ReadConfigurationBlockResponse(ByteMessage bm) : base(bm) { }

        public ushort CmdID
        {
            get { return GetUInt16(0x02); }
        }
        /// <summary>
        /// The two bytes at offset 2 are CmdID. A reply with Size 3 carries only that ID and the
        /// checksum, which marks the end of the block sequence. Otherwise the config items are the
        /// Size - 3 bytes from offset 4, so Size 10 gives 7 item bytes.
        /// </summary>
        public bool NoMoreBlocks
        {
            get { if (Size == 3) return true; return false; }
        }
        public byte[] GetConfigItems
        {
            get { return GetBytes( 0x04, Size - 3); }
        }
    }

    public class ReadInterfaceAndBlockInformationResponse : TestPortResponce
    {
        public ReadInterfaceAndBlockInformationResponse(ByteMessage bm) : base(bm) { }
        public List<ushort> ValidInterfaces()
        {
            // reads the payload byte of the response to determine the list of interfaces.
            List<ushort> interfaces = new List<ushort>();
            
            // The payload is read in groups of three: interface high byte, low byte, then a flag.
            // The interface is added only when the flag equals 1, and a trailing group of fewer
            // than three bytes is ignored. For example, 00 05 01 00 07 00 yields only 0x0005.
            byte[] data = GetBytes(2, Size - 1);
            for (int ii = 0; ii + 2 < data.Length; ii += 3)
            {
                ushort ifc = data[ii];
                ifc <<= 8;
                ifc |= data[ii + 1];
                bool supported = data[ii+2] == 1;
                if (supported)
                {
                    interfaces.Add(ifc);
                }
            }

            return interfaces;
        }
    }

    public class ReadValidIFTypesAndConfigBlocksResponse : TestPortResponce
    {
        public ReadValidIFTypesAndConfigBlocksResponse(ByteMessage bm) : base(bm) { }
        public Dictionary<ushort, byte> GetInterfaceToBlocks()
        {
            Dictionary<ushort, byte> mapping = new Dictionary<ushort, byte>();

            // The payload is read as pairs of interface byte and block number, with the interface
            // widened from one byte to a ushort. A trailing odd byte is ignored, and a repeated
            // interface byte makes Dictionary.Add throw ArgumentException.
            byte[] data = GetBytes(2, Size - 1);
            for (int ii = 0; ii + 1 < data.Length; ii += 2)
            {
                ushort ifc = data[ii];
                byte blockNo = data[ii + 1];
                mapping.Add(ifc, blockNo);
            }

            return mapping;
        }
    }

    public class ReadSerialResponse : TestPortResponce
    {
        public ReadSerialResponse(ByteMessage bm) : base(bm) { }

        /// <summary>
        /// Serial, Model and BoardSerial all read the whole payload as text: Size - 1 bytes from
        /// offset 2.
        /// </summary>
        public string Serial { get { return GetString(2, Size-1); } }
    }
    public class ReadModelResponse : TestPortResponce
    {
        public ReadModelResponse(ByteMessage bm) : base(bm) { }

        public string Model { get { return GetString(2, Size - 1); } }
    }
    public class ReadBoardSerialResponse : TestPortResponce
    {
        public ReadBoardSerialResponse(ByteMessage bm) : base(bm) { }

        public string BoardSerial { get { return GetString(2, Size - 1); } }
    }
    public class ReadSoftwareFeatureSetResponse : TestPortResponce
    {
        public ReadSoftwareFeatureSetResponse(ByteMessage bm) : base(bm) { }

        public ushort FeatureSet
        {
            // Combines the two ushorts at offsets 2 and 4 with a bitwise OR, so 0x0100 and 0x0040
            // give 0x0140.
            get { ushort A = GetUInt16(2); ushort B = GetUInt16(4); return (ushort) (A | B); }
        }
    }

    public class GetEnhancedStatsLogResponse : TestPortResponce
    {
        private const string FormatterString = "{0,-8}:{1,-8}:{2,-8}:{3}";

        public GetEnhancedStatsLogResponse(ByteMessage bm) : base(bm) { }

        /// <summary>
        /// Ends the sequence when the byte at offset 0 is 0x07 or 0x18. A single-byte reply gets no
        /// shift, so offset 0 is that byte itself.
        /// </summary>
        public bool Continue { get { 
            if(0x07 == GetByte(0x00) || 0x18 == GetByte(0x00)) 
                return false; 
            return true; 
        } }
        public ushort CountOfEvents { get { return GetUInt16(0x02); } }
        public string EventMessage {
            get
            {
                StringBuilder Message = new StringBuilder();

                // C reads the same ushort as CountOfEvents. Index and ID follow at offsets 4 and
                // 6, and the text starts at 0x0A.
                ushort C = this.GetUInt16(0x02);
                ushort Index = this.GetUInt16(0x04);
                uint ID = this.GetInt(0x06);
                int offset = 0x0A;
                // Collects characters until a 0x00 byte or until offset reaches Size. The 0x00 is
                // appended before the loop stops, so it ends up in the description.
                while (offset < this.Size)
                {
                    byte B = GetByte(offset++);
                    Message.Append((char)B);
                    if (B == 0x00)
                        break;
                }
                string description = Message.ToString();
                Message.Remove(0, Message.Length);
                // Each value is left-aligned in an 8-wide column with colon separators, so C=3,
                // Index=1, ID=42 and "OK" give "3       :1       :42      :OK".
                Message.AppendFormat(FormatterString, C, Index, ID, description);
                return Message.ToString();
            }
        }
        /// <summary>
        /// A heading line built with the same format string, so its columns line up above
        /// EventMessage lines.
        /// </summary>
        public string EventDescriptionMessage { get { return String.Format(FormatterString, "Index", "Id", "Value", "Description"); } }
    }

    public class GetEnhancedEventLogResponse : TestPortResponce
    {
        private const string FormatterString = "{0,-8}:{1,-8}:{2,-8}:{3}";

        public GetEnhancedEventLogResponse(ByteMessage bm) : base(bm) { }

        /// <summary>
        /// Stops on a 0x07 or 0x18 byte at offset 0. Otherwise it continues only when the byte at
        /// offset 2 is 0x45, and any other value also ends the sequence.
        /// </summary>
        public bool Continue { get { 
            if(0x07 == this.GetByte(0x00) || 0x18 == this.GetByte(0x00)) 
                return false;
            if(0x45 == this.GetByte(0x02))
                return true;
            return false;
        } }
        public ushort CountOfEvents { get { return GetUInt16(0x02); } }
        public string EventMessage
        {
            get
            {
                return GetString(2, Size - 1);
            }
        }
        public string EventDescriptionMessage { get{ return String.Format(FormatterString, "Index", "Id", "Value", "Description");} }
    }

    public class GetEventLogResponse : TestPortResponce
    {
        public GetEventLogResponse(ByteMessage bm) : base(bm) { }

        /// <summary>
        /// Size tells the two record layouts apart. With Size 13, the additional data is a ushort
        /// at offset 9, Hours is at 11 and EventCount at 13, which puts the checksum at 14. Larger
        /// records hold a uint at 9, which moves Hours to 13 and EventCount to 15. Any Size under
        /// 13 marks the last record.
        /// </summary>
        public bool LastRecord { get { if (Size < 13) return true; return false; } }
        public string TypeOfCode { get { return this.GetByte(2).ToString("X2"); } }
        public string Module { get { return this.GetByte(3).ToString("X2"); } }
        public string ModuleCode { get { return this.GetByte(4).ToString("X2"); } }
        /// <summary>
        /// Printed as 8 hex digits from the uint at offsets 5 to 8. AdditionalEventData is printed
        /// in hex without padding.
        /// </summary>
        public string EventData { get { return this.GetInt(5).ToString("X8"); } }
        public string AdditionalEventData { get { if( Size == 13 ) return this.GetUInt16(9).ToString("X"); else return this.GetInt(9).ToString("X"); } }
        public string Hours { get { if (Size == 13) return this.GetUInt16(11).ToString(); else return this.GetUInt16(13).ToString(); } }
        public string EventCount { get { if (Size == 13) return this.GetByte(13).ToString(); else return this.GetByte(15).ToString(); } }
    }
}
