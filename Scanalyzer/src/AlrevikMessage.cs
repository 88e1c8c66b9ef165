/*
 * Wraps a ByteMessage whose last data byte holds a checksum, chosen so that all data bytes,
 * checksum included, add up to zero modulo 256.
 */
namespace Scanalyzer
{
    public class AlrevikMessage: ByteMessage
    {
        public AlrevikMessage() : base()
        { 
        }

        public AlrevikMessage(int length)
            : base(length)
        {
        }

        public AlrevikMessage(ByteMessage bm)
            : base(bm)
        {
        }

        public new AlrevikMessage Clone()
        {
            return (AlrevikMessage)base.Clone();
        }

        public byte CheckSum
        {
            get
            {
                return DataBytes[DataBytes.Length - 1];
            }
            set
            {
                DataBytes[DataBytes.Length - 1] = value;
            }
        }

        public void CalcAndStoreCheckSum()
        {
            byte CSUM = 0;

            for (int i = 0; i < DataBytes.Length - 1; i++)
            {
                CSUM += DataBytes[i];
            }

            // The sum of the other bytes wraps at 256, and (sum ^ 0xFF) + 1 is its
            // two's-complement negation. For example, bytes 0x10 and 0x20 sum to 0x30, giving 0xCF
            // + 1 = 0xD0, and 0x30 + 0xD0 = 0x100, which is zero in a byte. A sum of 0 gives 256,
            // which the cast turns into 0.
            CheckSum = (byte)((CSUM ^ 0xFF) + 1);
        }
    }
}
