using System;
using Scanalyzer.BootCommandsNameSpace;
using Scanalyzer;

namespace Scanalyzer.BootCommandsNameSpace
{
    /// <summary>
    /// This is the message that the host uses to communicate with the device when
    /// it is in BootMode.
    /// </summary>
    public class BootCommands : AlrevikMessage    
    {
        #region constructors

        /// <summary>
        /// Creates Boot command from raw byte string
        /// </summary>
        public BootCommands(ByteMessage message)
            : base( message )
        {
        }

        /// <summary>
        /// Frame layout is header byte, 16-bit size, command byte, payload of length bytes,
        /// trailing checksum byte, so the buffer is 5 + length bytes; a 6-byte payload gives 11.
        /// </summary>
        protected BootCommands( byte _Command, int length  )
            : base(( 1 + 2 + 1 + length + 1 ))
        {
            // Every setter recomputes the checksum, so each assignment leaves the frame consistent
            // even before the later fields are set.
            Header = 0x01;
            // Size counts the command byte plus payload plus checksum, so 2 + length; a 6-byte
            // payload stores 8.
            Size = (UInt16)(2 + length);
            Command = _Command;

            // Calculate and store the checksum always.
            CalcAndStoreCheckSum();
        }

        #endregion
        /******************************************************************
		 *                          Properties                            *
		 *****************************************************************/
        #region public Byte Header

        public Byte Header
        {
            get
            {
                return GetByte( 0 );
            }
            set
            {
                SetByte( 0, value );

                // Calculate and store the checksum always.
                CalcAndStoreCheckSum();
            }
        }

        #endregion

        #region public UInt16 Size

        public UInt16 Size
        {
            get
            {
                return GetUInt16( 1 );
            }
            set
            {
                SetUInt16( 1, value );

                // Calculate and store the checksum always.
                CalcAndStoreCheckSum();
            }
        }

        #endregion

        #region public Byte Command

        public Byte Command
        {
            get
            {
                return GetByte( 3 );
            }
            set
            {
                SetByte( 3, value );

                // Calculate and store the checksum always.
                CalcAndStoreCheckSum();
            }
        }

        #endregion
    }

    /// <summary>
    /// Puts the device into boot mode.
    /// If the device is in normal mode, device will reset before entering boot mode.
    /// In boot mode, the device will send an
    /// interface parameters response instead of an ACK  / NAK  packet.
    /// </summary>
    public class ResetSystem : BootCommands
    {
        public ResetSystem()
            : base( 2, 0 )
        {
        }
    }

    /// <summary>
    /// Requests an Interface Parameters response from the scanner.
    /// </summary>
    public class ReadInterfaceParameters : BootCommands
    {
        public ReadInterfaceParameters()
            : base( 3, 0 )
        {
        }
    }


    /// <summary>
    /// Set the Boot Baud Rate.
    /// Valid baud rates are 9600, 19200, 38400, 57600, 115200, 230400, 460800, and 921600.
    /// In boot mode the scanner will return a NAK for invalid baud rates, and will assume the default boot mode baud rate are
    /// 19200 (when in a serial port mode).
    /// Client sends the result message in the old baud rate and switches after that.
    /// </summary>
    public class SetBootBaudRate : BootCommands
    {
        /// <summary>
        /// An unlisted baud rate maps to command code 0 instead of throwing, so the frame is still
        /// built and sent.
        /// </summary>
        public SetBootBaudRate( int baud ) : base( GetBaudInterpretationCmd( baud ), 0 )
        {
        }

        /// <summary>
        /// Maps baud constant to command code for the scanner
        /// </summary>
        private static Byte GetBaudInterpretationCmd( Int32 BaudRate )
        {
            // Codes jump from 24 to 32 for the three higher rates; each rate needs its own exact
            // code and they are not a contiguous range.
            switch ( BaudRate )
            {
                case 9600:
                    return 20;
                case 19200:
                    return 21;
                case 38400:
                    return 22;
                case 57600:
                    return 23;
                case 115200:
                    return 24;
                case 230400:
                    return 32;
                case 460800:
                    return 33;
                case 921600:
                    return 34;
            }

            return 0;
        }
    }

    public class EraseBlock : BootCommands
    {
        public EraseBlock()
            : base( 7, 1 )
        {
        }

        /// <summary>
        /// Block occupies the single payload byte at offset 4, right after the command byte.
        /// </summary>
        public EraseBlock( Byte block )
            : base( 7, 1 )
        {
            Block = block;
        }

        public Byte Block
        {
            get
            {
                return GetByte( 4 );
            }
            set
            {
                SetByte( 4, value );

                // Calculate and store the checksum always.
                CalcAndStoreCheckSum();
            }
        }
    }

    public class BootReadMemory : BootCommands
    {
        /// <summary>
        /// Payload is a 16-bit length at offset 4 and a 32-bit address at offset 6, so six bytes.
        /// </summary>
        public BootReadMemory()
            : base( 12, 6 )
        {
        }

        public UInt16 Length
        {
            get
            {
                return GetUInt16( 4 );
            }
            set
            {
                SetUInt16( 4, value );

                // Calculate and store the checksum always.
                CalcAndStoreCheckSum();
            }
        }

        public UInt32 Address
        {
            get
            {
                return GetInt( 6 );
            }
            set
            {
                SetInt( 6, value );

                // Calculate and store the checksum always.
                CalcAndStoreCheckSum();
            }
        }
    }

    public class BootWriteMemory : BootCommands
    {
        /// <summary>
        /// Data goes at offset 10 after length and address, so the payload is 6 plus the data size;
        /// data must not be null.
        /// </summary>
        public BootWriteMemory( Byte[] data, UInt32 address )
            : base( 13, 6 + data.Length )
        {
            // Length must be set before Data, because the Data setter copies Length bytes.
            Length = (UInt16)data.Length;
            Address = address;
            Data = data;
        }

        public UInt16 Length
        {
            get
            {
                return GetUInt16( 4 );
            }
            set
            {
                SetUInt16( 4, value );

                // Calculate and store the checksum always.
                CalcAndStoreCheckSum();
            }
        }

        public UInt32 Address
        {
            get
            {
                return GetInt( 6 );
            }
            set
            {
                SetInt( 6, value );

                // Calculate and store the checksum always.
                CalcAndStoreCheckSum();
            }
        }


        /// <summary>
        /// The getter reads Length bytes from offset 10, so it follows whatever Length currently
        /// holds.
        /// </summary>
        public Byte[] Data
        {
            get
            {
                return GetBytes( 10, Length );
            }
            set
            {
                SetBytes(10, value, Length );

                // Calculate and store the checksum always.
                CalcAndStoreCheckSum();
            }
        }
    }

    /// <summary>
    /// Issues writeMemory and eraseBlock
    /// </summary>
    public class ProgramDevice : BootCommands
    {
        /// <summary>
        /// Same layout as BootWriteMemory but with command code 11.
        /// </summary>
        public ProgramDevice( Byte[] data, UInt32 address )
            : base( 11, 6 + data.Length )
        {
            Command = 11;

            // Length must come before Data, because the Data setter copies Length bytes.
            Length = (UInt16)data.Length;
            Address = address;
            Data = data;
        }

        public UInt16 Length
        {
            get
            {
                return GetUInt16( 4 );
            }
            set
            {
                SetUInt16( 4, value );

                // Calculate and store the checksum always.
                CalcAndStoreCheckSum();
            }
        }

        public UInt32 Address
        {
            get
            {
                return GetInt( 6 );
            }
            set
            {
                SetInt( 6, value );

                // Calculate and store the checksum always.
                CalcAndStoreCheckSum();
            }
        }


        public Byte[] Data
        {
            get
            {
                return GetBytes( 10, Length );
            }
            set
            {
                SetBytes( 10, value, Length );

                // Calculate and store the checksum always.
                CalcAndStoreCheckSum();
            }
        }
    }
}
