using System;
using System.Runtime.Remoting;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;

namespace Scanalyzer
{
    /// <summary>
    /// RS232 port Class.
    /// </summary>
    /// Implements the low level communication protocol with the scanner.
    public class RS232Port : FileAccess
    {
        #region Buffer Size Constants
        /// <summary>
        /// Size of the input buffer.
        /// </summary>
        private const int IN_BUFFER_SIZE = 65536;
        /// <summary>
        /// Size of the output buffer.
        /// </summary>
        private const int OUT_BUFFER_SIZE = 65536;
        #endregion
        #region Inter-char timeout
        /// <summary>
        /// Value of the Timeout.
        /// </summary>
        /// <value>The max number of miliseconds to wait for a byte to be received before timing out.</value>
        public const int INTER_CHAR_TIMEOUT = 100;
        #endregion

        /// <summary>
        /// Constructor with ownership.
        /// </summary>
        /// <returns>The constructed RS232 Port.</returns>
        /// <param name="COM_N">The COM port name "COM#".</param>
        /// <param name="baud">The baud rate.</param>
        /// <param name="data_bits">The number of data bits.</param>
        /// <param name="parity">ODD, ZERO, EVEN</param>
        /// <param name="stop_bits">The number of stop bits.</param>
        /// <remarks>
        /// <para>This constructor creates a handle to the open port, only if it is able to communicate between the program and the port.</para>
        /// <para>Throws Exceptions on openning the port and creating the stream.</para>
        /// </remarks>
        /// <exception cref="IOException">Thrown when unable to open the port.</exception>
        /// <exception cref="OutOfMemoryException">Thrown when unable to allocate memory for the input and output buffer.</exception>
        /// <exception cref="ArgumentException">Thrown when the COM port is not found or is no longer connected to the system.</exception>
        public static RS232Port BuildRS232Port( string COM_N, int baud, byte data_bits, byte parity, byte stop_bits )
        {
            RS232Port port = new RS232Port();

            if ( !COM_N.StartsWith( @"\\.\" ) ) // Make the string start with the proper prefix for COM#
            {
                COM_N = @"\\.\" + COM_N;
            }

            if ( !port.Open( COM_N ) ) // Open the port
            {
                return null;
            }

            if ( !port.PurgeComm () ) // Clear all commands to the port.
            {
                port.Close();
                return null;
            }

            if ( !port.SetupComm() ) // Setup the comm port
            {
                port.Close();
                return null;
            }

            COMMTIMEOUTS cto = port.CTO;
            cto.ReadIntervalTimeout = INTER_CHAR_TIMEOUT; // Inter-Character Timeout is 100ms.
            cto.ReadTotalTimeoutConstant = 0;
            cto.ReadTotalTimeoutMultiplier = 0;
            cto.WriteTotalTimeoutConstant = 0;
            cto.WriteTotalTimeoutMultiplier = 0;
            port.CTO = cto;

            DCB dcb = port.dcb;

            port.RTS = true;
            port.DTR = true;
            DCB_Flags flags = new DCB_Flags();
            dcb.BaudRate = baud;
            dcb.wReserved = 0x0000;
            dcb.XonLim = INTER_CHAR_TIMEOUT;
            dcb.XoffLim = INTER_CHAR_TIMEOUT;
            dcb.ByteSize = data_bits;
            dcb.Parity = parity;
            dcb.StopBits = stop_bits;
            dcb.XonChar = 0x11;
            dcb.XoffChar = 0x13;
            dcb.ErrorChar = 0xFF;
            dcb.flags = 0x00001093U;
            dcb.EofChar = 0x0D;
            dcb.EvtChar = 0xFF;
            port.dcb = dcb;
            if ( port.CommStateError != null ) // The port refused the settings.
            {
                port.Close();
                return null;
            }

            if ( !port.PurgeComm() ) // Clear all commands to the port.
            {
                port.Close();
                return null;
            }

            return port;
        }

        public int PassBaud { get; set; }

        /// <summary>
        /// Why the last dcb setting was refused; null when it was taken.
        /// </summary>
        private string CommStateError = null;

        /// <summary>
        /// Clears the buffers and cancels any I/O that maybe pending.
        /// </summary>
        /// <returns>Whether the comm port was purged or not.</returns>
        private bool PurgeComm()
        {
            return System_Calls.PurgeComm( handle, (uint) 15 );
        }

        /// <summary>
        /// Sets the DCB for the COM port.
        /// </summary>
        /// <returns><c>true</c>, if state was set for the port, returns <c>false</c> otherwise.</returns>
        public DCB dcb
        {
            get
            {
                DCB retval = new DCB();
                System_Calls.GetCommState( handle, ref retval );
                return retval;
            }
            set
            {
                bool resultGetCommState = System_Calls.SetCommState( handle, ref value );
                CommStateError = null;
                if ( !resultGetCommState )
                {
                    CommStateError =  GetLastErrorMessage();
                }
                
                PassBaud = value.BaudRate;
            }
        }

        /// <summary>
        /// Sets up the comm port.
        /// </summary>
        /// <returns>status of port being setup.</returns>
        private bool SetupComm()
        {
            return System_Calls.SetupComm( handle, RS232Port.IN_BUFFER_SIZE, RS232Port.OUT_BUFFER_SIZE );
        }

        private string GetLastErrorMessage()
        {
            int error_num = Marshal.GetLastWin32Error();
            return new Win32Exception(error_num).Message;
        }

        /// <summary>
        /// The ComTimeouts object.
        /// </summary>
        /// <value>get the comm timeouts.</value>
        public COMMTIMEOUTS CTO
        {
            get
            {
                COMMTIMEOUTS retval = new COMMTIMEOUTS();
                System_Calls.GetCommTimeouts( handle, ref retval );
                return retval;
            }

            set
            {
                System_Calls.SetCommTimeouts( handle, ref value );
            }
        }

        /// <summary>
        /// Escape communications thread.
        /// </summary>
        /// <returns>whether the thread was able to escape communications.</returns>
        /// <param name="dwfunc">Function that the escape function will run.</param>
        private bool EscapeComm( System_Calls.ExtendedFunctions dwfunc )
        {
            return System_Calls.EscapeCommFunction( handle, dwfunc );
        }

        /// <summary>
        /// Sets the RTS
        /// </summary>
        /// <value> the value is set on RTS or Or not.</value>
        /// <remarks>Sets the RTS (Request to Send) to either Set or Unset (to ready).</remarks>
        public bool RTS
        {
            set
            {
                if ( value )
                    EscapeComm( System_Calls.ExtendedFunctions.SETRTS );
                else
                    EscapeComm( System_Calls.ExtendedFunctions.CLRRTS );
            }
        }

        /// <summary>
        /// Sets the DTR
        /// </summary>
        /// <value>Whether the DTR is set to ready to send.</value>
        /// <remarks>Sets the DTR (Data to send) to either Set or Unset (to ready).</remarks>
        public bool DTR
        {
            set
            {
                if ( value )
                    EscapeComm( System_Calls.ExtendedFunctions.SETDTR );
                else
                    EscapeComm( System_Calls.ExtendedFunctions.CLRDTR );
            }
        }

        /// <summary>
        /// Dispose of the object.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Do this when communication fails and need to reset the port.
        /// </summary>
        /// <remarks> set the port back to first baud rate</remarks>
        public override void DoSpecialOperations()
        {
            DCB dcb = this.dcb;
            dcb.BaudRate = PassBaud;
            this.dcb = dcb;

        }
        #region Monitor Constructor
        public RS232Port()            
        : base()
        {
        }
        #endregion
    }

}
