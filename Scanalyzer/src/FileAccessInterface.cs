using System;

namespace Scanalyzer
{
    /// <summary>
    /// Each read and write is split into a start call and a finish call on the same packet, which
    /// allows overlapped I/O.
    /// </summary>
    public interface FileAccessInterface : IDisposable
    {
        //setup
        bool Open(string FileName);

        void Close();

        //read and write operations
        bool StartRead(ref BytePacket bp);
        bool StartWrite(ref BytePacket bp);

        bool FinishRead(ref BytePacket bp);
        bool FinishWrite(ref BytePacket bp);

        //cancel any read or write
        bool CancelIO(ref BytePacket bp);

        //other operations
        void DoSpecialOperations();
    }
}
