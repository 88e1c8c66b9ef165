/*
 * Emulates the Win32 handle model over managed objects: each Create call stores an object in a
 * process-wide table and returns its key as the handle, and every other call looks the key up and
 * fails softly (false, or WAIT_FAILED for waits) when it finds nothing of the expected type. A
 * serial device is read by a background thread into a byte queue; ReadFile drains that queue under
 * the device's COMMTIMEOUTS, while WriteFile writes straight to the stream. Both finish before
 * returning, store the byte count under the overlapped event and set that event, so
 * GetOverlappedResult only waits on the event and collects the count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading;

namespace Scanalyzer
{
    /// <summary>
    /// The program's own wrapper of the Windows calls it uses (events, mutex, semaphores, serial
    /// file I/O, comm state and timeouts, internet state). kernel32 and wininet are not there
    /// under Mono, so it is written in managed code with the same signatures and contract: a handle
    /// is an IntPtr that refers to a managed object, named objects are shared by name, and a
    /// device is opened by the path after the \\.\ prefix.
    /// </summary>
    public static class System_Calls
    {
        /// <summary>
        /// Same numeric values as the Win32 wait results, so callers compare against them as they
        /// would with kernel32.
        /// </summary>
        public const uint WAIT_OBJECT_0 = 0;
        public const uint WAIT_TIMEOUT = 0x102;
        public const int INFINITE = -1;

        public enum ExtendedFunctions : uint
        {
            SETRTS = 3,
            CLRRTS = 4,
            SETDTR = 5,
            CLRDTR = 6
        }

        [Flags]
        public enum InternetConnectionState_e : int
        {
            INTERNET_CONNECTION_MODEM = 0x01,
            INTERNET_CONNECTION_LAN = 0x02,
            INTERNET_CONNECTION_PROXY = 0x04,
            INTERNET_CONNECTION_OFFLINE = 0x20,
            INTERNET_CONNECTION_CONFIGURED = 0x40
        }

        /// <summary>
        /// Keys come from NextHandle, start at 1 and only grow, so a closed handle finds nothing
        /// rather than a later object.
        /// </summary>
        private static readonly Dictionary<long, object> Handles = new Dictionary<long, object>();
        /// <summary>
        /// Entries are never removed, so CloseHandle on a named object leaves it reachable by name.
        /// </summary>
        private static readonly Dictionary<string, object> Named = new Dictionary<string, object>();
        private static long NextHandle = 1;

        private static IntPtr AddHandle(object o)
        {
            lock (Handles)
            {
                long id = NextHandle++;
                Handles.Add(id, o);
                return new IntPtr(id);
            }
        }

        private static object GetHandle(IntPtr h)
        {
            lock (Handles)
            {
                object o;
                Handles.TryGetValue(h.ToInt64(), out o);
                return o;
            }
        }

        /// <summary>
        /// A null name gets a fresh, unshared object; a known name returns the existing one without
        /// calling create, so a later caller's initial state, reset mode or counts are ignored.
        /// Example: CreateEvent(..., true, false, "X") then CreateEvent(..., false, true, "X") give
        /// two handles to the first, manual-reset event, its state untouched by the second call.
        /// </summary>
        private static object GetNamed(string name, Func<object> create)
        {
            if (name == null)
            {
                return create();
            }
            lock (Named)
            {
                object o;
                if (!Named.TryGetValue(name, out o))
                {
                    o = create();
                    Named.Add(name, o);
                }
                return o;
            }
        }

        #region Synchronisation objects
        /// <summary>
        /// Each call returns a new handle, even for a name already created, so one event may be
        /// reachable through several handles.
        /// </summary>
        public static IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName)
        {
            return AddHandle(GetNamed(lpName, () => new EventWaitHandle(bInitialState, bManualReset ? EventResetMode.ManualReset : EventResetMode.AutoReset)));
        }

        public static bool SetEvent(IntPtr hEvent)
        {
            EventWaitHandle e = GetHandle(hEvent) as EventWaitHandle;
            return e != null && e.Set();
        }

        public static bool ResetEvent(IntPtr hEvent)
        {
            EventWaitHandle e = GetHandle(hEvent) as EventWaitHandle;
            return e != null && e.Reset();
        }

        public static IntPtr CreateMutex(IntPtr lpMutexAttributes, bool bInitialOwner, string lpName)
        {
            return AddHandle(GetNamed(lpName, () => new Mutex(bInitialOwner)));
        }

        /// <summary>
        /// A handle that is missing or not a Mutex, or a mutex the calling thread does not own,
        /// throws inside the try and yields false.
        /// </summary>
        public static bool ReleaseMutex(IntPtr hMutex)
        {
            try
            {
                ((Mutex)GetHandle(hMutex)).ReleaseMutex();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Opens the existing semaphore when one of that name is already there.
        /// </summary>
        public static IntPtr CreateSemaphore(IntPtr lpSemaphoreAttributes, int lInitialCount, int lMaximumCount, string lpName)
        {
            // Semaphore needs a maximum of at least 1, so 0 or a negative maximum becomes 1; an
            // initial count above that maximum still throws from the constructor.
            return AddHandle(GetNamed(lpName, () => new Semaphore(lInitialCount, Math.Max(1, lMaximumCount))));
        }

        public static bool ReleaseSemaphore(IntPtr hSemaphore, int lReleaseCount, IntPtr lpPreviousCount)
        {
            try
            {
                ((Semaphore)GetHandle(hSemaphore)).Release(lReleaseCount);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static uint WaitForSingleObject(IntPtr hHandle, int dwMilliseconds)
        {
            WaitHandle w = GetHandle(hHandle) as WaitHandle;
            if (w == null)
            {
                // 0xFFFFFFFF is the Win32 WAIT_FAILED value, returned when the handle is unknown
                // or not waitable.
                return 0xFFFFFFFF;
            }
            try
            {
                return w.WaitOne(dwMilliseconds) ? WAIT_OBJECT_0 : WAIT_TIMEOUT;
            }
            catch (AbandonedMutexException)
            {
                // The wait still acquires an abandoned mutex, so it counts as signalled.
                return WAIT_OBJECT_0;
            }
        }

        /// <summary>
        /// Waits for any one of the handles; returns WAIT_OBJECT_0 plus its index, or WAIT_TIMEOUT.
        /// </summary>
        public static uint WaitForMultipleObjects(IntPtr[] lpHandles, int dwMilliseconds)
        {
            // Every handle must resolve to a WaitHandle; WaitAny returns the lowest index among
            // those signalled, so in the PortHandler array ExitEvent wins over DoSpecialStart and
            // WriteStart.
            WaitHandle[] w = Array.ConvertAll(lpHandles, h => (WaitHandle)GetHandle(h));
            int index = WaitHandle.WaitAny(w, dwMilliseconds);
            // Example: index 2 gives WAIT_OBJECT_0 + 2 = 2; a timeout gives 0x102.
            return index == WaitHandle.WaitTimeout ? WAIT_TIMEOUT : WAIT_OBJECT_0 + (uint)index;
        }

        /// <summary>
        /// The key is removed first, so later calls on this handle fail; only a serial device is
        /// closed, and other objects just lose this handle.
        /// </summary>
        public static bool CloseHandle(IntPtr hObject)
        {
            object o;
            lock (Handles)
            {
                if (!Handles.TryGetValue(hObject.ToInt64(), out o))
                {
                    return false;
                }
                Handles.Remove(hObject.ToInt64());
            }
            SerialDevice d = o as SerialDevice;
            if (d != null)
            {
                d.Close();
            }
            return true;
        }
        #endregion

        #region Serial device
        /// <summary>
        /// An open device: a reader thread queues what arrives, and reads take from that queue by
        /// the handle's COMMTIMEOUTS.
        /// </summary>
        private class SerialDevice
        {
            /// <summary>
            /// State is only stored for Get/SetCommState; Timeouts is what ReadFile reads its
            /// limits from.
            /// </summary>
            public FileStream Stream;
            public DCB State;
            public COMMTIMEOUTS Timeouts;
            /// <summary>
            /// Received is also the lock for Results, CancelCount and Closed, and the monitor
            /// ReadFile waits on.
            /// </summary>
            public readonly Queue<byte> Received = new Queue<byte>();
            /// <summary>
            /// Byte counts of finished ReadFile and WriteFile calls, keyed by their overlapped
            /// event handle, for GetOverlappedResult; a later operation on the same event
            /// overwrites the entry.
            /// </summary>
            public readonly Dictionary<IntPtr, int> Results = new Dictionary<IntPtr, int>();
            /// <summary>
            /// Incremented by CancelIo; a ReadFile that sees it change since it started stops.
            /// </summary>
            public int CancelCount = 0;
            public bool Closed = false;

            public void ReaderProc()
            {
                byte[] buffer = new byte[4096];
                try
                {
                    int n;
                    // Read blocks until bytes arrive; 0 means end of stream, and an exception,
                    // such as one on a disposed stream, also ends the loop.
                    while ((n = Stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        lock (Received)
                        {
                            for (int i = 0; i < n; i++)
                            {
                                Received.Enqueue(buffer[i]);
                            }
                            Monitor.PulseAll(Received);
                        }
                    }
                }
                catch (Exception)
                {
                }
                lock (Received)
                {
                    // Marks the device closed so a waiting ReadFile returns what it has instead of
                    // waiting for bytes that cannot come.
                    Closed = true;
                    Monitor.PulseAll(Received);
                }
            }

            public void Close()
            {
                // Readers are woken before the stream is disposed; errors while disposing are
                // ignored.
                lock (Received)
                {
                    Closed = true;
                    Monitor.PulseAll(Received);
                }
                try
                {
                    Stream.Dispose();
                }
                catch (Exception)
                {
                }
            }
        }

        public static IntPtr CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode, uint lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, uint hTemplateFile)
        {
            // Drops the \\.\ device prefix, so "\\.\/dev/ttyUSB0" opens "/dev/ttyUSB0"; a name
            // without the prefix is used as is.
            string path = lpFileName.StartsWith(@"\\.\") ? lpFileName.Substring(4) : lpFileName;
            SerialDevice d = new SerialDevice();
            try
            {
                // A buffer size of 1 turns off FileStream's own buffering, so bytes reach the
                // queue as Read returns them and writes go straight out; the access, share,
                // disposition and flag arguments are not used.
                d.Stream = new FileStream(path, FileMode.Open, System.IO.FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            }
            catch (Exception)
            {
                // -1 is the Win32 INVALID_HANDLE_VALUE, so callers test for failure the usual way.
                return new IntPtr(-1);
            }
            // Only DCBlength is set; every other field stays default until SetCommState stores a
            // caller's DCB.
            d.State.DCBlength = 28;
            // Background, so the reader never keeps the process alive.
            Thread reader = new Thread(d.ReaderProc);
            reader.IsBackground = true;
            reader.Start();
            return AddHandle(d);
        }

        /// <summary>
        /// Completes at once (as an overlapped read may): waits for the first byte, then ends once
        /// ReadIntervalTimeout ms pass without another, when the buffer is full, or on CancelIo.
        /// </summary>
        public static unsafe bool ReadFile(IntPtr hFile, byte* lpBuffer, int nNumberOfBytesToRead, int* lpNumberOfBytesRead, ref NativeOverlapped lpOverlapped)
        {
            SerialDevice d = GetHandle(hFile) as SerialDevice;
            if (d == null)
            {
                return false;
            }
            int count = 0;
            lock (d.Received)
            {
                // Snapshot taken so a CancelIo during this call can be told apart from earlier
                // ones.
                int cancel = d.CancelCount;
                COMMTIMEOUTS cto = d.Timeouts;
                // Overall limit = ReadTotalTimeoutConstant + ReadTotalTimeoutMultiplier × bytes
                // asked; e.g. 500 + 10 × 64 = 1140 ms, and 0 means no overall limit.
                int total = (int)(cto.ReadTotalTimeoutConstant + cto.ReadTotalTimeoutMultiplier * (uint)nNumberOfBytesToRead);
                DateTime deadline = DateTime.Now.AddMilliseconds(total);
                while (count < nNumberOfBytesToRead)
                {
                    if (d.Received.Count > 0)
                    {
                        // Queued bytes are taken before close or cancel is checked, so data
                        // already received is still returned.
                        lpBuffer[count++] = d.Received.Dequeue();
                        continue;
                    }
                    if (d.Closed || cancel != d.CancelCount)
                    {
                        break;
                    }
                    // Before the first byte there is no interval limit; after it, each gap between
                    // bytes may last at most ReadIntervalTimeout ms when that is set.
                    int wait = Timeout.Infinite;
                    if (count > 0 && cto.ReadIntervalTimeout > 0)
                    {
                        wait = (int)cto.ReadIntervalTimeout;
                    }
                    if (total > 0)
                    {
                        int left = (int)(deadline - DateTime.Now).TotalMilliseconds;
                        if (left <= 0)
                        {
                            break;
                        }
                        // The wait is cut to the time left before the deadline; e.g. an interval
                        // of 50 with 30 ms left waits 30.
                        wait = (wait == Timeout.Infinite) ? left : Math.Min(wait, left);
                    }
                    // Wait releases the lock so ReaderProc can enqueue; a timeout with an empty
                    // queue ends the read, while a pulse or a byte arriving late loops back.
                    if (!Monitor.Wait(d.Received, wait) && d.Received.Count == 0)
                    {
                        break;
                    }
                }
                if (lpNumberOfBytesRead != null)
                {
                    *lpNumberOfBytesRead = count;
                }
                // Stored even for a cancelled read, under the lock shared with
                // GetOverlappedResult.
                d.Results[lpOverlapped.EventHandle] = count;
                // Only a cancel with nothing read fails, and then the event stays unset; a closed
                // device or an expired limit with zero bytes still returns true with a count of 0.
                if (count == 0 && cancel != d.CancelCount)
                {
                    return false;
                }
            }
            // Setting the event marks completion, so GetOverlappedResult finds it signalled
            // without waiting.
            SetEvent(lpOverlapped.EventHandle);
            return true;
        }

        public static unsafe bool WriteFile(IntPtr hFile, byte* lpBuffer, int nNumberOfBytesToWrite, int* lpNumberOfBytesWritten, ref NativeOverlapped lpOverlapped)
        {
            SerialDevice d = GetHandle(hFile) as SerialDevice;
            if (d == null)
            {
                return false;
            }
            // Copies from the caller's pointer; nNumberOfBytesToWrite bytes of lpBuffer must be
            // readable.
            byte[] data = new byte[nNumberOfBytesToWrite];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = lpBuffer[i];
            }
            try
            {
                // Write and Flush finish before returning, so the data is out when the event is
                // set; a failure returns false with no count stored and the event unset.
                d.Stream.Write(data, 0, data.Length);
                d.Stream.Flush();
            }
            catch (Exception)
            {
                return false;
            }
            if (lpNumberOfBytesWritten != null)
            {
                *lpNumberOfBytesWritten = data.Length;
            }
            lock (d.Received)
            {
                d.Results[lpOverlapped.EventHandle] = data.Length;
            }
            SetEvent(lpOverlapped.EventHandle);
            return true;
        }

        /// <summary>
        /// Waits on the operation's event (indefinitely when bWait, otherwise only checks it),
        /// resets it so the next operation on that event starts unsignalled, then returns the
        /// stored count; false if the event is unset or no count was stored.
        /// </summary>
        public static bool GetOverlappedResult(IntPtr hFile, ref NativeOverlapped lpOverlapped, out int lpNumberOfBytesTransferred, bool bWait)
        {
            lpNumberOfBytesTransferred = 0;
            SerialDevice d = GetHandle(hFile) as SerialDevice;
            if (d == null)
            {
                return false;
            }
            if (WaitForSingleObject(lpOverlapped.EventHandle, bWait ? INFINITE : 0) != WAIT_OBJECT_0)
            {
                return false;
            }
            ResetEvent(lpOverlapped.EventHandle);
            lock (d.Received)
            {
                return d.Results.TryGetValue(lpOverlapped.EventHandle, out lpNumberOfBytesTransferred);
            }
        }

        public static bool CancelIo(IntPtr hFile)
        {
            SerialDevice d = GetHandle(hFile) as SerialDevice;
            if (d == null)
            {
                return false;
            }
            lock (d.Received)
            {
                // Bumping the counter and pulsing wakes a waiting ReadFile, which sees the change
                // and stops; a ReadFile started afterwards takes a new snapshot and is unaffected.
                d.CancelCount++;
                Monitor.PulseAll(d.Received);
            }
            return true;
        }

        /// <summary>
        /// Flags 15 (abort and clear both directions) drop what has been received.
        /// </summary>
        public static bool PurgeComm(IntPtr hFile, uint dwFlags)
        {
            SerialDevice d = GetHandle(hFile) as SerialDevice;
            if (d == null)
            {
                return false;
            }
            // dwFlags is not examined: every call drops all queued received bytes, and writes are
            // never queued here.
            lock (d.Received)
            {
                d.Received.Clear();
            }
            return true;
        }

        public static bool SetupComm(IntPtr hFile, int dwInQueue, int dwOutQueue)
        {
            // Queue sizes are ignored; succeeds for any open device.
            return GetHandle(hFile) is SerialDevice;
        }

        public static bool GetCommState(IntPtr hFile, ref DCB lpDCB)
        {
            SerialDevice d = GetHandle(hFile) as SerialDevice;
            if (d == null)
            {
                return false;
            }
            lpDCB = d.State;
            return true;
        }

        public static bool SetCommState(IntPtr hFile, ref DCB lpDCB)
        {
            SerialDevice d = GetHandle(hFile) as SerialDevice;
            if (d == null)
            {
                return false;
            }
            d.State = lpDCB;
            return true;
        }

        public static bool GetCommTimeouts(IntPtr hFile, ref COMMTIMEOUTS lpCommTimeouts)
        {
            SerialDevice d = GetHandle(hFile) as SerialDevice;
            if (d == null)
            {
                return false;
            }
            lpCommTimeouts = d.Timeouts;
            return true;
        }

        public static bool SetCommTimeouts(IntPtr hFile, ref COMMTIMEOUTS lpCommTimeouts)
        {
            SerialDevice d = GetHandle(hFile) as SerialDevice;
            if (d == null)
            {
                return false;
            }
            d.Timeouts = lpCommTimeouts;
            return true;
        }

        /// <summary>
        /// A pseudo-terminal has no modem lines; the call succeeds on an open device.
        /// </summary>
        public static bool EscapeCommFunction(IntPtr hFile, ExtendedFunctions dwFunc)
        {
            return GetHandle(hFile) is SerialDevice;
        }
        #endregion

        /// <summary>
        /// Connected when a network interface other than loopback is up.
        /// </summary>
        public static bool InternetGetConnectedState(ref InternetConnectionState_e lpdwFlags, int dwReserved)
        {
            // Reports LAN for the first interface that is up and not loopback, without contacting
            // any host; with none, the flags become OFFLINE and the result false.
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (ni.OperationalStatus == OperationalStatus.Up && ni.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                {
                    lpdwFlags = InternetConnectionState_e.INTERNET_CONNECTION_LAN;
                    return true;
                }
            }
            lpdwFlags = InternetConnectionState_e.INTERNET_CONNECTION_OFFLINE;
            return false;
        }
    }
}
