using System;
using System.Threading;

namespace Scanalyzer
{
    public partial class PortHandler
    {
        /// <summary>
        /// Reader of the request in progress, null when no read is pending.
        /// </summary>
        private Thread ReadThread = null;

        /// <summary>
        /// Worker thread: serves write, read and special requests until ExitEvent. A read runs on
        /// its own thread, so a read that gets no answer is cancelled by the next request instead
        /// of holding this one.
        /// </summary>
        private void ThreadProc()
        {
            IntPtr[] requests = new IntPtr[] { ExitEvent, DoSpecialStart, WriteStart };
            BytePacket WritePacket = new BytePacket();

            System_Calls.SetEvent(StartThreadEvent);

            while (true)
            {
                uint which = System_Calls.WaitForMultipleObjects(requests, System_Calls.INFINITE);
                if (which == System_Calls.WAIT_OBJECT_0)
                {
                    break;
                }
                else if (which == System_Calls.WAIT_OBJECT_0 + 1)
                {
                    System_Calls.ResetEvent(DoSpecialStart);
                    _Port.DoSpecialOperations();
                    System_Calls.SetEvent(DoSpecialFinish);
                }
                else if (which == System_Calls.WAIT_OBJECT_0 + 2)
                {
                    System_Calls.ResetEvent(WriteStart);
                    EndRead();
                    if (System_Calls.WaitForSingleObject(ReadStart, 0) == System_Calls.WAIT_OBJECT_0)
                    {
                        System_Calls.ResetEvent(ReadStart);
                        ReadThread = new Thread(ReadProc);
                        ReadThread.IsBackground = true;
                        ReadThread.Start(ReadBytes);
                    }

                    byte[] data = Write_Buffer;
                    WritePacket.SetData(ref data);
                    if (_Port.StartWrite(ref WritePacket) && _Port.FinishWrite(ref WritePacket))
                    {
                        System_Calls.SetEvent(WriteFeedBack);
                    }
                    else
                    {
                        Log.Error("Write to port failed.");
                    }
                }
            }

            EndRead();
            WritePacket.Dispose();
        }

        /// <summary>
        /// Cancels a read still waiting for an answer and waits for its thread to end.
        /// </summary>
        private void EndRead()
        {
            if (ReadThread != null)
            {
                BytePacket dummy = null;
                while (!ReadThread.Join(10))
                {
                    _Port.CancelIO(ref dummy);
                }
                ReadThread = null;
            }
        }

        private void ReadProc(object size)
        {
            BytePacket ReadPacket = new BytePacket();
            ReadPacket._Size = Math.Min((int)size, BytePacket.MAX_READ_WRITE);

            if (_Port.StartRead(ref ReadPacket) && _Port.FinishRead(ref ReadPacket) && ReadPacket._FinishedSize > 0)
            {
                byte[] data = null;
                ReadPacket.GetData(ref data);
                Read_Buffer = data;
                System_Calls.SetEvent(ReadFeedBack);
            }
            ReadPacket.Dispose();
        }
    }
}
