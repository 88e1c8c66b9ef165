/*
 * Checks the firmware generator's static S-record helpers and the registry-backed DataSaver. The
 * helpers build and checksum records, encode block headers as fixed-width ASCII hex, strip records
 * back to their payload and read their addresses. ReadsRecordsBack chains them: MakeBlock headers
 * are encoded, wrapped in an S0 record, stripped and parsed, so encoding and parsing are checked
 * against each other. The tests share the serial "Scanalyzer" collection, so its Setup fixture has
 * already written the settings.
 */
using System;
using System.Collections.Generic;
using FirmwareGenerator;
using Xunit;

namespace FirmwareGenerator.Tests
{
    [Collection("Scanalyzer")]
    public class FirmwareGeneratorTests
    {
        /// <summary>
        /// Only the block type and version string vary. The other fields are fixed, with distinct
        /// lengths (0x100 compressed, 0x200 uncompressed), so each field can be checked after
        /// parsing.
        /// </summary>
        static Block MakeBlock(int type, string version)
        {
            return new Block { BlockType = type, SoftwareID = 0x1234, HardwareID = 3, DataFormat = 1, CompressedDataLength = 0x100, UnCompressedDataLength = 0x200, BlockByteLength = 0x200, SoftwareVersion = version, ReservedData = "RESERVED0000" };
        }

        [Fact]
        public void BuildsHeaderAndRecordsWithChecksums()
        {
            string word = SupportFunctions.BlocktoAsciiHexArray(MakeBlock(3, "APP 01.02.03"));
            // The encoded header has a fixed width, which lets several headers be concatenated and
            // split again by position.
            Assert.Equal(SupportFunctions.BLOCK_HEADER_SIZE, word.Length);
            // The text begins with the block type 03 and the software ID 1234 written as hex
            // digits.
            Assert.StartsWith("0312340D000001000000020000000200", word);

            // Count 09 covers 4 address bytes, 4 data bytes and the checksum. The bytes sum to
            // 0x381, whose low byte 0x81 complements to 0x7E.
            Assert.Equal("S30900004000DEADBEEF7E", SupportFunctions.MakeSrecord(new byte[] { 0xDE, 0xAD, 0xBE, 0xEF }, 0x4000));
            // The byte-array and hex-string overloads must produce the identical record.
            Assert.Equal(SupportFunctions.MakeSrecord(new byte[] { 0xDE, 0xAD, 0xBE, 0xEF }, 0x4000), SupportFunctions.MakeSrecord("DEADBEEF", 0x4000));
            // Count 05 covers the 2 address bytes, 2 data bytes and the checksum. 05+00+00+AB+CD
            // is 0x17D, and the low byte 0x7D complements to 0x82.
            Assert.Equal("S0050000ABCD82", SupportFunctions.MakeS0Record("ABCD"));
            // The comment record keeps its text after the address, and StripSRecord returns that
            // text unchanged.
            Assert.Equal("S0050000FF AB ", SupportFunctions.MakeCommentRecord("AB"));
            // 0x05+0x10 is 0x15, and its one's complement is 0xEA.
            Assert.Equal("EA", SupportFunctions.GetCheckSumHex("0510"));

            // The bytes are the little-endian words 0x1234 and 0x0001.
            List<byte> data = new List<byte> { 0x34, 0x12, 0x01, 0x00 };
            byte[] sum = SupportFunctions.GetCheckSum16Bit(data);
            // The two checksum bytes, read little-endian, must make the 16-bit sum wrap to zero.
            // That forces 0xEDCB, since 0x1234+0x0001+0xEDCB is 0x10000.
            Assert.Equal(0, (0x1234 + 0x0001 + (sum[1] << 8 | sum[0])) & 0xFFFF);
        }

        [Fact]
        public void ReadsRecordsBack()
        {
            // The header is a fixed prefix, a block count of 2 matching the two encoded blocks
            // that follow, and then the blocks themselves.
            string header = "01010102" + "00000002" + SupportFunctions.BlocktoAsciiHexArray(MakeBlock(1, "APP 01.02.03")) + SupportFunctions.BlocktoAsciiHexArray(MakeBlock(0x85, "CFG 00.00.07"));
            string s0 = SupportFunctions.MakeS0Record(header);
            List<NSR> blocks = new List<NSR>();
            // ParseHeader takes the stripped hex and appends one NSR per encoded block to the list
            // passed by ref.
            SupportFunctions.ParseHeader(ref blocks, SupportFunctions.StripSRecord(s0));

            Assert.Equal(2, blocks.Count);
            Assert.Equal(1, blocks[0].Header.BlockType);
            // A type of 0x85 survives the round trip, so a type with the high bit set is not lost.
            Assert.Equal(0x85, blocks[1].Header.BlockType);
            Assert.Equal(0x1234, blocks[1].Header.SoftwareID);
            Assert.Equal(3, blocks[1].Header.HardwareID);
            Assert.Equal(1, blocks[1].Header.DataFormat);
            Assert.Equal(0x200, blocks[1].Header.BlockByteLength);
            Assert.Equal("CFG 00.00.07", blocks[1].Header.SoftwareVersion);
            Assert.Equal("RESERVED0000", blocks[1].Header.ReservedData);
        }

        [Fact]
        public void StripsAndAddressesEachRecordKind()
        {
            Assert.Equal("ABCD", SupportFunctions.StripSRecord("S0050000ABCD82"));
            Assert.Equal("FF AB ", SupportFunctions.StripSRecord(SupportFunctions.MakeCommentRecord("AB")));
            Assert.Equal("DEADBEEF", SupportFunctions.StripSRecord("S30900004000DEADBEEF7E"));
            // An S7 termination record carries only an address, so nothing is left after
            // stripping.
            Assert.Equal("", SupportFunctions.StripSRecord("S70500004000B6"));
            // An S1 record is not handled by StripSRecord and raises SystemException.
            Assert.Throws<SystemException>(() => SupportFunctions.StripSRecord("S1050000ABCD7F"));

            Assert.Equal(0x4000, SupportFunctions.GetAddress("S30900004000DEADBEEF7E"));
            // For S0 the 16-bit address field is returned as-is.
            Assert.Equal(0x1234, SupportFunctions.GetAddress("S0061234ABCD81"));
            // Kinds without address support give -1 rather than throwing.
            Assert.Equal(-1, SupportFunctions.GetAddress("S1050000ABCD7F"));
            // 0x41 and 0x42 decode to "AB", and the odd trailing digit is dropped.
            Assert.Equal("AB", SupportFunctions.AsciiHexToAscii("41425"));
        }

        [Fact]
        public void BadHeaderIsRefusedWithAMessage()
        {
            List<NSR> blocks = new List<NSR>();
            using (Scanalyzer.Tests.Ui.CloseDialogs())
            {
                // The call runs on the UI thread under the dialog closer, so any dialog it raises
                // cannot block the test.
                Scanalyzer.Tests.Ui.Run(() => Assert.Throws<SystemException>(() => SupportFunctions.ParseHeader(ref blocks, "0101010300000000")));
            }
            // A refused header leaves the list untouched.
            Assert.Empty(blocks);
            List<NSR> none = null;
            // A header with a zero block count still throws when the list is null.
            Assert.Throws<SystemException>(() => SupportFunctions.ParseHeader(ref none, "0101010200000000"));
        }

        [Fact]
        public void KeepsSettingsInTheMachineRegistry()
        {
            // DataSaver is opened on an explicit key path and disposed at the end of the block.
            using (FirmwareGenerator.DataSaver ds = new FirmwareGenerator.DataSaver(@"SOFTWARE\VELRARA\FirmwareGeneratorTest"))
            {
                ds.SetBool("Flag", true);
                ds.SetInt("Count", 42);
                ds.SetString("Name", "block");
                Assert.True(ds.TestName("Flag"));
                // TestName is false for a value that was never written.
                Assert.False(ds.TestName("Missing"));
                Assert.True(ds.GetBool("Flag"));
                Assert.Equal(42, ds.GetInt("Count"));
                Assert.Equal("block", ds.GetString("Name"));
            }
        }
    }
}
