/*
 * Reads boot-mode responses from the device as fields at fixed byte offsets within an
 * AlrevikMessage. BootCMDResponses adds a header byte at offset 0. InterfaceParameters decodes
 * single-byte identifiers and mode, an 8-character firmware string and a 16-bit maximum message
 * size. It then reads a table whose size comes from the block count at offset 6. The table starts
 * at offset 19 with a 4-byte start address per block, then one 4-byte end address, then a type
 * byte per block.
 */
using System;
using System.Collections.Generic;

namespace Scanalyzer.BootCommandsNameSpace
{
    public class BootCMDResponses : AlrevikMessage
    {
        public BootCMDResponses( AlrevikMessage message )
            : base( (ByteMessage)message )
        {
        }

        public Byte Header
        {
            get
            {
                return GetByte( 0 );
            }
            set
            {
                SetByte( 0, value );

                // The stored checksum covers the header, so it is recomputed after every write.
                CalcAndStoreCheckSum();
            }
        }
    }

    public class InterfaceParameters : BootCMDResponses
    {
        public Byte ManufacturerIdentifier
        {
            get
            {
                return GetByte( 3 );
            }
        }

        public Byte DeviceIdentifier
        {
            get
            {
                return GetByte( 4 );
            }
        }

        public Byte LogicalBootBlockNumber
        {
            get
            {
                return GetByte( 5 );
            }
        }

        public Byte NumberOfBlocksInDevice
        {
            get
            {
                return GetByte( 6 );
            }
        }

        public Byte VersionOfInterface
        {
            get
            {
                return GetByte( 7 );
            }
        }

        public Byte Mode
        {
            get
            {
                return GetByte( 8 );
            }
        }

        public String FirmwareIdentifier
        {
            get
            {
                return GetString( 9, 8 );
            }
        }

        public UInt16 MaxMessageSize
        {
            get
            {
                return GetUInt16( 17 );
            }
        }

        public List<Int32> StartAddresses
        {
            get
            {
                List<Int32> adresses = new List<int>();

                // With 3 blocks, start addresses are read at offsets 19, 23 and 27.
                Byte startOffset = 19;

                for ( Byte i = 0; i < NumberOfBlocksInDevice; i++ )
                {
                    adresses.Add( (Int32)GetInt( i * 4 + startOffset ) );
                }

                return adresses;
            }
        }

        public Int32 EndAddress
        {
            get
            {
                // The end address comes right after the last start address: with 3 blocks, 19 + 3
                // * 4 = 31.
                Byte offset = (Byte)( 19 + NumberOfBlocksInDevice * 4 );
                return (Int32)GetInt( offset );
            }
        }

        public List<Byte> BlockType
        {
            get
            {
                List<Byte> blockTypes = new List<Byte>();

                // Block types come after the end address: with 3 blocks, 19 + 4 * 4 = 35, so the
                // types are at offsets 35, 36 and 37.
                Byte offset = (Byte)( 19 + ( NumberOfBlocksInDevice + 1 ) * 4 );

                for ( Byte i = 0; i < NumberOfBlocksInDevice; i++ )
                {
                    blockTypes.Add( GetByte( i + offset ) );
                }

                return blockTypes;
            }
        }

        public InterfaceParameters( BootCMDResponses message )
            : base( message )
        {
        }
    }
}
