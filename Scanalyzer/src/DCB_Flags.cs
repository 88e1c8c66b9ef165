using System;
using System.Collections;
using System.Collections.Generic;

namespace Scanalyzer
{
    #region DCB Struct
    #region DCB Flags
    /// <summary>
    /// Named view over one 32-bit flag word. Each property reads or writes fixed bit positions, and
    /// FLAGS exposes all 32 bits at once.
    /// </summary>
    public class DCB_Flags
    {
        /// <summary>
        /// Scratch buffer shared by the FLAGS getter and setter. Concurrent use of one instance can
        /// interleave through it.
        /// </summary>
        int[] temp = new int[1];

        // Bit has no meaning but you can use it to set the flags.
        BitArray Flags = new BitArray( 32 );

        public DCB_Flags ()
        {
        }

        /// <summary>
        /// Union DCB Flags
        /// </summary>
        public UInt32 FLAGS
        {
            get
            {
                // CopyTo packs bit i of the BitArray into bit i of temp[0], with bit 0 least
                // significant. For example, only fBinary and fOutX set gives 0x101.
                this.Flags.CopyTo( temp, 0 );
                // The cast keeps the bit pattern, so a set bit 31 yields a value above 0x7FFFFFFF
                // rather than a negative number.
                return (UInt32) temp[0];
            }
            set
            { 
                // In an unchecked context, values above 0x7FFFFFFF become negative ints with the
                // same bits. A checked build would throw here instead.
                temp[0] = (int)value;
                // The whole BitArray is replaced, so bits 15 to 31 are taken from value as well
                // and come back unchanged through the getter.
                Flags = new BitArray( temp );
            }

        }

        /// <summary>
        /// Gets or sets the f binary.
        /// Binary Mode( Windows Supports only Binary mode no other mode is supported).
        /// </summary>
        /// <value>The f binary.</value>
        public bool fBinary
        {
            // Changing any index here or below changes which bit of FLAGS the property maps to.
            get { return Flags[0]; }
            set { Flags[0] = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether <see cref="Scanalyzer.DCB_Flags"/> f parity.
        /// Parity
        /// </summary>
        /// <value><c>true</c> if f parity; otherwise, <c>false</c>.</value>
        public bool fParity
        {
            get { return Flags[1]; }
            set { Flags[1] = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether <see cref="Scanalyzer.DCB_Flags"/> f out x CTS flow.
        /// CTS (clear-to-send) Flow Control Output handshaking enabled or disabled
        /// If it is enabled, the CTS signal is monitored for output flow control.
        /// If this member is nonzero and fOutxCtsFlow is TRUE, output is suspended until CTS is sent.
        /// If it is enabled, the driver monitors the CTS (Clear to Send) signal for output flow control.
        /// If the signal is not asserted (high), output is suspended until the signal is asserted.
        /// </summary>
        /// <value><c>true</c> if f out x CTS flow; otherwise, <c>false</c>.</value>
        public bool fOutxCtsFlow
        {
            get { return Flags[2]; }
            set { Flags[2] = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether <see cref="Scanalyzer.DCB_Flags"/> f out x DSR flow.
        /// DSR (data-set-ready) signal is monitored for output flow control.
        /// If this member is nonzero and fOutxDsrFlow is TRUE,
        /// output is suspended until DSR is sent.
        /// </summary>
        /// <value><c>true</c> if f out x DSR flow; otherwise, <c>false</c>.</value>
        public bool fOutxDsrFlow
        {
            get { return Flags[3]; }
            set { Flags[3] = value; }
        }
        /// <summary>
        /// Gets or sets the f DTR control.
        /// DTR (data-terminal-ready) flow control. This member can be one of the following values:
        /// DTR_CONTROL_DISABLE
        /// DTR_CONTROL_ENABLE     
        /// DTR_CONTROL_HANDSHAKE          
        /// </summary>
        /// <value>The f DTR control.</value>
        public DTREnum fDtrControl
        {
            get
            {
                // Bits 4 and 5 form a two-bit field worth bit4 + 2 * bit5. 0 is disable, 1 enable,
                // 2 handshake, and 3 reports unknown. Enable alone gives FLAGS 0x10, handshake
                // 0x20.
                if ( !Flags[4] && ! Flags[5] )
                    return DTREnum.DTR_CONTROL_DISABLE;
                else if ( Flags[4] && !Flags[5] )
                    return DTREnum.DTR_CONTROL_ENABLE;
                else if ( !Flags[4] && Flags[5] )
                    return DTREnum.DTR_CONTROL_HANDSHAKE;
                else
                    // Flags[4] && Flags[5]
                    return DTREnum.DTR_CONTROL_UNKNOWN;
            }
            set
            {
                // Any value outside the four cases leaves bits 4 and 5 as they were.
                switch ( value )
                {
                    case DTREnum.DTR_CONTROL_DISABLE:
                        Flags[4] = false;
                        Flags[5] = false;
                        break;
                    case DTREnum.DTR_CONTROL_ENABLE:
                        Flags[4] = true;
                        Flags[5] = false;
                        break;
                    case DTREnum.DTR_CONTROL_HANDSHAKE:
                        Flags[4] = false;
                        Flags[5] = true;
                        break;
                    case DTREnum.DTR_CONTROL_UNKNOWN:
                        Flags[4] = true;
                        Flags[5] = true;
                        break;
                }
            }
        }
        /// <summary>
        /// Sets and Gets DSR Sensativity, Specifies whether the DSR input signal is monitored for output handshaking.
        /// </summary>
        /// <value>if f DSR sensativity; otherwise, <c>false</c>.</value>
        public bool fDsrSensitivity
        {
            get { return Flags[6]; }
            set { Flags[6] = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether <see cref="Scanalyzer.DCB_Flags"/> f TX continue on xoff.
        /// TXContinueOnXoff Output Flow Control.
        /// </summary>
        /// <value><c>true</c> if f TX continue on xoff; otherwise, <c>false</c>.</value>
        public bool fTXContinueOnXoff
        {
            get { return Flags[7]; }
            set { Flags[7] = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether <see cref="Scanalyzer.DCB_Flags"/> f out x.
        /// indicating XON/XOFF flow control is used during transmission
        /// </summary>
        /// <value><c>true</c> if f out x; otherwise, <c>false</c>.</value>
        public bool fOutX
        {
            get { return Flags[8]; }
            set { Flags[8] = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether <see cref="Scanalyzer.DCB_Flags"/> f in x.
        /// XON/XOFF flow control is used during reception.
        /// </summary> 
        /// <value><c>true</c> if f in x; otherwise, <c>false</c>.</value>
        public bool fInX
        {
            get { return Flags[9]; }
            set { Flags[9] = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether <see cref="Scanalyzer.DCB_Flags"/> f error char.
        /// If this member is TRUE, bytes received with parity errors are replaced with the character specified by the ErrorChar member.
        /// If this member is FALSE, replacement does not occur
        /// </summary>
        /// <value><c>true</c> if f error char; otherwise, <c>false</c>.</value>
        public bool fErrorChar
        {
            get { return Flags[10]; }
            set { Flags[10] = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether <see cref="Scanalyzer.DCB_Flags"/> f null.
        /// If this member is TRUE, null bytes are discarded when received.
        /// If this member is FALSE, null bytes are not discarded.
        /// </summary>
        /// <value><c>true</c> if f null; otherwise, <c>false</c>.</value>
        public bool fNull
        {
            get { return Flags[11]; }
            set { Flags[11] = value; }
        }
        /// <summary>
        /// Sets the RTS.
        /// RTS (request-to-send) flow control, This member can be one of the following values:
        /// RTS_CONTROL_DISABLE
        /// RTS_CONTROL_ENABLE
        /// RTS_CONTROL_HANDSHAKE
        /// RTS_CONTROL_TOGGLE  
        /// </summary>
        /// <value>The RTS.</value>
        public RTSEnum fRtsControl
        {
            get
            {
                // Same two-bit encoding over bits 12 and 13. Here 3 maps to toggle, so every
                // combination has a named value. Toggle alone gives FLAGS 0x3000.
                if ( ! Flags[12] && ! Flags[13] )
                    return RTSEnum.RTS_CONTROL_DISABLE;
                else if ( Flags[12] && ! Flags[13] )
                    return RTSEnum.RTS_CONTROL_ENABLE;
                else if ( !Flags[12] && Flags[13] )
                    return RTSEnum.RTS_CONTROL_HANDSHAKE;
                else 
                   // Flags[12] && Flags[13]
                    return RTSEnum.RTS_CONTROL_TOGGLE;
            }
            set
            {
                // Any value outside the four cases leaves bits 12 and 13 as they were.
                switch ( value )
                {
                    case RTSEnum.RTS_CONTROL_DISABLE:
                        Flags[12] = false;
                        Flags[13] = false;
                        break;
                    case RTSEnum.RTS_CONTROL_ENABLE:
                        Flags[12] = true;
                        Flags[13] = false;
                        break;
                    case RTSEnum.RTS_CONTROL_HANDSHAKE:
                        Flags[12] = false;
                        Flags[13] = true;
                        break;
                    case RTSEnum.RTS_CONTROL_TOGGLE:
                        Flags[12] = true;
                        Flags[13] = true;
                        break;
                }
            }
        }
        /// <summary>
        /// AbortOnError, indicating that read and write operations are terminated if an error occurs
        /// </summary>
        /// <value><c>true</c> if f abort on error; otherwise, <c>false</c>.</value>
        public bool fAbortOnError
        {
            get { return Flags[14]; }
            set { Flags[14] = value; }
        }
    }
    #endregion Extensions
    #endregion
}
