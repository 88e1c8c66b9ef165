/*
 * Wraps a Win32 file handle for overlapped reads and writes, with each BytePacket carrying one
 * transfer's pinned buffer, OVERLAPPED structure and completion event. Open must succeed first. A
 * transfer is then started with StartRead or StartWrite and completed with the matching FinishRead
 * or FinishWrite on the same packet, which stores the transferred count in _FinishedSize. The
 * methods that return bool log failures and return false rather than throwing. Close or Dispose
 * releases the file handle, while each packet's event handle and pin are released only by that
 * packet's own Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace Scanalyzer
{
    public class FileAccess : FileAccessInterface, IDisposable
    {
        /*
         *  Constants needed for file access
         */

        protected const uint GENERIC_READ = (0x80000000);
        protected const uint GENERIC_WRITE = (0x40000000);
        protected const uint OPEN_EXISTING = 3;
        protected const uint FILE_ATTRIBUTE_NORMAL = 0x80;
        /// <summary>
        /// FILE_FLAG_OVERLAPPED has the same bit value as GENERIC_WRITE, but it goes into
        /// CreateFile's flags-and-attributes argument rather than the access mask, so the two do
        /// not clash.
        /// </summary>
        protected const uint FILE_FLAG_OVERLAPPED = (0x40000000);

        /*
         *  Error code constants needed to check specific File errors
         */

        protected const uint ERROR_IO_PENDING = 997;
        protected const uint ERROR_MORE_DATA = 234;
        protected const uint ERROR_IO_INCOMPLETE = 996;

        /*
         *  File Handle class object
         */
        protected IntPtr handle;
        /// <summary>
        /// Set by Open to the path most recently passed in.
        /// </summary>
        protected String _FileName;

        /// <summary>
        /// Created per instance in the constructor, so each FileAccess logs under the "FileAccess"
        /// name.
        /// </summary>
        private Logger Log = null;

        public FileAccess()
        {
            Log = new Logger("FileAccess");
         }
        /// <summary>
        /// Zero after Close; while a failed Open is in place it holds that failed value.
        /// </summary>
        public IntPtr Handle
        {
            get { return handle; }
        }
        
        public virtual void Close()
        {
            System_Calls.CloseHandle(handle);
            handle = IntPtr.Zero;
        }
         
        public virtual bool Open(String FileName)
        {
            _FileName = FileName;
            // Share mode 0 keeps other openers out while this handle is open, and OPEN_EXISTING
            // makes the call fail when the file does not exist. The overlapped flag means every
            // transfer needs an OVERLAPPED, which here is the packet's OLP.
            handle = System_Calls.CreateFile(FileName,
                        GENERIC_READ | GENERIC_WRITE,
                        0, // no sharing
                        0, //no security attributes
                        OPEN_EXISTING, //no create, only open
                        FILE_FLAG_OVERLAPPED, // overlapped I/O
                        0); // no template file handle
            // CreateFile reports failure as INVALID_HANDLE_VALUE (-1); zero is rejected as well.
            if (handle != IntPtr.Zero && handle != new IntPtr(-1))
            {
                return true;
            }
            else
            {
                Log.Error("Create File: ");
                return false;
            }
        }

        /// <summary>
        /// The packet's buffer and OVERLAPPED must stay alive and untouched until FinishRead
        /// returns, because the OS writes into them after this call returns. The buffer is pinned
        /// for the packet's life, and the count is left to FinishRead, as overlapped I/O asks.
        /// </summary>
        public virtual unsafe bool StartRead(ref BytePacket bp)
        {
            // Requests bp._Size bytes rather than the full 65535-byte buffer, so the caller sets
            // _Size before reading. The file position comes from the offset fields in bp.OLP.
            bool ReadOK = System_Calls.ReadFile(handle, (byte*)bp.Pinned.AddrOfPinnedObject(), bp._Size, null,
                ref bp.OLP);

            if (false == ReadOK)
            {
                // The last-error value must be read straight after ReadFile, before any other
                // system call replaces it.
                int Win32Error = Marshal.GetLastWin32Error();
                // Built only for its readable message text; it is never thrown.
                System.ComponentModel.Win32Exception w32ex = new System.ComponentModel.Win32Exception(Win32Error);

                // ERROR_IO_PENDING means the read was queued rather than refused, so it counts as
                // success and FinishRead must follow.
                if(ERROR_IO_PENDING == Win32Error)
                {
                    ReadOK = true;
                }
                else
                {
                    Log.Error("Start Read: {0}", w32ex.Message);
                }
            }
            return ReadOK;
        }

        public virtual unsafe bool StartWrite(ref BytePacket bp)
        {
            // Sends the first bp._Size bytes of the buffer, as set by SetData. A write that
            // completes at once also returns true and still needs FinishWrite to record the count.
            bool WriteOK = System_Calls.WriteFile(handle, (byte*)bp.Pinned.AddrOfPinnedObject(), bp._Size, null,
                ref bp.OLP);
            if (false == WriteOK)
            {
                int Win32Error = Marshal.GetLastWin32Error();
                if (ERROR_IO_PENDING == Win32Error)
                {
                    WriteOK = true;
                }
                else
                {
                    System.ComponentModel.Win32Exception w32ex = new System.ComponentModel.Win32Exception(Win32Error);
                    Log.Error("Start Write: {0}", w32ex.Message);
                }
            }
            return WriteOK;
        }

        public virtual bool FinishRead(ref BytePacket bp)
        {
            // The final argument is the wait flag, so the call waits until the transfer ends. For
            // example, a read that returns 200 bytes sets _FinishedSize to 200, and GetData then
            // yields exactly 200 bytes.
            bool Finished = System_Calls.GetOverlappedResult(handle, ref bp.OLP, out bp._FinishedSize, true);
            if (false == Finished)
            {
                int Win32Error = Marshal.GetLastWin32Error();
                System.ComponentModel.Win32Exception w32ex = new System.ComponentModel.Win32Exception(Win32Error);
                Log.Error("Finish Read: {0}", w32ex.Message);
            }
            return Finished;
        }

        public virtual bool FinishWrite(ref BytePacket bp)
        {
            // Same completion call as FinishRead; here _FinishedSize becomes the number of bytes
            // written.
            bool Finished = System_Calls.GetOverlappedResult(handle, ref bp.OLP, out bp._FinishedSize, true);
            if(false == Finished)
            {
                int Win32Error = Marshal.GetLastWin32Error();
                System.ComponentModel.Win32Exception w32ex = new System.ComponentModel.Win32Exception(Win32Error);
                Log.Error("Finish Write: {0}", w32ex.Message);
            }
            return Finished;
        }

        public virtual bool CancelIO(ref BytePacket bp)
        {
            // Cancels pending operations that the calling thread issued on this handle, whichever
            // packets they use.
            bool Cancelled = System_Calls.CancelIo(handle);
            if (false == Cancelled)
            {
                int Win32Error = Marshal.GetLastWin32Error();
                System.ComponentModel.Win32Exception w32ex = new System.ComponentModel.Win32Exception(Win32Error);
                Log.Error("Cancel IO: {0}", w32ex.Message);
            }
            
            return Cancelled;
         }

        /// <summary>
        /// Does nothing here; it is virtual so a subclass can override it.
        /// </summary>
        public virtual void DoSpecialOperations()
        {
        }

        /// <summary>
        /// Closes only the file handle; packets are disposed separately.
        /// </summary>
        public virtual void Dispose()
        {
            Close();
        }
    }

    public class BytePacket : IDisposable
    {
        /// <summary>
        /// Buffer capacity. SetData needs data no longer than this, because it copies straight into
        /// _Bytes by index.
        /// </summary>
        public const int MAX_READ_WRITE = 65535;
        public byte[] _Bytes;
        public int _Size = 0;
        public int _FinishedSize = 0;
        /// <summary>
        /// Shared by the Start and Finish calls of one transfer. Its event handle is created in the
        /// constructor.
        /// </summary>
        public System.Threading.NativeOverlapped OLP = new System.Threading.NativeOverlapped();
        /// <summary>
        /// Keeps _Bytes in place while an overlapped transfer may write into it.
        /// </summary>
        public GCHandle Pinned;
        public BytePacket()
        {
            // Manual-reset (true), initially unsignalled (false), unnamed event that marks
            // completion of the overlapped transfer.
            OLP.EventHandle = System_Calls.CreateEvent(IntPtr.Zero, true, false, null);
            _Bytes = new byte[MAX_READ_WRITE];
            // Pinned so the address passed to ReadFile or WriteFile stays valid until Dispose
            // frees the pin.
            Pinned = GCHandle.Alloc(_Bytes, GCHandleType.Pinned);
            _Size = 0;
            Clear();
        }
        public void Dispose()
        {
            // Clear has to run before _Bytes is set to null, because it writes every element of
            // the array.
            System_Calls.CloseHandle(OLP.EventHandle);
            Clear();
            Pinned.Free();
            _Bytes = null;
            _Size = 0;
            _FinishedSize = 0;
        }
        
        /// <summary>
        /// For example, a 10-byte array sets _Size to 10, so the next StartWrite sends those 10
        /// bytes.
        /// </summary>
        public void SetData(ref byte[] data)
        {
            _FinishedSize = 0;
            _Size = data.Length;
            for (int count = 0; count < _Size; count++)
            {
                _Bytes[count] = data[count];
            }
        }
        public void GetData(ref byte[] data)
        {
            // Replaces the caller's array with a new one sized to _FinishedSize; after Clear this
            // gives an empty array.
            data = new byte[_FinishedSize];
            for (int count = 0; count < _FinishedSize; count++) data[count] = _Bytes[count];
        }

        public void Clear()
        {
            _Size = 0;
            _FinishedSize = 0;
            // Zeroes the whole buffer, whatever _Size was.
            for (int count = 0; count < MAX_READ_WRITE; count++) _Bytes[count] = 0;
        }
        public IntPtr Event
        {
            get { return OLP.EventHandle; }
        }
    }
}
