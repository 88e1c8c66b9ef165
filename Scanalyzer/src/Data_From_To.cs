/*
 * Holds a source address, a destination address and a data buffer, and builds a fixed list of six
 * such blocks through the static factory, which is the only way to create one because the
 * constructor is private. Each block's buffer is filled with a repeating test pattern.
 */
using System.Collections.Generic;

namespace Scanalyzer
{
    public class Data_From_To
    {
        public uint _SourceAddress = 0;
        public uint _DestinationAddress = 0;
        public byte[] _Data = null;

        public static List<Data_From_To> InitializeSaveAndRestoreDataBlocks()
        {
            List<Data_From_To> return_value = new List<Data_From_To>();

            return_value.Add( new Data_From_To( 0x0007C000, 0x00040000, 2 ) );
            return_value.Add( new Data_From_To( 0x0007c012, 0x0004008e, 0x8C ) );
            return_value.Add( new Data_From_To( 0x0007c100, 0x0004011a, 0x1c ) );
            return_value.Add( new Data_From_To( 0x0007c200, 0x00040138, 0x80 ) );
            return_value.Add( new Data_From_To( 0x7c280, 0x401b8, 0x80 ) );

            return_value.Add( new Data_From_To( 0x07c002, 0x07c002, 0x0F ) );

            return return_value;
        }

        private Data_From_To ( uint SourceAddress, uint DestinationAddress, uint length )
        {
            _SourceAddress = SourceAddress;
            _DestinationAddress = DestinationAddress;
            _Data = new byte[length];
            // The buffer cycles through bytes 0x30 to 0x38 and then wraps back to 0x30, because
            // the reset happens as soon as ch reaches 0x39. For example, a length of 2 gives 0x30
            // 0x31, and 0x0F gives the nine rising bytes followed by 0x30 to 0x35.
            byte ch = 0x30;
            for ( int i = 0 ; i < _Data.Length ; i++ )
            {
                _Data[i] = ch++;
                if ( ch == 0x39 )
                    ch = 0x30;
            }
        }
    }
}
