/*
 * Pairs a name and code with a bit mask and a true/false state, and converts between that state
 * and the mask's bits in an integer.
 */
using System;

namespace Scanalyzer.DialogBoxes
{
    public class BitField
    {
        public readonly string Code;
        public readonly string Name;
        public readonly int Mask;

        public BitField(string name, int mask, string code)
        {
            Name = name;
            Mask = mask;
            Code = code;

            Value = false;
        }

        public bool Value { get; set; }

        public int MaskValue
        {
            get
            {
                return Value ? Mask : 0;
            }
            set
            {
                // True only when every bit of Mask is set: mask 0x6 with input 0x2 gives false.
                Value = (value & Mask).CompareTo(Mask) == 0;
            }
        }
    }
}
