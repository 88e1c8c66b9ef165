/*
 * Turns two Block values into one hex header string and wraps it in an S0 record next to a comment
 * record and a data record, then prints the records. It then prints each record's first two
 * characters, its address and its stripped payload. Finally it feeds the S0 payload to ParseHeader
 * and prints every field of each parsed Block, so the printed input and output can be compared.
 */
using System;
using System.Collections.Generic;
using FirmwareGenerator;

namespace Example
{
    /// <summary>
    /// Builds the download records of a two-block header, prints them, and reads them back.
    /// </summary>
    class Program
    {
        static void Main()
        {
            // Each Block here becomes one block header, and the array length is also written into
            // the header as its block count.
            Block[] blocks =
            {
                new Block { BlockType = 1, SoftwareID = 0x1234, HardwareID = 3, DataFormat = 1, CompressedDataLength = 256, UnCompressedDataLength = 512, BlockByteLength = 512, SoftwareVersion = "APP 01.02.03", ReservedData = "RESERVED0000" },
                new Block { BlockType = 2, SoftwareID = 0x0042, HardwareID = 1, DataFormat = 0, CompressedDataLength = 64, UnCompressedDataLength = 64, BlockByteLength = 64, SoftwareVersion = "CFG 00.00.07", ReservedData = "RESERVED0001" }
            };

            // Header: start word 01010102 and the block count, then one block header each.
            string header = "01010102" + blocks.Length.ToString("X8");
            foreach (Block block in blocks)
            {
                // Block headers follow the eight-digit count in array order, e.g. two blocks give
                // the prefix 0101010200000002.
                header += SupportFunctions.BlocktoAsciiHexArray(block);
            }

            List<string> records = new List<string>();
            records.Add(SupportFunctions.MakeS0Record(header));
            records.Add(SupportFunctions.MakeCommentRecord("Example firmware"));
            records.Add(SupportFunctions.MakeSrecord(new byte[] { 0xDE, 0xAD, 0xBE, 0xEF }, 0x00004000));
            foreach (string record in records)
            {
                Console.WriteLine(record);
            }

            Console.WriteLine();
            foreach (string record in records)
            {
                Console.WriteLine("{0} at {1:X8}: {2}", record.Substring(0, 2), SupportFunctions.GetAddress(record), SupportFunctions.StripSRecord(record));
            }

            List<NSR> parsed = new List<NSR>();
            // records[0] is the S0 record only because it was added first; ParseHeader fills the
            // list passed by ref.
            SupportFunctions.ParseHeader(ref parsed, SupportFunctions.StripSRecord(records[0]));
            foreach (NSR nsr in parsed)
            {
                Block b = nsr.Header;
                Console.WriteLine("Block type {0}, software {1:X4}, hardware {2}, format {3}, lengths {4}/{5}/{6}, version \"{7}\", reserved \"{8}\"",
                    b.BlockType, b.SoftwareID, b.HardwareID, b.DataFormat, b.CompressedDataLength, b.UnCompressedDataLength, b.BlockByteLength, b.SoftwareVersion, b.ReservedData);
            }
        }
    }
}
