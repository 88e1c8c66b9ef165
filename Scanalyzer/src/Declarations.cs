/*
 * Declares serial-port structures and RTS/DTR control values in the shapes the Win32
 * communications API expects, so they can be passed to native calls.
 */
using System;
using System.Runtime.InteropServices;

namespace Scanalyzer
{
    //structures

    [StructLayout(LayoutKind.Explicit)]
    public struct DCB
    {
        /// <summary>
        /// Explicit offsets fix the layout byte for byte, 28 bytes in all. ByteSize through EvtChar
        /// are single bytes packed from offset 18.
        /// </summary>
        [FieldOffset(0)]
        public Int32 DCBlength;
        [FieldOffset(4)]
        public Int32 BaudRate;

        /// <summary>
        /// Holds the structure's packed bit flags. Settings such as the two-bit RTS and DTR control
        /// modes go into bits here rather than into separate fields.
        /// </summary>
        [FieldOffset(8)]
        public UInt32 flags;
       
        [FieldOffset(12)]
        public UInt16 wReserved;
        [FieldOffset(14)]
        public UInt16 XonLim;
        [FieldOffset(16)]
        public UInt16 XoffLim;
        [FieldOffset(18)]
        public Byte ByteSize;
        [FieldOffset(19)]
        public Byte Parity;
        [FieldOffset(20)]
        public Byte StopBits;
        [FieldOffset(21)]
        public Byte XonChar;
        [FieldOffset(22)]
        public Byte XoffChar;
        [FieldOffset(23)]
        public Byte ErrorChar;
        [FieldOffset(24)]
        public Byte EofChar;
        [FieldOffset(25)]
        public Byte EvtChar;
        [FieldOffset(26)]
        public UInt16 wReserved1;
    }

    /// <summary>
    /// Uses the default sequential layout, which matches five consecutive 32-bit fields.
    /// </summary>
    public struct COMMTIMEOUTS
    {
        public UInt32 ReadIntervalTimeout;
        public UInt32 ReadTotalTimeoutMultiplier;
        public UInt32 ReadTotalTimeoutConstant;
        public UInt32 WriteTotalTimeoutMultiplier;
        public UInt32 WriteTotalTimeoutConstant;
    }

    //RTS params
    public enum RTSEnum
    {
        RTS_CONTROL_DISABLE     = 0x00,
        RTS_CONTROL_ENABLE      = 0x01,
        RTS_CONTROL_HANDSHAKE   = 0x02,
        RTS_CONTROL_TOGGLE      = 0x03
    }

    //DTR params
    public enum DTREnum
    {
        DTR_CONTROL_DISABLE     = 0x00,
        DTR_CONTROL_ENABLE      = 0x01,
        DTR_CONTROL_HANDSHAKE   = 0x02,
        DTR_CONTROL_UNKNOWN     = 0x03
    }
}
