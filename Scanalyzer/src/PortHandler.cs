using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Scanalyzer
{
    public partial class PortHandler : IDisposable
    {
        /// <summary>
        /// Thread for Asynchronously reading from the port
        /// </summary>
        private Thread thread;

        /// <summary>
        /// File Access Port
        /// </summary>
        private FileAccessInterface _Port;
        
        /// <summary>
        /// Output back to the user for read
        /// </summary>
        private byte[] Read_Buffer = null;

        /// <summary>
        /// Buffer gives to user for host
        /// </summary>
        private byte[] Write_Buffer = null;

        /// <summary>
        /// Event Handle used to return a reply from reading / writing thread 
        /// </summary>
        private IntPtr ReadFeedBack = System_Calls.CreateEvent(IntPtr.Zero, true, false, null);

        /// <summary>
        /// Event Handle used to return a reply from reading / writing thread 
        /// </summary>
        private IntPtr WriteFeedBack = System_Calls.CreateEvent(IntPtr.Zero, true, false, null);

        /// <summary>
        /// Event Handle used to provide a request to the reading thread
        /// </summary>
        private IntPtr ReadStart = System_Calls.CreateEvent(IntPtr.Zero, true, false, null);

        /// <summary>
        /// Event Handle used to provide a request to the writing thread
        /// </summary>
        private IntPtr WriteStart = System_Calls.CreateEvent(IntPtr.Zero, true, false, null);

        /// <summary>
        /// Event Handle used to terminate the thread
        /// </summary>
        private IntPtr ExitEvent = System_Calls.CreateEvent(IntPtr.Zero, true, false, null);

        /// <summary>
        /// Event Handle used for an event that needs a different thread to execute functions.
        /// </summary>
        private IntPtr DoSpecialStart = System_Calls.CreateEvent(IntPtr.Zero, true, false, null);
        
        /// <summary>
        /// Event Handle used for an event that needs a different threat to return after executing functions
        /// </summary>
        private IntPtr DoSpecialFinish = System_Calls.CreateEvent(IntPtr.Zero, true, false, null);

        /// <summary>
        /// Event Handle when Asynchronous Thread is started.
        /// </summary>
        private IntPtr StartThreadEvent = System_Calls.CreateEvent(IntPtr.Zero, true, false, null);
  
        /// <summary>
        /// Global Lock, so that only one item is accessing the port at any given time. 
        /// </summary>
        private IntPtr GlobalLock = System_Calls.CreateMutex(IntPtr.Zero, false, "Global\\Port_Access_Lock");

        /// <summary>
        /// Logger
        /// </summary>
        private Logger Log = null;

        /// <summary>
        /// Read Bytes requested by the user
        /// </summary>
        private int ReadBytes = BytePacket.MAX_READ_WRITE;

        /// <summary>
        /// PortHandler Constructor
        /// </summary>
        /// <param name="port"> Port type deriving from FileAccessInterface Read/Write Interface for any type of ACSII or HID port </param>
        public PortHandler(FileAccessInterface port)
        {
            Log = new Logger(this);

            _Port = port;
            // Blocks until the worker thread signals StartThreadEvent, so the port is ready when
            // the constructor returns.
            StartAsyncThread();
        }

        /// <summary>
        /// Command Function for User to call a set of functions for the Asynchronous thread
        /// </summary>
        public void ActivateSpecialPortFunctions()
        {
            // The named Global mutex serialises port access across processes, while lock(this)
            // serialises threads of this instance; both are held for the whole exchange.
            lock (this)
            {
                if (System_Calls.WaitForSingleObject(GlobalLock, MasterMDI.LockTimeout) == System_Calls.WAIT_OBJECT_0)
                {
                    //Start Event
                    System_Calls.SetEvent(DoSpecialStart);

                    //Wait for the thread to finish
                    System_Calls.WaitForSingleObject(DoSpecialFinish, System_Calls.INFINITE);
                    
                    //Clear Event
                    System_Calls.ResetEvent(DoSpecialFinish);

                    System_Calls.ReleaseMutex(GlobalLock);
                }
                else
                {
                   Log.Error("Unable to acquire Global Lock.");
                }
            }
        }

        /// <summary>
        /// Start the Asynchronous thread Where most of the functions will take place.
        /// </summary>
        private void StartAsyncThread()
        {
            lock (this)
            {
                Log.Log("Loading Port...");

                if (thread == null)
                {
                    thread = new Thread(this.ThreadProc);
                    thread.IsBackground = true;
                    thread.Start();

                    // Manual-reset events stay signalled until reset, so each one is reset after
                    // being waited on or the next wait would return at once.
                    System_Calls.WaitForSingleObject(StartThreadEvent, System_Calls.INFINITE);
                    System_Calls.ResetEvent(StartThreadEvent);
                    Log.Log("Port Loaded.");
                }
                else
                {
                    Log.Error("Asynchronous Thread is NOT null... already started.");
                }
            }
        }

        /// <summary>
        /// Kill the Asychronous thread, when everythign at the end is finished.
        /// </summary>
        private void EndAsyncThread()
        {
            lock (this)
            {
                if (thread != null)
                {
                    Log.Log("Unloading Port...");

                    // Waits up to ten LockTimeout periods for the worker to leave before aborting
                    // it.
                    System_Calls.SetEvent(ExitEvent);

                    bool no_abort = false;
                    for (int i = 0; i < 10; i++)
                    {
                        no_abort = thread.Join(MasterMDI.LockTimeout);
                        if (no_abort)
                        {
                            break;
                        }
                    }

                    if (!no_abort)
                    {
                        thread.Abort();
                        Log.Error("Thread Aborted. Unclean Exit");
                    }
                    Log.Log("Port Unloaded.");
                }

                thread = null;
            }
        }

        /// <summary>
        /// Function for writing
        /// </summary>
        /// <param name="send"> Message to be sent out synchronously </param>
        public bool Write(ByteMessage send, int timeout)
        {
            bool retval = false;
            lock (this)
            {
                // Cleared before the request so a stale reply is never reported.
                Read_Buffer = null;

	            if ( System_Calls.WaitForSingleObject( GlobalLock, MasterMDI.LockTimeout ) == System_Calls.WAIT_OBJECT_0 )
	            {
		            // The data is copied so the caller may reuse its message while the worker
		            // writes.
		            Write_Buffer = new byte[send.DataBytes.Length];
		            send.DataBytes.CopyTo(Write_Buffer,0);

		            // A late completion of an earlier write that timed out is dropped first.
		            System_Calls.ResetEvent(WriteFeedBack);
		            System_Calls.SetEvent( WriteStart );

		
		            if ( System_Calls.WaitForSingleObject( WriteFeedBack, timeout ) == System_Calls.WAIT_OBJECT_0 )
		            {
                        //Success
                        retval = true;
		            }
		            else //we have a problem
		            {
                        //Timeout
                        retval = false;
		            }

		            // Reset even on timeout; a late completion that arrives afterwards is reset
		            // before the next write starts.
		            System_Calls.ResetEvent(WriteFeedBack);

		            System_Calls.ReleaseMutex( GlobalLock );
	            }
	            else
	            {
		             Log.Error("Could not acquire Global Lock in under 100ms.");
	            }
            }
            return retval;

        }

        /// <summary>
        /// Function for reading synchronously and validating command
        /// </summary>
        /// <param name="send"> Message to be Sent out </param>
        /// <param name="recieve"> Message to recieve back </param>
        public bool WriteReadSync(ByteMessage send, ByteMessage recieve, int timeout)
        {
            bool retval = false;
            lock (this)
            {
                // The worker reads only the expected reply length during this call; the default
                // is restored afterwards.
                ReadBytes = recieve.DataBytes.Length; //Number of Bytes expected to read

                //Send and Recieve given parameters.
                ByteMessage msg = new ByteMessage();
                retval = WriteRead(send, msg, timeout);

                ReadBytes = BytePacket.MAX_READ_WRITE;

                //Return results
                if (retval)
                {
                    if (msg.DataBytes != null)
                    {
                        if (msg.DataBytes.Length == recieve.DataBytes.Length)
                        {
                            for (int i = 0; i < msg.DataBytes.Length; i++)
                            {
                                if (msg.DataBytes[i] != recieve.DataBytes[i])
                                {
                                    string m = string.Format("DATA BYTES \"{0}\" ARE NOT EQUAL TO EXPECTED BYTES \"{1}\" ", msg.DataBytes[i], recieve.DataBytes[i]);
                                    Log.Error(m);
                                    lock (message_lock) { message = m; }
                                    retval = false;
                                }
                            }
                        }
                        else
                        {
                            string m = @"RECIEVE DATA BYTES IS NOT EXPECTED LENGTH";
                            Log.Error(m);
                            lock (message_lock) { message = m; }
                            retval = false;
                        }
                    }
                    else
                    {
                        string m = @"RECIEVE DATA BYTES IS NULL";
                        Log.Error(m);
                        lock (message_lock) { message = m; }
                        retval = false;
                    }

                }

            }
            return retval;
        }

        /// <summary>
        /// Function for writing and reading
        /// </summary>
        /// <param name="send"> Message too send </param>
        /// <param name="recieve"> Message to return </param>
        public bool WriteRead(ByteMessage send, ByteMessage recieve)
        {
            return WriteRead(send, recieve, MasterMDI.SendRecieveTimeout);
        }

        public bool WriteRead(ByteMessage send, ByteMessage recieve, int timeout)
        {
            bool retval = false;
            lock (this)
            {
                Read_Buffer = null;

                // Attempt to acquirethe datalock
                // IF we don't get it in a certain time, something must be causing us to wait
                if (System_Calls.WaitForSingleObject(GlobalLock, MasterMDI.LockTimeout) == System_Calls.WAIT_OBJECT_0)
                {
                    // Set the send command, so the function knows what to send.
                    Write_Buffer = new byte[send.DataBytes.Length];
                    send.DataBytes.CopyTo(Write_Buffer, 0);

                    // Fire an event to tell the thread to start executing
                    // Writing: Fill up the writing buffer
                    System_Calls.SetEvent(ReadStart);
                    System_Calls.SetEvent(WriteStart);

                    // A write timeout is not treated as failure here; the outcome is decided by
                    // whether a reply is read.
                    if (System_Calls.WaitForSingleObject(WriteFeedBack, timeout) == System_Calls.WAIT_OBJECT_0)
                    {
                        //Do Nothing...
                    }
                    else
                    {
                        //DO NOT return true as this WILL break.
                    }

                    //Wait here for reply ( very quickly so we don't deadlock)
                    if (System_Calls.WaitForSingleObject(ReadFeedBack, timeout ) == System_Calls.WAIT_OBJECT_0)
                    {
                          // ReadFeedBack may be seen before Read_Buffer is assigned, so this polls
                          // in 1 ms steps using the remaining timeout as a step count.
                          while (Read_Buffer == null)
                            {
                                timeout--;
                                System.Threading.Thread.Sleep(1);
                                if (timeout <= 0)
                                {
                                    break;
                                }
                            }

                        // Just to make sure that this does not happen again..
                        if (Read_Buffer != null)
                        {
                            lock (Read_Buffer)
                            {
                            recieve.DataBytes = new byte[Read_Buffer.Length];
                            Read_Buffer.CopyTo(recieve.DataBytes, 0);
                            }
                            retval = true;
                        }
                        else
                        {
                            recieve.DataBytes = null;
                            retval = false;
                        }
                    }
                    else
                    {
                        recieve.DataBytes = null;
                        retval = false;
                        
                    }

                    System_Calls.ResetEvent( ReadFeedBack  );
                    System_Calls.ResetEvent( WriteFeedBack );
                    System_Calls.ReleaseMutex(GlobalLock);
                }
                else
                {
                    Log.Error("Could not acquire Global Lock in under 100ms.");
                }

            }
            return retval;
        }

        /// <summary>
        /// Static: one pending error text shared by all PortHandler instances; error_message
        /// returns it once and clears it.
        /// </summary>
        private static string message = null;
        private static object message_lock = new object();
        public static string error_message()
        {
            string m = null;

            lock (message_lock)
            {
                m = message;
                message = null;
            }

            return m;
        }

        /// <summary>
        /// Cleanup all the resources used by PortHandler
        /// </summary>
        public void Dispose()
        {

            //Close the thread directly
            EndAsyncThread();

            //Close Port
            if (_Port != null)
            {
                _Port.Close();
                _Port = null;
            }

            foreach (IntPtr h in new IntPtr[] { ReadFeedBack, WriteFeedBack, ReadStart, WriteStart, ExitEvent, DoSpecialStart, DoSpecialFinish, StartThreadEvent, GlobalLock })
            {
                System_Calls.CloseHandle(h);
            }
        }
    }
}
