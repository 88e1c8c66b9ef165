/*
 * Tests the serial layer against a socat pseudo-terminal, then the semaphore and event calls
 * wrapped by System_Calls. PortHandler exchanges go through Exchange, which sends ASCII text as a
 * ByteMessage and decodes whatever comes back. The far end swallows the first four bytes, so the
 * first exchange must fail promptly and later ones echo. The second test shares one named
 * semaphore between two handles and checks the signalled state of a manual-reset event.
 */
using System;
using System.Text;
using Xunit;

namespace Scanalyzer.Tests
{
    [Collection("Scanalyzer")]
    public class SerialPortTests
    {
        /// <summary>
        /// The reply is null when no data bytes arrived. The return value is WriteRead's own
        /// result, not a comparison with the text sent.
        /// </summary>
        static bool Exchange(PortHandler handler, string text, out string reply)
        {
            ByteMessage recv = new ByteMessage();
            bool ok = handler.WriteRead(new ByteMessage(Encoding.ASCII.GetBytes(text)), recv, 1000);
            reply = recv.DataBytes == null ? null : Encoding.ASCII.GetString(recv.DataBytes);
            return ok;
        }

        [Fact]
        public void PortHandlerWritesAndReadsThroughThePort()
        {
            // The far end drops the first four bytes, then echoes.
            using (Socat socat = new Socat("Echo", "SYSTEM:\"dd bs=1 count=4 of=/dev/null 2>/dev/null; exec cat\""))
            {
                // The port opens on socat's link path; a path that does not exist yields null
                // instead.
                RS232Port port = RS232Port.BuildRS232Port(socat.Link, 9600, 8, 0, 0);
                Assert.NotNull(port);
                using (PortHandler handler = new PortHandler(port))
                {
                    string reply;
                    DateTime start = DateTime.Now;
                    // "LOST" is exactly the four bytes the far end discards, so no echo comes back
                    // and the exchange fails.
                    Assert.False(Exchange(handler, "LOST", out reply));
                    // A failed exchange must give up within 3 seconds rather than hang.
                    Assert.True(DateTime.Now - start < TimeSpan.FromSeconds(3));

                    // From here on the far end is plain cat, so each message echoes back
                    // unchanged.
                    Assert.True(Exchange(handler, "HELLO", out reply));
                    Assert.Equal("HELLO", reply);
                    Assert.True(Exchange(handler, "AGAIN", out reply));
                    Assert.Equal("AGAIN", reply);
                    // A reply other than the expected one fails the exchange.
                    Assert.False(handler.WriteReadSync(new ByteMessage(Encoding.ASCII.GetBytes("SAME")), new ByteMessage(Encoding.ASCII.GetBytes("SAMX")), 1000));

                    // ActivateSpecialPortFunctions copies PassBaud into the DCB and sets the read
                    // interval timeout to INTER_CHAR_TIMEOUT.
                    port.PassBaud = 19200;
                    handler.ActivateSpecialPortFunctions();
                    Assert.Equal(19200, port.dcb.BaudRate);
                    Assert.Equal((uint)RS232Port.INTER_CHAR_TIMEOUT, port.CTO.ReadIntervalTimeout);
                }
            }
            // By this point socat has been disposed and its link removed.
            Assert.Null(RS232Port.BuildRS232Port("/tmp/ttyScanalyzerMissing", 9600, 8, 0, 0));
        }

        [Fact]
        public void NamedSemaphoreAndManualResetEvent()
        {
            IntPtr first = System_Calls.CreateSemaphore(IntPtr.Zero, 0, 2, "Global\\TestCount");
            // The same name makes the second handle refer to the semaphore the first created, with
            // count 0 and maximum 2.
            IntPtr second = System_Calls.CreateSemaphore(IntPtr.Zero, 0, 2, "Global\\TestCount");
            // At count 0 the wait times out.
            Assert.Equal(System_Calls.WAIT_TIMEOUT, System_Calls.WaitForSingleObject(second, 10));
            Assert.True(System_Calls.ReleaseSemaphore(first, 1, IntPtr.Zero));
            // The release through the first handle is seen through the second. The successful wait
            // takes the count back to 0.
            Assert.Equal(System_Calls.WAIT_OBJECT_0, System_Calls.WaitForSingleObject(second, 10));
            Assert.True(System_Calls.ReleaseSemaphore(first, 2, IntPtr.Zero));
            // Releasing 2 brings the count to its maximum of 2, so one more release fails.
            Assert.False(System_Calls.ReleaseSemaphore(first, 1, IntPtr.Zero));
            System_Calls.CloseHandle(first);
            System_Calls.CloseHandle(second);

            // The event is unnamed, manual-reset and initially not signalled.
            IntPtr manual = System_Calls.CreateEvent(IntPtr.Zero, true, false, null);
            System_Calls.SetEvent(manual);
            Assert.Equal(System_Calls.WAIT_OBJECT_0, System_Calls.WaitForSingleObject(manual, 0));
            // A manual-reset event stays signalled across waits until ResetEvent.
            Assert.Equal(System_Calls.WAIT_OBJECT_0, System_Calls.WaitForSingleObject(manual, 0));
            System_Calls.ResetEvent(manual);
            Assert.Equal(System_Calls.WAIT_TIMEOUT, System_Calls.WaitForSingleObject(manual, 0));
            Assert.True(System_Calls.CloseHandle(manual));
            // Closing an already closed handle fails.
            Assert.False(System_Calls.CloseHandle(manual));
        }
    }
}
