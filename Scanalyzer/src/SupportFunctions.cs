using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;

namespace Scanalyzer
{
    public class SupportFunctions
    {
        private static CultureInfo ci = CultureInfo.CurrentCulture;

        /// <summary>
        /// Convert string to byte array with a specific length.
        /// </summary>
        /// <param name="s">string to convert</param>
        /// <param name="length">length of the byte array</param>
        /// <param name="hex_bytes">return result as a byte array</param>
        /// <returns>true, if success, false otherwise</returns>
        /// <remarks>parses the string to check if it is bytes and extracts the bytes to a byte array</remarks>
        public static bool TryHexStringToByteArray( string s, ushort length, out byte[] hex_bytes )
        {
            hex_bytes = null;
            s = s.Replace( " ", "" );
            s = s.Replace( "0x", "" );

            List<byte> hexlist = new List<byte>();

            if ( s.Length % 2 > 0 )
            {
                s = "0" + s;
            }

            if ( s.Length > length * 2 )
            {
                return false;
            }

            int num_zeroes = length - s.Length / 2;

            for ( int i = 0 ; i < num_zeroes ; i++ )
            {
                hexlist.Add( 0 );
            }

            for ( int i = 0 ; i + 1 < s.Length ; i += 2 )
            {
                byte hex = 0;
                if ( !byte.TryParse( s.Substring( i, 2 ), System.Globalization.NumberStyles.HexNumber, ci, out hex ) )
                {
                    return false;
                }
                hexlist.Add( hex );
            }
            hex_bytes = hexlist.ToArray();


            return true;
        }

        /// <summary>
        /// Convert string to byte array.
        /// </summary>
        /// <param name="s">string to convert</param>
        /// <param name="hex_bytes">return result as a byte array</param>
        /// <returns>true, if success, false otherwise</returns>
        /// <remarks>parses the string to check if it is bytes and extracts the bytes to a byte array</remarks>
        public static bool TryHexStringToByteArray ( string s, out byte[] hex_bytes )
        {
            hex_bytes = null;
            s = s.Replace( " ", "" );
            s = s.Replace( "0x", "" );

            List<byte> hexlist = new List<byte>();

            if ( s.Length % 2 > 0 )
            {
                s = "0" + s;
            }

            for ( int i = 0 ; i + 1 < s.Length ; i += 2 )
            {
                byte hex = 0;
                if ( !byte.TryParse( s.Substring( i, 2 ), System.Globalization.NumberStyles.HexNumber, ci, out hex ) )
                {
                    return false;
                }
                hexlist.Add( hex );
            }

            hex_bytes = hexlist.ToArray();

            return true;
        }

        /// <summary>
        /// Parse the hex string to a byte array.
        /// </summary>
        /// <returns>The byte array.</returns>
        /// <param name="s">The hex string.</param>
        /// <exception cref="System.FormatException"></exception>
        public static byte[] HexStringToByteArray( string s )
        {
            s = s.Replace( " ", "" );
            List<byte> hexlist = new List<byte>();
            for ( int i = 0 ; i + 1 < s.Length ; i += 2 )
            {
                byte hex = byte.Parse( s.Substring( i, 2 ), System.Globalization.NumberStyles.HexNumber );
                hexlist.Add( hex );
            }

            return hexlist.ToArray();
        }

        /// <summary>
        /// Converts an int in base 10 to a byte array
        /// </summary>
        /// <returns>The byte array.</returns>
        /// <param name="s">The string.</param>
        /// <param name="count">The length.</param>
        public static byte[] IntStringToByteArray( string s, ushort count )
        {
            ulong val = ulong.Parse( s );
            List<byte> list = new List<byte>( BitConverter.GetBytes( val ) );
            while ( list.Count > count )
            {
                list.RemoveAt( list.Count - 1 );
            }

            List<byte> reverse_list = new List<byte>();
            for ( int i = list.Count - 1 ; i >= 0 ; i-- )
            {
                reverse_list.Add( list[i] );
            }

            return reverse_list.ToArray();
        }
        /// <summary>
        /// converts the byte array to an string.
        /// </summary>
        /// <returns>The result.</returns>
        /// <param name="baray">The byte array.</param>
        public static string ByteArrayToIntString( byte[] baray )
        {
            ulong val = 0;

            List<byte> reverse_array = new List<byte>();
            for ( int i = baray.Length - 1 ; i >= 0 ; i-- )
            {
                reverse_array.Add( baray[i] );
            }

            while ( reverse_array.Count < 8 )
            {
                reverse_array.Add( 0 );
            }

            val = BitConverter.ToUInt64( reverse_array.ToArray(), 0 );
            return val.ToString();
        }

        public static string ByteArraytoHexString( byte[] bary )
        {
            StringBuilder work = new StringBuilder();
            foreach ( byte b in bary )
            {
                work.AppendFormat( "{0:X2}", b );
            }
            return work.ToString();
        }

        /// <summary>
        /// Convert a string to hexadecimal encoded ascii
        /// </summary>
        /// <param name="s">The string to hex encode</param>
        /// <returns>A hex encoded ascii string</returns>
        public static string StringToHEXAscii( string s )
        {
            StringBuilder return_value = new StringBuilder();

            foreach ( char c in s )
            {
                return_value.Append( ( (byte) c ).ToString( "X2" ) );
            }

            return return_value.ToString();
        }

        /// <summary>
        /// Convert hex encoded ascii to a string.
        /// </summary>
        /// <param name="s">The hex encoded ascii string to convert to a string.</param>
        /// <returns>A string.</returns>
        public static string HEXAsciiToString( string s )
        {
            s = s.Replace( " ", "" );

            StringBuilder return_value = new StringBuilder();

            for ( int i = 0 ; i + 1 < s.Length ; i += 2 )
            {
                return_value.Append( (char) byte.Parse( s.Substring( i, 2 ), System.Globalization.NumberStyles.HexNumber ) );
            }

            return return_value.ToString();
        }

        /// <summary>
        /// Make a printable string from a non-printable one. 
        /// </summary>
        /// <param name="s">The string to make printable.</param>
        /// <returns>A printable string.</returns>
        public static string MakePrintableString( string s )
        {
            StringBuilder sb = new StringBuilder();
            foreach ( char c in s )
            {
                if ( c < 0x20 || c > 0x7f )
                {
                    sb.Append( "{0x" );
                    sb.Append( ( (byte) c ).ToString( "X2" ) );
                    sb.Append( "}" );
                }
                else
                {
                    sb.Append( c );
                }
            }
            return sb.ToString();
        }

        public static string BytesToDisplayString ( IEnumerable<byte> bytes )
        {
            StringBuilder sb = new StringBuilder();
            foreach ( byte c in bytes )
            {
                if ( c < 0x20 || c > 0x7f )
                {
                    sb.Append ( "{0x" );
                    sb.Append ( ( c ).ToString ( "X2" ) );
                    sb.Append ( "}" );
                }
                else
                {
                    sb.Append ( (char) c );
                }
            }
            return sb.ToString ();
        }

        /// <summary>
        /// Add a checksum to the string.
        /// </summary>
        /// <param name="s">The string to which to add the checksum to.</param>
        /// <returns>A hex string with the checksum added to it.</returns>
        public static string HexStringAddChecksum( string s )
        {
            List<byte> barray = new List<byte>( HexStringToByteArray( s ) );

            byte sum = 0;

            foreach ( byte b in barray )
            {
                sum += b;
            }
            sum = (byte) ( 0 - sum );

            barray.Add( sum );

            return ByteArraytoHexString( barray.ToArray() );
        }

        /// <summary>
        /// Convert a hex string to an unsigned integer.
        /// </summary>
        /// <param name="s">The hex string.</param>
        /// <returns>The unsigned integer.</returns>
        public static uint HexStringToInt( string s )
        {
            return uint.Parse( s, System.Globalization.NumberStyles.HexNumber );
        }

        /// <summary>
        /// Convert a hex string to an unsigned byte.
        /// </summary>
        /// <param name="s">The hex string.</param>
        /// <returns>An unsigned byte.</returns>
        public static byte HexStringToByte( string s )
        {
            return byte.Parse( s, System.Globalization.NumberStyles.HexNumber );
        }

        /// <summary>
        /// Convert a hex string to an unsigned short
        /// </summary>
        /// <param name="s">The hex string</param>
        /// <returns>An unsigned short.</returns>
        public static ushort HexStringToShort( string s )
        {
            return ushort.Parse( s, System.Globalization.NumberStyles.HexNumber );
        }

        /// <summary>
        /// Convert a string to an unsigned integer.
        /// </summary>
        /// <param name="s">The string.</param>
        /// <returns>The unsigned integer.</returns>
        public static uint StringToInt( string s )
        {
            return uint.Parse( s );
        }

        /// <summary>
        /// Convert a string to an unsigned byte.
        /// </summary>
        /// <param name="s">The string.</param>
        /// <returns>An unsigned byte.</returns>
        public static byte StringToByte( string s )
        {
            return byte.Parse( s );
        }

        /// <summary>
        /// Convert a string to an unsigned short
        /// </summary>
        /// <param name="s">The string</param>
        /// <returns>An unsigned short.</returns>
        public static ushort StringToShort( string s )
        {
            return ushort.Parse( s );
        }


        /// <summary>
        /// Convert a hex string to an unsigned integer Safely
        /// </summary>
        /// <param name="s">The hex string.</param>
        /// <returns>The unsigned integer.</returns>
        public static bool TryHexStringToInt( string s, out uint returnValue )
        {
            returnValue = 0;
            return uint.TryParse( s, System.Globalization.NumberStyles.HexNumber, ci, out returnValue );
        }

        /// <summary>
        /// Convert a hex string to an unsigned byte Safely
        /// </summary>
        /// <param name="s">The hex string.</param>
        /// <returns>An unsigned byte.</returns>
        public static bool TryHexStringToByte( string s, out byte returnValue )
        {
            returnValue = 0;
            return byte.TryParse( s, System.Globalization.NumberStyles.HexNumber, ci, out returnValue );
        }

        /// <summary>
        /// Convert a hex string to an unsigned short Safely
        /// </summary>
        /// <param name="s">The hex string</param>
        /// <returns>An unsigned short.</returns>
        public static bool TryHexStringToShort( string s, out ushort returnValue )
        {
            returnValue = 0;
            return ushort.TryParse( s, System.Globalization.NumberStyles.HexNumber, ci, out returnValue );
        }

        /// <summary>
        /// Convert a string to an unsigned integer Safely
        /// </summary>
        /// <param name="s">The string.</param>
        /// <returns>The unsigned integer.</returns>
        public static bool TryStringToInt( string s, out uint returnValue )
        {
            returnValue = 0;
            return uint.TryParse( s, out returnValue );
        }

        /// <summary>
        /// Convert a string to an unsigned byte.
        /// </summary>
        /// <param name="s">The string.</param>
        /// <returns>An unsigned byte.</returns>
        public static bool TryStringToByte( string s, out byte returnValue )
        {
            returnValue = 0;
            return byte.TryParse( s, out returnValue );
        }

        /// <summary>
        /// Convert a string to an unsigned short
        /// </summary>
        /// <param name="s">The string</param>
        /// <returns>An unsigned short.</returns>
        public static bool TryStringToShort( string s, out ushort returnValue )
        {
            returnValue = 0;
            return ushort.TryParse( s, out returnValue );
        }

        internal static bool TryHEXAsciiToString( string response, out string returnValue )
        {
            returnValue = null;
            byte[] array;
            if ( TryHexStringToByteArray( response, out array ) )
            {
                string tempString = new string( Array.ConvertAll( array, b => (char) b ) );
                StringBuilder builder = new StringBuilder();
                foreach ( char b in tempString )
                {
                    if ( b != 0 )
                    {
                        if ( b != '\r' && b != '\n' && b != '\t' )
                            if ( Char.IsControl( b ) )
                                return false;
                        builder.Append( b );
                    }
                }
                returnValue = builder.ToString();
                return true;
            }
            return false;
        }
    }
}
