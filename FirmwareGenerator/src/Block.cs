/*
 * Holds one firmware block's header fields as plain public values, which ParseHeader fills and
 * BlocktoAsciiHexArray packs back into hex.
 */
namespace FirmwareGenerator
{
    public class Block
    {
        public int CompressedDataLength = 0;
        public int UnCompressedDataLength = 0;
        public int BlockByteLength = 0;
        public int DataFormat = 0;
        public int BlockType = 0;
        public int SoftwareID = 0;
        public int HardwareID = 0;
        public string FileName;
        public string SoftwareVersion;
        public string ReservedData;
    }
}
