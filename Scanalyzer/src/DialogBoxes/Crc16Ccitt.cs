/*
 * Computes a 16-bit CRC with polynomial 0x1021 (4129), using a 256-entry lookup table built for
 * each instance, starting from a chosen initial register value. The string overload encodes the
 * text as ASCII and returns four upper-case hex digits. The byte form returns BitConverter's
 * output, so its byte order follows the machine's endianness.
 */
using System;
using System.Text;

namespace Scanalyzer.DialogBoxes
{
  public class Crc16Ccitt
  {
    const ushort poly = 4129;
    ushort[] table = new ushort[256];
    ushort initialValue = 0;

    public string ComputeChecksum(string bytes)
    {
      return ComputeChecksum(System.Text.Encoding.ASCII.GetBytes(bytes)).ToString("X4");
    }

    public ushort ComputeChecksum(byte[] bytes)
    {
      ushort crc = initialValue;
      for(int i = 0; i < bytes.Length; ++i)
      {
        // The top byte of crc, XORed with the input byte, indexes the table. The entry is XORed
        // into crc shifted left by eight.
        crc = (ushort)(crc << 8 ^ table[crc >> 8 ^ 0xff & bytes[i]]);
      }
      return crc;
    }

    public byte[] ComputeChecksumBytes(byte[] bytes)
    {
      ushort crc = ComputeChecksum(bytes);
      return BitConverter.GetBytes(crc);
    }

    public Crc16Ccitt()
    {
      InitTable(0);
    }

    public Crc16Ccitt(InitialCrcValue initialValue)
    {
      InitTable((ushort)initialValue);
    }

    void InitTable(ushort initialValue)
    {
      // Only the starting register value is kept here; the table depends on poly alone.
      this.initialValue = initialValue;
      ushort temp, a;
      for (int i = 0; i < table.Length; ++i)
      {
        temp = 0;
        a = (ushort)(i << 8);
        for (int j = 0; j < 8; ++j)
        {
          // Each entry is byte i pushed through eight polynomial shift steps from a zero register.
          if (((temp ^ a) & 0x8000) != 0)
          {
            temp = (ushort)((temp << 1) ^ poly);
          }
          else
          {
            temp <<= 1;
          }
          a <<= 1;
        }
        table[i] = temp;
      }
    }
  }
}
