/*
 * Lists the starting values a CRC computation can be seeded with.
 */
namespace Scanalyzer.DialogBoxes
{
    public enum InitialCrcValue
    {
        Zeros = 0x00000,
        NonZero1 = 0xFFFF,
        NonZero2 = 0x1D0F
    }
}
